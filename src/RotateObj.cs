/*
 * Spins its object about its own z axis at 8 degrees per second.
 */
using UnityEngine;

public class RotateObj : MonoBehaviour {

	void Update () {
		transform.RotateAround (transform.position,new Vector3(0.0f,0.0f,1.0f), 8 * Time.deltaTime);
	}
}
