/*
 * Sets an alpha each frame from a list of time windows, measured from Awake, and writes it to a
 * GUITexture if present or else to the renderer's material; subclasses override SetAlpha for other
 * targets.
 */
using UnityEngine;

[AddComponentMenu("GUI/Fade Alpha")]
public class FadeAlpha : MonoBehaviour {
	
	[System.Serializable]
	public class AlphaTime {
		public float startTime;
		public float endTime;
		public float startAlpha = 1f;
		public float endAlpha = 0f;
	}
	
	public AlphaTime[] alphaTimes;
	
	float awakeTime;
	
	protected void Awake() {
		awakeTime = Time.time;
	}
	
	/* Before the first window: its start alpha; inside a window: faded; after one: its end alpha. */
	protected void Update() {
		if (alphaTimes == null || alphaTimes.Length == 0) return;
		float t = Time.time - awakeTime;
		float alpha = alphaTimes[0].startAlpha;
		// Windows must be sorted by start time, since the scan stops at the first one not yet
		// begun. With windows (0 to 1, alpha 0 to 1) and (3 to 4, alpha 1 to 0), at t of 2 the
		// first is past, giving 1, and the second has not begun, so alpha stays 1.
		foreach (AlphaTime window in alphaTimes) {
			if (t < window.startTime) break;
			// A window whose start equals its end always takes endAlpha here, so the division
			// below never sees zero.
			alpha = t >= window.endTime ? window.endAlpha
				: Mathf.Lerp(window.startAlpha, window.endAlpha, (t - window.startTime) / (window.endTime - window.startTime));
		}
		SetAlpha(alpha);
	}
	
	protected virtual void SetAlpha(float alpha) {
		GUITexture texture = (GUITexture)GetComponent(typeof(GUITexture));
		if (texture) {
			Color c = texture.color;
			c.a = alpha;
			texture.color = c;
		} else {
			Color c = renderer.material.color;
			c.a = alpha;
			renderer.material.color = c;
		}
	}
}
