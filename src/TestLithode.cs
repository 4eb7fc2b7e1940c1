/*
 * With cheats on, pressing Space spawns the lithode effect prefab at (50, 8, 50).
 */
using UnityEngine;

[AddComponentMenu("Tests/TestLithode")]
public class TestLithode : MonoBehaviour {
	protected void Update() {
		if (Input.GetKeyDown(KeyCode.Space) && Player.cheatsEnabled) {
			Transform lithodeEffect = LithodeRewards.instance.lithodeEffect;
			Vector3 pos = new Vector3(50f, 8f, 50f);
			Instantiate (lithodeEffect, pos, Quaternion.identity);
		}
	}
}
