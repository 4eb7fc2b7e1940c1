/*
 * Plays one subtitled clip at a time through a single AudioSource, showing its subtitle in a
 * GUIText until the clip's length has passed. A manager is created on the first Play if none
 * exists. A new clip stops the previous coroutine, so the replaced clip's blanking step cannot
 * erase the newer subtitle.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Audio/Subbed Audio Manager")]
public class SubbedAudioManager : MonoBehaviour {
	static SubbedAudioManager instance;

	public GUIText subtitleText;

	AudioSource source;

	void Awake() {
		instance = this;
		source = (AudioSource)GetComponent(typeof(AudioSource));
		if (!source) source = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
		if (!subtitleText) {
			// If no text is assigned, borrows the subtitle text of the first StaticInitializer
			// found in the scene.
			StaticInitializer[] found = (StaticInitializer[])FindObjectsOfType(typeof(StaticInitializer));
			if (found.Length > 0) subtitleText = found[0].subtitleText;
		}
		ShowSubtitle("");
	}

	public static void Play(SubbedAudioClip clip) {
		if (!instance) new GameObject("SubbedAudioManager").AddComponent(typeof(SubbedAudioManager));
		instance.StopAllCoroutines();
		instance.StartCoroutine(instance.PlayClip(clip));
	}

	public static void PrematureStop() {
		if (!instance) return;
		instance.StopAllCoroutines();
		instance.source.Stop();
		instance.ShowSubtitle("");
	}

	IEnumerator PlayClip(SubbedAudioClip clip) {
		source.Stop();
		source.clip = clip.audioClip;
		source.Play();
		ShowSubtitle(clip.subtitle);
		yield return new WaitForSeconds(clip.audioClip.length);
		ShowSubtitle("");
	}

	void ShowSubtitle(string text) {
		if (!subtitleText) return;
		subtitleText.text = text;
		// An empty string also hides the text element.
		subtitleText.enabled = text != "";
	}
}
