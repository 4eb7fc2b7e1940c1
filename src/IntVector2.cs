/*
 * Integer grid coordinate with arithmetic and distance. It converts to Vector2 implicitly, from
 * Vector2 by rounding each component, and to Vector3 on the ground plane, where y becomes z.
 */
using UnityEngine;

[System.Serializable]
public struct IntVector2 {
	public int x, y;

	public static readonly IntVector2 up = new IntVector2(0, 1), right = new IntVector2(1, 0);

	public IntVector2(int x, int y) {
		this.x = x;
		this.y = y;
	}

	public static float Distance(IntVector2 a, IntVector2 b) {
		int dx = a.x - b.x, dy = a.y - b.y;
		// Euclidean distance, computed in int before the root, so very large coordinates overflow.
		return (float)System.Math.Sqrt(dx * dx + dy * dy);
	}

	public static IntVector2 operator +(IntVector2 a, IntVector2 b) {
		return new IntVector2(a.x + b.x, a.y + b.y);
	}

	public static IntVector2 operator -(IntVector2 a, IntVector2 b) {
		return new IntVector2(a.x - b.x, a.y - b.y);
	}

	public static IntVector2 operator -(IntVector2 a, Vector2 b) {
		// b is rounded first: (3, 3) minus (0.6, 1.4) is (3, 3) minus (1, 1), giving (2, 2).
		return a - (IntVector2)b;
	}

	public static IntVector2 operator -(IntVector2 a) {
		return new IntVector2(-a.x, -a.y);
	}

	public static explicit operator IntVector2(Vector2 v) {
		// Mathf.RoundToInt sends halves to the even integer, so 2.5 becomes 2.
		return new IntVector2(Mathf.RoundToInt(v.x), Mathf.RoundToInt(v.y));
	}

	public static implicit operator Vector2(IntVector2 v) {
		return new Vector2(v.x, v.y);
	}

	// grid to world: squares lie on the ground plane
	public static explicit operator Vector3(IntVector2 v) {
		return new Vector3(v.x, 0f, v.y);
	}

	public override string ToString() {
		return "(" + x + ", " + y + ")";
	}
}
