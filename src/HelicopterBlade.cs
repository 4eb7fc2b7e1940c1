/*
 * Spins the object about its local Y axis at turningRate degrees per second.
 */
using UnityEngine;

public class HelicopterBlade : MonoBehaviour {

	public float turningRate;
	
	void Update() {
		transform.Rotate(new Vector3(0, turningRate * Time.deltaTime, 0));
	}
}
