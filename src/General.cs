/*
 * Each frame, Escape quits the application and F2 requests new colors from the manager's
 * ColorManager.
 */
using UnityEngine;

public class General : MonoBehaviour {
	void Update () {
		//QUIT
		if (Input.GetKeyDown (KeyCode.Escape)) {
			Application.Quit();
		}

		if (Input.GetKeyDown (KeyCode.F2)) {
			GameObject.Find("manager").GetComponent<ColorManager>().GetNewColors();
		}
	}
}
