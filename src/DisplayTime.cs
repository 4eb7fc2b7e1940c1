/*
 * Shows seconds since startup, to two decimals, in a fixed box on screen.
 */
using UnityEngine;

[AddComponentMenu("Tests/DisplayTime")]
public class DisplayTime : MonoBehaviour {
	protected void OnGUI() {
		Rect rect = new Rect(10, 200, 100, 30);
        GUI.Label(rect, "Time: " + Time.time.ToString("f2"), GUI.skin.box);
	}
}
