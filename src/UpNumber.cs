/*
 * Shows a short-lived coloured text label over a world position. It fades in, holds, fades out and
 * destroys itself while drifting upward. Create clones the prefab stored by InitializeStatics, so
 * that method must run first, and sets the text, colour and anchor point.
 */
using UnityEngine;

[RequireComponent(typeof(GUIText))]
[AddComponentMenu("Scripts/UpNumber")]
public class UpNumber : MonoBehaviour {
	public static UpNumber prefab;

	public Color color;
	public float fadeInTime = 0.1f;
	public float constantTime = 0.6f;
	public float fadeOutTime = 0.2f;
	float u;

	public Vector3 worldPos;

	public static void InitializeStatics(UpNumber prefab) {
		UpNumber.prefab = prefab;
	}
	
	// Update is called once per frame
	void Update () {
		u += Time.deltaTime;

		Color c = Color.white;

		// With the defaults, the label fades in over 0.1 s, holds until 0.7 s and fades out by 0.9
		// s. At u = 0.8, for example, alpha is (0.8 - 0.7) / 0.2 = half the colour's alpha.
		if (u < fadeInTime) {
			Color i = new Color(color.r, color.g, color.b, 0);
			c = Color.Lerp(i, color, u / fadeInTime);
		} else if (u < fadeInTime + constantTime) {
			c = color;
		} else if (u < fadeInTime + constantTime + fadeOutTime) {
			Color i = color;
			Color o = new Color(color.r, color.g, color.b, 0);
			c = Color.Lerp(i, o, (u - (constantTime + fadeInTime)) / fadeOutTime);
		} else {
			Destroy(this.gameObject);
		}

		GUIText gt = (GUIText) GetComponent(typeof(GUIText));
		gt.material.color = c;
		// GUIText uses viewport coordinates. The label starts 0.1 above the anchor and rises
		// another 0.1 per second, reaching 0.19 by 0.9 s.
		transform.position = Camera.main.WorldToViewportPoint(worldPos) + 0.1f * Vector3.up + u * 0.1f * Vector3.up;

	}
	
	public static void Create(string text, Color color, Vector3 position) {
		UpNumber un = Instantiate(prefab, Vector3.zero, Quaternion.identity) as UpNumber;
		un.color = color;
		un.worldPos = position;

		GUIText gt = (GUIText) un.GetComponent(typeof(GUIText));
		gt.text = text;
	}
}
