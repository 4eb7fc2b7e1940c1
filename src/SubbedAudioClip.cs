/*
 * Pairs an audio clip with the subtitle text that SubbedAudioManager shows while it plays.
 */
using UnityEngine;

[System.Serializable]
public class SubbedAudioClip {
	public AudioClip audioClip;
	public string subtitle = "";
}
