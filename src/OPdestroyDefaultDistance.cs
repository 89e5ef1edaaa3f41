/*
 * Adds the distance moved since the previous frame to TraveledDistance and returns the object to
 * its pool once the total exceeds DistanceToDestroy.
 */
using UnityEngine;

public class OPdestroyDefaultDistance : MonoBehaviour {
	
	public float DistanceToDestroy;
	public float TraveledDistance;

	[HideInInspector]	
	public Vector3 oldPos;
	[HideInInspector]
	public Vector3 newPos;
	
	
	void Update(){
		newPos = transform.position;
		
		TraveledDistance += (newPos - oldPos).magnitude;
		if (TraveledDistance > DistanceToDestroy ){
			gameObject.GetComponent<OPobject>()._scriptPool.Remove(gameObject);	
		}
		
		oldPos = newPos;
	}
}
