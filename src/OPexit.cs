/*
 * Spawns one pooled object at this object's position and rotation, and can push it along this
 * object's forward axis with Force through its rigidbody. The strategy is chosen once in Awake, so
 * changing AddForce afterwards has no effect.
 */
using UnityEngine;

public abstract class OPexitSpawnState{
	public OPexit script;
	public abstract void Spawn();
}
public class OPexitSpawnDefaultForceOff : OPexitSpawnState{
	public OPexitSpawnDefaultForceOff(OPexit scr){
		script = scr;
	}
	
	public override void Spawn() {
		script.Pool.Get(script.gameObject.transform.position, script.gameObject.transform.rotation);
	}
}
public class OPexitSpawnDefaultForceOn : OPexitSpawnState{
	public OPexitSpawnDefaultForceOn(OPexit scr){
		script = scr;
	}
	
	public override void Spawn() {
		GameObject obj = script.Pool.Get(script.gameObject.transform.position, script.gameObject.transform.rotation);
		// Requires the pooled objects to carry a rigidbody.
		obj.rigidbody.AddForce(script.transform.forward * script.Force);		
	}
}

public class OPexit : MonoBehaviour {
	public OPbase Pool;
	public bool AddForce;
	public float Force;
	
	private OPexitSpawnState _ST;
	
	void Awake(){
		if (AddForce){
			_ST = new OPexitSpawnDefaultForceOn(this);
		}else{
			_ST = new OPexitSpawnDefaultForceOff(this);
		}
	}
	
	public void Spawn(){
		_ST.Spawn();
	}	
}
