/*
 * Integer min and max, a clamped smoothstep, and the bounding rectangle of a set of points.
 */
using UnityEngine;

public static class Mathfx {
	public static int Max(int a, int b) {
		return a > b ? a : b;
	}

	public static int Min(int a, int b) {
		return a < b ? a : b;
	}

	public static float SmoothStep01(float t) {
		t = Mathf.Clamp01(t);
		// Input is clamped to 0 to 1; 0.5 gives 0.5, and 0.25 gives 0.15625.
		return t * t * (3f - 2f * t);
	}

	public static Rect BoundPoints(Vector2[] points) {
		// The array must hold at least one point, since the first one seeds the bounds.
		float xMin = points[0].x, yMin = points[0].y, xMax = xMin, yMax = yMin;
		foreach (Vector2 p in points) {
			xMin = Mathf.Min(xMin, p.x);
			yMin = Mathf.Min(yMin, p.y);
			xMax = Mathf.Max(xMax, p.x);
			yMax = Mathf.Max(yMax, p.y);
		}
		return new Rect(xMin, yMin, xMax - xMin, yMax - yMin);
	}
}
