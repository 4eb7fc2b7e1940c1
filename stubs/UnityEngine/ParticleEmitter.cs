// Stand-in for Unity's engine (not Unity): ParticleEmitter and Particle; particles are real data whose energy runs down, nothing is drawn.
namespace UnityEngine
{
	public struct Particle
	{
		public Vector3 position, velocity;
		public float energy, size;
		public Color color;
	}

	// The engine calls Update each frame: particles move by their velocity and lose energy; `emit` adds minEmission a second.
	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public float minEmission, maxEmission;
		public float maxEnergy = 1;
		Particle[] parts = new Particle[0];
		float owed;

		public Particle[] particles {
			get { return (Particle[])parts.Clone(); }
			set { parts = value != null ? (Particle[])value.Clone() : new Particle[0]; }
		}

		public int particleCount { get { return parts.Length; } }

		public void Emit(int count) {
			if (count <= 0) return;
			Particle[] more = new Particle[parts.Length + count];
			parts.CopyTo(more, 0);
			for (int i = parts.Length; i < more.Length; i++) {
				more[i].position = transform.position;
				more[i].energy = maxEnergy;
				more[i].size = 1;
				more[i].color = Color.white;
			}
			parts = more;
		}

		void Update() {
			float dt = Time.deltaTime;
			int alive = 0;
			for (int i = 0; i < parts.Length; i++) {
				parts[i].energy -= dt;
				parts[i].position += parts[i].velocity * dt;
				if (parts[i].energy > 1e-5f) parts[alive++] = parts[i];
			}
			if (alive < parts.Length) System.Array.Resize(ref parts, alive);
			if (!emit) { owed = 0; return; }
			// Emits exactly minEmission a second; Unity's emitter picks a rate between minEmission
			// and maxEmission.
			owed += minEmission * dt;
			int n = (int)owed;
			owed -= n;
			Emit(n);
		}
	}
}
