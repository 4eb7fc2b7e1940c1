/*
 * Draws a skinned test panel inside the testBox rectangle on each GUI pass: a label, buttons, a
 * rule and two toolbars that share one selected index.
 */
using UnityEngine;

public class GuiTester : MonoBehaviour {
	
	private Rect testBox;
	public GUISkin myVeryOwnSkin;
	private int toolSelection=0;
	
	void OnGUI() {
		GUI.skin=myVeryOwnSkin;
		
		GUILayout.BeginArea (testBox,GUI.skin.box);
		GUILayout.Label("A wizard has turned you into a whale. Is this Awesome?");
		GUILayout.Box("","HorizontalRule");
		
		GUILayout.Button("Yes");
		GUILayout.Button("No");
		GUILayout.Button("HMS Sinkytowne",GUILayout.Width(77));
		
		toolSelection = GraveyardGUI.DeselectToolbar(toolSelection,new string[] {"No","Choice","Robot","Car"},"stoneButton");		
		// Both toolbars read and write toolSelection, but their labels are in different orders, so
		// index 0 shows as "No" above and "Choice" here.
		toolSelection=GUILayout.Toolbar (toolSelection,new string[] {"Choice","No","Robot","Car"},"stoneButton");
		
		GraveyardGUI.HorizontalRule ();

		GUILayout.EndArea();
	}
	
	void CustomButtonTest(string text) {
		Rect buttonSize = GUILayoutUtility.GetRect (new GUIContent(text), "stoneButton");
		
		Vector3 mousePos = Input.mousePosition;
		Vector2 mouseRelativePos;
		
		Vector3 localized = new Vector3(testBox.x,testBox.y,0);
		
		mouseRelativePos = mousePos - localized;
		// Input.mousePosition counts y from the bottom of the screen, while GUI rectangles count
		// from the top, so y is flipped.
		mouseRelativePos.y = Screen.height - mouseRelativePos.y;
		
		// The label is drawn only while the mouse is inside the reserved rectangle.
		if (buttonSize.Contains(mouseRelativePos)) {
			GUILayout.BeginVertical("stoneButton");
			GUILayout.Label (text);
			GUILayout.EndVertical();
		}
	}
}
