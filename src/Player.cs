/*
 * Moves the player one step at a time across platform surfaces, using Bussola as the marker of the
 * pose the player must reach. Move and Jump set Bussola's target first and block input. Update
 * then animates toward it, by tipping around a pivot edge or by turning while sliding. When within
 * 0.05 units, ActiveInput snaps the player onto Bussola and accepts keys again. A jump that lands
 * on an exit platform calls Manager.Win.
 */
using UnityEngine;

public class Player : MonoBehaviour {

	public GameObject Bussola;
	public GameObject CurrentPlatform;
	public Transform MatTransf;

	public Transform RedArrow;
	public Transform GreenArrow;
	public Transform YellowArrow;
	public Transform BlueArrow;

	private Vector3 currentAxis;
	private Vector3 currentPoint;

	private bool isRotating;
	private bool isJumping;

	private bool isInputActive;

	private float currentRotation;

	private Manager scriptManager;

	void Awake() {
		Bussola.transform.position = gameObject.transform.position;

		// 180 means no rotation is left, so Update's lerp yields zero until Move or Jump resets
		// it.
		currentRotation = 180;

		isInputActive = true;

		scriptManager = GameObject.Find ("manager").GetComponent<Manager> ();
	}

	void Update () {

		if (isRotating) {
			// Turns 6*deltaTime of the remaining angle toward 180 (about a tenth at 60 fps);
			// Mathf.Lerp clamps, so below 6 fps the whole remainder turns at once.
			float lerpValue = Mathf.Lerp (0, 180 - currentRotation, 6 * Time.deltaTime);
			gameObject.transform.RotateAround (currentPoint, currentAxis, lerpValue);
			currentRotation+=lerpValue;

			// Ends on distance, not angle; ActiveInput snaps the exact position and clears
			// rotation.
			if (Vector3.Distance(gameObject.transform.position,Bussola.transform.position) < 0.05f) {
				ActiveInput();
			}
		}

		if (isJumping) {
			float lerpValue = Mathf.Lerp (0, 180 - currentRotation, 6 * Time.deltaTime);
			gameObject.transform.Rotate (Bussola.transform.right, lerpValue,Space.World);
			currentRotation+=lerpValue;

			// Eases toward Bussola by the same 6*deltaTime fraction used for the turn.
			gameObject.transform.position = Vector3.Lerp(gameObject.transform.position, Bussola.transform.position, 6 * Time.deltaTime);

			if (Vector3.Distance(gameObject.transform.position,Bussola.transform.position) < 0.05f) {
				ActiveInput();
			}
		}

		if (isInputActive) {
			if (Input.GetKeyDown (KeyCode.W)) {
				Move(BlueArrow);
			} else if (Input.GetKeyDown (KeyCode.A)) {
				Move(GreenArrow);
			} else if (Input.GetKeyDown (KeyCode.D)) {
				Move(RedArrow);
			} else if (Input.GetKeyDown (KeyCode.S)) {
				Move(YellowArrow);
			} else if (Input.GetKeyDown (KeyCode.Space)) {
				Jump();
			}
		}
	}

	public void Move(Transform Arr){
		currentRotation=0;

		MatTransf.position = Arr.position;
		// Aims MatTransf away from the player through the arrow, with up pointing out from the
		// current platform's center.
		MatTransf.LookAt (Arr.position + (Arr.position - gameObject.transform.position).normalized, (gameObject.transform.position - CurrentPlatform.transform.position).normalized);

		currentAxis = MatTransf.right;
		// Pivot edge: half a unit ahead and half a unit toward the platform from the player's
		// center.
		currentPoint = (gameObject.transform.position + MatTransf.forward * 0.5f - MatTransf.up * 0.5f);

		MatTransf.Rotate (currentAxis, 90, Space.World);

		// New target is one unit toward the arrow minus one unit outward from the platform; e.g.
		// forward (1,0,0) and outward (0,1,0) give an offset of (1,-1,0).
		Bussola.transform.position+= (Arr.position - gameObject.transform.position).normalized - (gameObject.transform.position - CurrentPlatform.transform.position).normalized;
		Bussola.transform.Rotate (currentAxis, 90, Space.World);

		DeactiveInput ();
		isRotating = true;

	}

	public void Jump(){
		RaycastHit hit;
		// Searches 100 units along Bussola's up, hitting only layer 9; a miss leaves everything
		// unchanged.
		if (Physics.Raycast (Bussola.transform.position, Bussola.transform.up, out hit, 100, 1 << 9)) {
			currentRotation=0;
			CurrentPlatform = hit.collider.gameObject;
			// Half turn so Bussola (and its first child) faces the surface it lands on.
			Bussola.transform.Rotate(Bussola.transform.right,180,Space.World);
			Bussola.transform.GetChild(0).Rotate(Bussola.transform.right,180,Space.World);

			// Target sits one unit from the new platform's center, on the side facing the old
			// position.
			Bussola.transform.position = CurrentPlatform.transform.position - (CurrentPlatform.transform.position - Bussola.transform.position).normalized;

			DeactiveInput ();
			isJumping = true;

			Platform script = hit.collider.gameObject.GetComponent<Platform>();
			// Platforms without a Platform component never win.
			if(script != null && script.Exit){
				scriptManager.Win();
			}

		}
	}

	/// <summary>
	/// Orientation always resets to identity after any move.
	/// </summary>
	void ActiveInput() {
		gameObject.transform.position = Bussola.transform.position;
		gameObject.transform.rotation = Quaternion.identity;
		isInputActive = true;
		isRotating = false;
		isJumping = false;
	}

	void DeactiveInput() {
		isInputActive = false;
	}
}
