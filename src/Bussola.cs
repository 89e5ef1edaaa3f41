/*
 * Spins Player around a pivot fixed in Awake, at 180 degrees per second about matTransf's right
 * axis; the pivot is half a unit along matTransf's forward plus half a unit toward Target.
 */
using UnityEngine;

public class Bussola : MonoBehaviour {
	
	public GameObject Player;
	public GameObject Target;
	public Transform matTransf;
	
	private Vector3 point = new Vector3(0, 0.5f, 0.5f);
	private Vector3 axis = Vector3.right;

    void Awake() {
        axis = matTransf.right;
        point = Player.transform.position + matTransf.forward * 0.5f + (Target.transform.position - Player.transform.position).normalized * 0.5f;
    }

	// Update is called once per frame
	void Update () {
		if(Player != null && Target != null) {
			Player.transform.RotateAround(point, axis, 180 * Time.deltaTime);
		}
	}
}
