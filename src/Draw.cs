/*
 * Draws a gizmo circle on the horizontal plane as 32 straight segments; Gizmos calls only work
 * during gizmo drawing.
 */
using UnityEngine;

public static class Draw {
	const int segments = 32;

	public static void circle(Vector3 centre, float radius, Color color) {
		Gizmos.color = color;
		Vector3 last = centre + new Vector3(radius, 0f, 0f);
		for (int i = 1; i <= segments; i++) {
			// At i equal to segments the angle is a full turn, closing the circle at its start
			// point.
			float angle = i * 2f * (float)System.Math.PI / segments;
			Vector3 next = centre + new Vector3(Mathf.Cos(angle) * radius, 0f, Mathf.Sin(angle) * radius);
			Gizmos.DrawLine(last, next);
			last = next;
		}
	}
}
