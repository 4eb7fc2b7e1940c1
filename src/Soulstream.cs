/*
 * Emits particles at a steady rate and lifts them every frame; End stops emission and destroys the
 * object after fadeTime seconds.
 */
using UnityEngine;

[AddComponentMenu("Funerals/Soulstream")]
[RequireComponent(typeof(ParticleEmitter))]
public class Soulstream : MonoBehaviour {
	
	public float particlesPerSecond = 30f;
	public float riseSpeed = 3f;
	public float fadeTime = 2f;
	
	bool flowing = true;
	float owed;
	
	/* Emits while flowing; every particle rises up out of the grave. */
	void Update() {
		if (flowing) {
			// Fractional particles carry over in owed. At 30 per second and 60 frames per second,
			// each frame adds 0.5, so one particle emits every second frame.
			owed += particlesPerSecond * Time.deltaTime;
			if ((int)owed > 0) {
				particleEmitter.Emit((int)owed);
				owed -= (int)owed;
			}
		}
		Particle[] particles = particleEmitter.particles;
		for (int i = 0; i < particles.Length; i++) {
			particles[i].position += Vector3.up * riseSpeed * Time.deltaTime;
		}
		particleEmitter.particles = particles;
	}
	
	public void End() {
		flowing = false;
		Destroy(gameObject, fadeTime);
	}
}
