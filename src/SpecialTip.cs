/*
 * Serializable data for one tip: a name, a completion flag, a message, a delay and an audio clip.
 */
using UnityEngine;

[System.Serializable]
public class SpecialTip {
	public string name = "";
	public bool complete;
	public string message = "";
	public float delay;
	public AudioClip audio;
}
