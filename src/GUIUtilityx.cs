/*
 * Returns a rectangle of the given size centred on the screen.
 */
using UnityEngine;

public static class GUIUtilityx {
	public static Rect CentredRect(Vector2 size) {
		return new Rect((Screen.width - size.x) / 2f, (Screen.height - size.y) / 2f, size.x, size.y);
	}
}
