/*
 * Marks a platform as start or exit; a winning exit platform grows each frame until ExitReset.
 */
using UnityEngine;

public class Platform : MonoBehaviour {

	public bool Exit;
	public bool Start;
	public bool isWinning;
	void Update(){
		if (isWinning && Exit) {
			Vector3 scale = gameObject.transform.localScale;
			// Growth compounds, about 2.7 times per second.
			scale+=scale*Time.deltaTime;
			gameObject.transform.localScale=scale;
		}
	}
	public void ExitWinAnimation(){
		isWinning = true;
	}

	public void ExitReset(){
		isWinning=false;
		gameObject.transform.localScale = Vector3.one;
	}
}
