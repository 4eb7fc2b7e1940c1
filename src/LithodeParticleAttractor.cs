/*
 * Pulls an emitter's particles to the player's collector, then to a point in front of a screen
 * position, and credits one lithode for each particle that arrives. Each frame it moves the
 * particles, flags those that reached the turn point, zeroes energy on arrival, and rebuilds the
 * particle and flag arrays together.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleEmitter))]
public class LithodeParticleAttractor : MonoBehaviour
{
	/// <summary>
	/// One flag per particle, kept at the same index: false while heading to the player, true once
	/// heading to storage.
	/// </summary>
	private bool[] hasPassedPlayer;
	
	public Vector3 screenPointOfLithodeStorage;
	public float speed = 1.0f;
	public float turnDistance = 4.0f;
	public float killDistance = 0.1f;
	public float lithodeStorageDistance = 6.0f;
	public float spread = 0.08f;

	private void Update ()
	{
		Vector3 playerPosition = Player.lithodeCollector.transform.position;
		Ray lithodeStorageScreenRay = Camera.mainCamera.ScreenPointToRay(screenPointOfLithodeStorage);
		Vector3 lithodeStoragePosition = lithodeStorageScreenRay.GetPoint(lithodeStorageDistance);
		
		Particle[] particles = particleEmitter.particles;
		if (this.hasPassedPlayer == null || this.hasPassedPlayer.Length < particles.Length)
		{
			System.Array.Resize(ref this.hasPassedPlayer, particles.Length);
		}
		
		int numberOfRemainingParticles = 0;
		for (int index = 0; index < particles.Length; index++)
		{
			Vector3 targetPosition = hasPassedPlayer[index] ? lithodeStoragePosition : playerPosition;
			Vector3 direction = targetPosition - particles[index].position;
			
			// Later indices act as farther away: at index 10 with spread 0.08, distance grows by
			// 1.8, so the particle moves speed/1.8 per second.
			float distance = direction.magnitude * (1.0f + index * spread);
			particles[index].position += Time.deltaTime * speed / distance * direction;
			
			float targetDistance = hasPassedPlayer[index] ? killDistance : turnDistance;
			// An overshoot also counts as arrival, because the remaining offset then points
			// against the step direction.
			bool reached = !(distance >= targetDistance) || Vector3.Dot(targetPosition - particles[index].position, direction) < 0.0f;
			if (!reached)
			{
				numberOfRemainingParticles++;
			}
			else if (hasPassedPlayer[index])
			{
				particles[index].energy = 0.0f;
				Player.AddLithode(1,true);
			}
			else
			{
				hasPassedPlayer[index] = true;
				numberOfRemainingParticles++;
			}
		}
		
		Particle[] remainingParticles = new Particle[numberOfRemainingParticles];
		bool[] newHasPassedPlayer = new bool[numberOfRemainingParticles];
		int j = 0;
		for (int index = 0; index < particles.Length; index++)
		{
			// Zero energy marks the particles collected above; each flag is copied with its
			// particle so the indices still match.
			if (particles[index].energy > 0.0f)
			{
				newHasPassedPlayer[j] = hasPassedPlayer[index];
				remainingParticles[j++] = particles[index];
			}
		}
		
		particleEmitter.particles = remainingParticles;
		hasPassedPlayer = newHasPassedPlayer;
	}
}
