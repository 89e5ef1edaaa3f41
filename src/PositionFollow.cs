/*
 * Keeps a camera rig easing toward Target while the mouse orbits it and the scroll wheel zooms.
 * Pitch is held within ±80 degrees and field of view within 15–45. ResetToTargetPos restores the
 * pose read in Awake.
 */
using UnityEngine;

public class PositionFollow : MonoBehaviour {

	public Transform Target;

	public Camera CameraRef;

	public float LerpValue = 1;

	private float xRot;
	private float yRot;
	private float zoom;
	private float minZoom=15;
	private float maxZoom=45;

	private float startXRot;
	private float startYRot;
	private float startZoom;

	void Awake(){
		// xRot holds yaw (euler y) and yRot holds pitch (euler x).
		xRot = gameObject.transform.rotation.eulerAngles.y;
		yRot = gameObject.transform.rotation.eulerAngles.x;
		zoom = CameraRef.fieldOfView;

		// Euler x comes as 0–360, so e.g. 350 becomes -10 to fit the ±80 clamp.
		if(yRot > 80){
			yRot-=360;
		}

		startXRot = xRot;
		startYRot = yRot;
		startZoom = zoom;
	}

	void Update () {

		// Each frame closes LerpValue*deltaTime of the gap; LerpValue 1 at 60 fps closes 1/60.
		gameObject.transform.position = Vector3.Lerp (gameObject.transform.position, Target.position, LerpValue * Time.deltaTime);
		//YAXIS
		xRot-=Input.GetAxis ("Mouse X");

		//XAXIS
		yRot-=Input.GetAxis ("Mouse Y");
		
		//zOOM
		zoom -= Input.GetAxis ("Mouse ScrollWheel") * 3;

		if (yRot > 80) {
			yRot = 80;
		} else if (yRot < -80) {
			yRot = -80;
		}

		if (zoom < minZoom) {
			zoom = minZoom; 
		} else if (zoom > maxZoom) {
			zoom = maxZoom; 
		}



		//Aplico
		gameObject.transform.rotation = Quaternion.identity;
		// Rebuilding from identity avoids drift from accumulated rotations.
		gameObject.transform.Rotate (yRot, xRot, 0, Space.World);
		CameraRef.fieldOfView = zoom;
	}

	public void ResetToTargetPos(){
		gameObject.transform.position = Target.position;
		xRot = startXRot;
		yRot = startYRot;
		zoom = startZoom;
	}
}
