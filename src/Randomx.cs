/*
 * Static helpers built on Unity's Random: random indices and list elements, in-place array
 * shuffles and normally distributed values.
 */
using UnityEngine;
using System.Collections.Generic;

public static class Randomx {
	public static int Index(int length) {
		// Random.value can return exactly 1, which would give length itself, so the result is
		// clamped to length - 1. For example, length 4 maps to indices 0 through 3.
		return Mathf.Min((int)(Random.value * length), length - 1);
	}

	public static int Index(System.Array array) {
		return Index(array.Length);
	}

	public static T Element<T>(List<T> list) {
		return list[Index(list.Count)];
	}

	public static string[] ShuffleStringArray(string[] array) {
		return Shuffle(array);
	}

	public static T[] Shuffle<T>(T[] array) {
		// Fisher-Yates shuffle: each position from the end swaps with a random one at or before
		// it. The same array is changed in place and returned.
		for (int i = array.Length - 1; i > 0; i--) {
			int j = Index(i + 1);
			T swap = array[i];
			array[i] = array[j];
			array[j] = swap;
		}
		return array;
	}

	// Box-Muller: standard normal from two uniforms
	public static float NormalDistribution() {
		// Clamping u away from zero keeps the logarithm finite.
		double u = Mathf.Max(Random.value, 1e-7f), v = Random.value;
		return (float)(System.Math.Sqrt(-2.0 * System.Math.Log(u)) * System.Math.Cos(2.0 * System.Math.PI * v));
	}
}
