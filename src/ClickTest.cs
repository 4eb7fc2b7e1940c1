/*
 * Colors the object yellow while clicked and red once the mouse is released.
 */
using UnityEngine;

[AddComponentMenu("Tests/ClickTest")]
public class ClickTest : MonoBehaviour {
	protected void OnMouseDown() {
		renderer.material.color = Color.yellow;
	}
	
	protected void OnMouseUp() {
		renderer.material.color = Color.red;
	}
}
