/*
 * Object pool. Awake clones Sample Number times into _ArrayObjects and hides each clone; every
 * clone gets an OPobject that points back to the pool and, when recall is on, a component that
 * returns it after a set time or distance. Get hands out clones in round-robin order through a
 * strategy chosen from Sample's rigidbody, activates each one and calls OPobject.Enter. Remove and
 * RemoveAll call Exit, park the objects at _returnVector and hide them.
 */
using UnityEngine;
using System;

public abstract class OPbaseGetState{
	public OPbase script;
	public abstract GameObject Get();
}
public class OPbaseGetDefaultRigOff : OPbaseGetState{
	public OPbaseGetDefaultRigOff(OPbase scr){
		script = scr;
	}
	
	public override GameObject Get(){
		// Round-robin with no check of whether the clone is still in use: with Number 5, the sixth
		// Get returns the first clone again, and the caller moves it to its new position.
		GameObject obj = script._ArrayObjects[script._iCounter % script.Number];
		obj.SetActive(true);						
		script._iCounter ++;
		return obj;
	}
	
}
public class OPbaseGetDefaultRigOn : OPbaseGetState{
	public OPbaseGetDefaultRigOn(OPbase scr){
		script = scr;
	}
	
	public override GameObject Get(){
		GameObject obj = script._ArrayObjects[script._iCounter % script.Number];
		obj.SetActive(true);		
		// Clears motion left over from the clone's previous use.
		obj.rigidbody.velocity = Vector3.zero;
		obj.rigidbody.angularVelocity = Vector3.zero;		
		script._iCounter ++;
		return obj;
	}
}

public class OPbase : MonoBehaviour {
	public string Name = "N/D";
	public GameObject Sample; 
	public int Number;
	public float RecallTime = 1;
	public float RecallDistance = 1;
	public bool RecallBaseOnTime = false;
	public bool RecallBaseOnDistance = false;
	
	private OPbaseGetState _GS;
	
	[HideInInspector]
	public GameObject[] _ArrayObjects;
	[HideInInspector]
	public Vector3 _returnVector = new Vector3(-9999,-9999,-9999);
	
	[HideInInspector]
	public int _iCounter = 0;
	
	void Awake(){
		// A non-positive Number becomes 1, so neither the array size nor the modulo in Get is ever
		// zero.
		if (Number <= 0) Number = 1;			
		_ArrayObjects = new GameObject[Number];
		
		// Makes sure Sample is active and carries an OPobject, so every clone has one for the
		// GetComponent calls below.
		ClearSampleErrors();
		string name = CheckName();
		// The sample is hidden before cloning, so only the clones are seen and each clone's Awake waits
		// for its first Get, after the pool below has set its OPobject fields.
		Sample.SetActive(false);
		
		if ((!this.RecallBaseOnTime) && (!this.RecallBaseOnDistance)){
			for (int i = 0; i < Number; i ++){				
				GameObject obj;
				obj = Instantiate(Sample, transform.position, Quaternion.identity) as GameObject;
				obj.name = name;
				_ArrayObjects[i] = obj;
				
				obj.GetComponent<OPobject>()._scriptPool = this;
				obj.SetActive(false);
			}
		}else{
			// If both recall flags are set, only the time-based one is applied.
			if (this.RecallBaseOnTime){
				for (int i = 0; i < Number; i ++){				
					GameObject obj;
					obj = Instantiate(Sample, transform.position, Quaternion.identity) as GameObject;
					obj.name = name;
					_ArrayObjects[i] = obj;
					
					OPobject temp =  obj.GetComponent<OPobject>();
					temp._scriptPool = this;
					temp.ExtendEnter = true;
					temp.ExtendendEnterTipe = 1;					
					obj.SetActive(false);
					
					// The recall component is added after the clone is hidden, so its Update runs
					// only once Get activates the clone.
					obj.AddComponent<OPdestroyDefaultTime>();
					obj.GetComponent<OPdestroyDefaultTime>().TimeToDestroy = this.RecallTime;					
				}
			}
			else if (this.RecallBaseOnDistance){
				for (int i = 0; i < Number; i ++){				
					GameObject obj;
					obj = Instantiate(Sample, transform.position, Quaternion.identity) as GameObject;
					obj.name = name;
					_ArrayObjects[i] = obj;
					
					OPobject temp =  obj.GetComponent<OPobject>();
					temp._scriptPool = this;
					temp.ExtendEnter = true;
					temp.ExtendendEnterTipe = 2;					
					obj.SetActive(false);
					
					obj.AddComponent<OPdestroyDefaultDistance>();
					obj.GetComponent<OPdestroyDefaultDistance>().DistanceToDestroy = this.RecallDistance;					
				}
			}			
		}
		
		// Only a non-kinematic rigidbody needs its velocities reset on reuse.
		if (Sample.rigidbody != null){			
			if (!Sample.rigidbody.isKinematic){
				_GS = new OPbaseGetDefaultRigOn(this);
			}else{
				_GS = new OPbaseGetDefaultRigOff(this);
			}	
		}else{
			_GS = new OPbaseGetDefaultRigOff(this);
		}
	}
	
	public GameObject Get(){
		GameObject obj = _GS.Get();
		obj.GetComponent<OPobject>().Enter();
		return obj;
	}
    
	public GameObject Get(Vector3 pos){
		GameObject obj = _GS.Get();
		obj.transform.position = pos;
		obj.GetComponent<OPobject>().Enter();
		return obj;
	}
	
	public GameObject Get(Vector3 pos,Quaternion rot){
		GameObject obj = _GS.Get();
		obj.transform.position = pos;
		obj.transform.rotation = rot;
		obj.GetComponent<OPobject>().Enter();
		return obj;
	}

	/// <summary>
	/// Called by the recall components and by PlaceExit. The object stays in the array and is
	/// handed out again on its round-robin turn.
	/// </summary>
	public void Remove(GameObject obj){
		obj.GetComponent<OPobject>().Exit();
		obj.transform.position = _returnVector;
		obj.SetActive(false);
	}

	/// <summary>
	/// Only active clones get Exit called, so a clone that was already removed is not exited twice.
	/// </summary>
	public void RemoveAll(){
		for (int i = 0; i < Number; i++){
            GameObject obj = _ArrayObjects[i];
            if (obj.activeSelf) {
                obj.GetComponent<OPobject>().Exit();
                obj.transform.position = _returnVector;
                obj.SetActive(false);
            }
		}
	}
	
	string CheckName(){
		if (Name.Equals("N/D")) return "(clone)" + Sample.name;	
		else return Name;
	}
	
	void ClearSampleErrors(){
		if (Sample.activeSelf == false) Sample.SetActive(true);
		
		OPobject scrt = Sample.GetComponent<OPobject>();		
		
		if (scrt == null) Sample.AddComponent<OPobject>();		
	}
	
	void ErrorCheckOnSample(){
		OPobject scrt = Sample.GetComponent<OPobject>();
		
		if (scrt == null) {
			Debug.LogWarning("Missing script OPobject on Sample");			
		}
	}
}
