/*
 * Draws one Start button inside an inspector-set rectangle with the assigned skin, and loads scene
 * index 1 when it is clicked.
 */
using UnityEngine;

[AddComponentMenu("Scripts/StartGame")]

public class StartGame : MonoBehaviour {
	public Rect startButtonPosition;
	
	// Skin for all UI elements
	public GUISkin graveyardGUI;
	
	void OnGUI () 
	{
		GUI.skin = graveyardGUI;
		
		GUILayout.BeginArea( startButtonPosition );
		if (GUILayout.Button("Start", "ChunkySelector" ))
		{
			Application.LoadLevel(1);
		}
		GUILayout.EndArea();
	}
}
