/*
 * Keeps a GUIText hidden and transparent until TurnOn shows it at full alpha; FadeOutOverSeconds
 * lowers alpha linearly to zero and then disables the text.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(GUIText))]
[AddComponentMenu("Interface/Fadable GUIText")]
public class FadableGUIText : MonoBehaviour {
	GUIText text;

	void Awake() {
		text = (GUIText)GetComponent(typeof(GUIText));
		SetAlpha(0f);
		text.enabled = false;
	}

	void SetAlpha(float alpha) {
		Color c = text.material.color;
		c.a = alpha;
		text.material.color = c;
	}

	public void TurnOn() {
		// Stops any running fade so it cannot hide the text again after it has been turned on.
		StopAllCoroutines();
		SetAlpha(1f);
		text.enabled = true;
	}

	public void FadeOutOverSeconds(float seconds) {
		StartCoroutine(FadeOut(seconds));
	}

	/// <summary>
	/// With seconds of zero the loop is skipped and the text is hidden at once.
	/// </summary>
	IEnumerator FadeOut(float seconds) {
		float start = Time.time;
		while (Time.time < start + seconds) {
			SetAlpha(1f - (Time.time - start) / seconds);
			yield return null;
		}
		SetAlpha(0f);
		text.enabled = false;
	}
}
