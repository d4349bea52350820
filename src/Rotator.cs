/*
 * Spins the object about its z axis at rotSpeed degrees per second, whatever the frame rate.
 */
using UnityEngine;

public class Rotator : LCBehaviour {

	public float rotSpeed;
	
	void Start () {
	
	}
	
	void Update () {
		transform.Rotate(new Vector3(0, 0, rotSpeed * Time.deltaTime));
	}
}
