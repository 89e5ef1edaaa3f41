using UnityEngine;

public abstract class OPobjectEnter{
	public OPobject script;	
	public abstract void Enter();
}
public class OPobjectEnterDefault : OPobjectEnter{
	public OPobjectEnterDefault(OPobject scr){
		script = scr;
	}
	
	public override void Enter (){
	}
}

public class OPobjectEnterTime : OPobjectEnter{
	public OPobjectEnterTime(OPobject scr) {
		script = scr;
	}

	public override void Enter () {
		script.GetComponent<OPdestroyDefaultTime>().Timer = 0;
	}
}

/// <summary>
/// Per-object hooks run by the pool on Get (Enter) and on Remove (Exit).
/// </summary>
public class OPobject : MonoBehaviour {
	public bool ExtendEnter = false;
	public int ExtendendEnterTipe = 0;
	public bool ExtendExit = false;
	public int ExtendedExitTipe = 0;
	
	[HideInInspector]
	public OPbase _scriptPool;
	
	private OPobjectEnter _ENS;
	private OPobjectExit _EXS;
	
	/// <summary>
	/// Strategies are picked in Awake, which for a pooled clone runs at its first Get, after the pool
	/// has set ExtendEnter and ExtendendEnterTipe.
	/// </summary>
	void Awake(){
		if (!ExtendEnter){
			_ENS = new OPobjectEnterDefault(this);
		}else{
			switch(ExtendendEnterTipe){
				case 1: _ENS = new OPobjectEnterTime(this); break;
				case 2: _ENS = new OPobjectEnterDistance(this); break;
				// Unknown types fall back to the default, which does nothing.
				default: _ENS = new OPobjectEnterDefault(this); break;
			}
		}
		
		if (!ExtendExit){
			_EXS = new OPobjectExitDefault(this);
		}else{
			switch(ExtendedExitTipe){
				//No Extended option defined yet
				default: _EXS = new OPobjectExitDefault(this); break;
			}	
		}	
	}
	
	public void Enter(){
		_ENS.Enter();		
	}
	
	public void Exit(){
		_EXS.Exit();		
	}
}
