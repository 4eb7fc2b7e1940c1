/*
 * In grid edit mode, tints the object red while hovered and back to white on exit.
 */
using UnityEngine;

[AddComponentMenu("Tests/Red Test")]
[RequireComponent(typeof(Renderer))]
public class RedTest : MonoBehaviour {
	void OnMouseEnter() {
		if(Grid.inEditMode) {
			renderer.material.color = Color.red;
		}
	}
	
	void OnMouseExit() {
		if(Grid.inEditMode) {
			renderer.material.color = Color.white;
		}
	}
}
