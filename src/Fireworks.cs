/*
 * Spawns count copies of the firework prefab at random offsets around a point in front of the main
 * camera, destroys each after lifetime seconds, and plays one sound at that point.
 */
using UnityEngine;

public static class Fireworks {
	public static UnityEngine.Object firework;
	public static AudioClip sound;
	public static float spread = 8f;
	public static float distance = 20f;
	public static float lifetime = 6f;

	public static void CreateShow(int count) {
		Camera cam = Camera.main;
		// Without a main camera the show is centred on the world origin.
		Vector3 centre = cam ? cam.transform.position + cam.transform.forward * distance : Vector3.zero;
		// No prefab means the loop never runs.
		for (int i = 0; i < count && firework; i++) {
			Vector3 offset = new Vector3(Random.Range(-spread, spread), Random.Range(0f, spread), Random.Range(-spread, spread));
			Object clone = Object.Instantiate(firework, centre + offset, Quaternion.identity);
			// When the clone is a component, its whole GameObject is destroyed.
			Object.Destroy(clone is Component ? ((Component)clone).gameObject : clone, lifetime);
		}
		if (sound) AudioSource.PlayClipAtPoint(sound, centre);
	}
}
