/*
 * Cheat keys, active only while cheats are enabled: K adds 10000 money and 100 lithode, L adds 10
 * money, J adds 1000000 money.
 */
using UnityEngine;

[AddComponentMenu("Scripts/TestRepresentation")]
public class TestRepresentation : MonoBehaviour {
	public AnimationClip testAnimation;
	
	void Update() {
		if (Player.cheatsEnabled) {
			if (Input.GetKeyDown(KeyCode.K)) {
				Player.AddMoney(10000);
				Player.AddLithode(100, false);
			}
			if (Input.GetKeyDown(KeyCode.L)) Player.AddMoney(10);
			if (Input.GetKeyDown(KeyCode.J)) Player.AddMoney(1000000);
		}
	}
	
}
