/*
 * Cycles the renderer's material colour between colorA and colorB along a cosine curve, starting
 * at colorA once Reset has set the start time.
 */
using UnityEngine;

[AddComponentMenu("Effects/Sine Renderer Color")]
public class SineRendererColor : MonoBehaviour {
	public Color colorA = Color.black;
	public Color colorB = Color.white;
	public float period = 1f;

	float startTime;

	public void Reset() {
		startTime = Time.time;
		if (renderer) renderer.material.color = colorA;
	}

	void Update() {
		// u runs from 0 to 1 and back each period. With period 1, for example, at half a second u
		// is 1 and the colour is colorB.
		float u = (1f - Mathf.Cos((Time.time - startTime) * 2f * Mathf.PI / period)) * 0.5f;
		renderer.material.color = Color.Lerp(colorA, colorB, u);
	}
}
