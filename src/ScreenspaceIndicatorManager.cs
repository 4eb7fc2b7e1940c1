/*
 * Draws bobbing indicator labels over the GUI at points kept in static lists. World points are
 * projected through the main camera each frame; GUI points stay fixed. Adding an indicator creates
 * the manager object if none exists. The points stay until ClearAllIndicators runs or the active
 * manager is destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Interface/Screenspace Indicator Manager")]
public class ScreenspaceIndicatorManager : MonoBehaviour {
	static ScreenspaceIndicatorManager instance;
	static List<Vector3> worldPoints = new List<Vector3>();
	static List<Vector2> screenPoints = new List<Vector2>();

	public float bobHeight = 6f;

	public static void AddIndicator(Vector3 worldPosition) {
		Ensure();
		worldPoints.Add(worldPosition);
	}

	public static void AddIndicator(Vector2 guiPosition) {
		Ensure();
		screenPoints.Add(guiPosition);
	}

	public static void ClearAllIndicators() {
		worldPoints.Clear();
		screenPoints.Clear();
	}

	static void Ensure() {
		if (!instance) new GameObject("ScreenspaceIndicatorManager").AddComponent(typeof(ScreenspaceIndicatorManager));
	}

	void Awake() {
		instance = this;
	}

	void OnDestroy() {
		if (instance == this) ClearAllIndicators();
	}

	void OnGUI() {
		if (GraveyardGUI.skin) GUI.skin = GraveyardGUI.skin;
		GUI.depth = -50;
		Camera cam = Camera.main;
		foreach (Vector3 p in worldPoints) {
			if (!cam) break;
			Vector3 s = cam.WorldToScreenPoint(p);
			// Points behind the camera have negative z and are skipped. The y value is flipped
			// because GUI coordinates grow downward.
			if (s.z > 0f) Mark(new Vector2(s.x, Screen.height - s.y));
		}
		foreach (Vector2 p in screenPoints) {
			Mark(p);
		}
	}

	void Mark(Vector2 p) {
		// The bob ranges from 0 to twice bobHeight (0 to 12 pixels by default), completing a cycle
		// about once a second.
		float bob = (Mathf.Sin(Time.realtimeSinceStartup * 6f) + 1f) * bobHeight;
		GUI.Label(new Rect(p.x - 16f, p.y - 48f - bob, 32f, 48f), "", "ScreenspaceIndicator");
	}
}
