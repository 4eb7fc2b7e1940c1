using UnityEngine;

[AddComponentMenu("Zombies/Grave Stink")]
[RequireComponent(typeof(ParticleEmitter))]
public class GraveStink : MonoBehaviour {
	
	public float maxEmission = 20f;
	
	/* The unhappier the grave, the more it stinks. */
	public void StinkFromHappiness(float happiness) {
		// Happiness is clamped to 0..1. At 0 the emission is maxEmission, at 1 it is none, and
		// 0.25 gives 15 with the default 20.
		float rate = maxEmission * (1f - Mathf.Clamp01(happiness));
		particleEmitter.minEmission = rate;
		particleEmitter.maxEmission = rate;
	}
}
