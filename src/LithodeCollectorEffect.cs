/*
 * Collect emits sparkles, plays a sound and restarts a pulse that shrinks the scale from
 * pulseScale back to its base over pulseTime seconds.
 */
using UnityEngine;

[AddComponentMenu("Effects/Lithode Collector Effect")]
public class LithodeCollectorEffect : MonoBehaviour {
	public ParticleEmitter sparkle;
	public AudioClip collectSound;
	public float pulseTime = 0.3f;
	public float pulseScale = 1.5f;

	Vector3 baseScale;
	/// <summary>
	/// Starting far in the past means no pulse shows before the first Collect.
	/// </summary>
	float pulseStart = -1000f;

	void Awake() {
		baseScale = transform.localScale;
	}

	public void Collect(int count) {
		if (sparkle) sparkle.Emit(count);
		if (collectSound) Player.audioSource.PlayOneShot(collectSound);
		pulseStart = Time.time;
	}

	void Update() {
		// With pulseTime 0.3, 0.15 seconds after Collect gives u of 0.5 and a scale of 1.25 times
		// the base.
		float u = (Time.time - pulseStart) / pulseTime;
		transform.localScale = baseScale * (u < 1f ? Mathf.Lerp(pulseScale, 1f, u) : 1f);
	}
}
