using UnityEngine;

public class RotationAround : MonoBehaviour {
	public float Vel = 5;

	private Vector3 Pos = new Vector3 (0, 10, 0);
	private Vector3 Axis = Vector3.up;

	void Start () {
		//Ajuste inicial de altura da esfera de rotação
		Pos.y = gameObject.transform.position.y;
	}
	
	void Update () {
		//Base do movimento de rotação
		gameObject.transform.RotateAround(Pos,Axis,Vel * Time.deltaTime);
	}
}
