/*
 * Awake records the camera's starting pose so ResetCamera can restore it. DeathSpin, run as a
 * coroutine, orbits the camera around the player's current position for spinLength seconds.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Player/Player Camera Control")]
public class PlayerCameraControl : MonoBehaviour {
	public static PlayerCameraControl instance;

	public float spinLength = 3f;
	public float spinTurns = 2f;
	public float spinZoom = 0.4f;

	Vector3 startPosition;
	Quaternion startRotation;

	void Awake() {
		instance = this;
		startPosition = transform.position;
		startRotation = transform.rotation;
	}

	public IEnumerator DeathSpin() {
		Vector3 pivot = Player.transform.position;
		Vector3 offset = transform.position - pivot;
		float start = Time.time;
		while (Time.time < start + spinLength) {
			float u = (Time.time - start) / spinLength;
			// The angle grows with u squared, so the spin speeds up and reaches spinTurns full
			// turns at the end. Meanwhile the distance shrinks to spinZoom times the starting
			// distance, 0.4 by default.
			Vector3 turned = Quaternion.Euler(0f, 360f * spinTurns * u * u, 0f) * offset * Mathf.Lerp(1f, spinZoom, u);
			transform.position = pivot + turned;
			transform.rotation = Quaternion.LookRotation(-turned);
			yield return null;
		}
	}

	public void ResetCamera() {
		transform.position = startPosition;
		transform.rotation = startRotation;
	}
}
