/*
 * FadeAlpha variant that writes alpha into its GUIText material's colour.
 */
using UnityEngine;

[AddComponentMenu("GUI/Fade Alpha Text")]
[RequireComponent(typeof(GUIText))]
public class FadeAlphaText : FadeAlpha {
	
	protected override void SetAlpha(float alpha) {
		GUIText text = (GUIText)GetComponent(typeof(GUIText));
		Color c = text.material.color;
		c.a = alpha;
		text.material.color = c;
	}
}
