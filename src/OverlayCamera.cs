/*
 * SetShake adds this component to the main camera, or refreshes an existing one. Each LateUpdate
 * undoes the previous frame's offset and then applies a random offset that shrinks linearly to
 * zero, after which the component removes itself.
 */
using UnityEngine;

// A short shake of the main camera, added to it on demand.
public class OverlayCamera : MonoBehaviour {
	const float length = 0.3f, strength = 0.1f;
	float left;
	Vector3 offset;

	public static void SetShake() {
		if (!Camera.main) return;
		OverlayCamera shake = (OverlayCamera)Camera.main.GetComponent(typeof(OverlayCamera));
		if (!shake) shake = (OverlayCamera)Camera.main.gameObject.AddComponent(typeof(OverlayCamera));
		shake.left = length;
	}

	void LateUpdate() {
		transform.position -= offset;
		left -= Time.deltaTime;
		offset = left > 0f ? Random.onUnitSphere * (strength * left / length) : Vector3.zero;
		transform.position += offset;
		if (left <= 0f) Destroy(this);
	}
}
