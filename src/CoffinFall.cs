/*
 * Lifts the object dropHeight above where it was placed and lets it fall back under constant
 * gravity, then plays an optional landing sound and dust burst.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Scripts/CoffinFall")]
public class CoffinFall : MonoBehaviour {
	
	public float dropHeight = 3f;
	public float gravity = 20f;
	public AudioClip landSound;
	public ParticleEmitter dust;
	public int dustParticles = 20;
	
	public void DoFallEffect() {
		StartCoroutine(Fall());
	}
	
	/* Drops from above into the pit where it was placed. */
	IEnumerator Fall() {
		Vector3 rest = transform.position;
		transform.position = rest + Vector3.up * dropHeight;
		float velocity = 0f;
		// The last frame usually carries it slightly below rest, so the position is snapped back
		// afterward.
		while (transform.position.y > rest.y) {
			velocity += gravity * Time.deltaTime;
			transform.position += Vector3.down * velocity * Time.deltaTime;
			yield return null;
		}
		transform.position = rest;
		if (landSound) AudioSource.PlayClipAtPoint(landSound, rest);
		if (dust) dust.Emit(dustParticles);
	}
}
