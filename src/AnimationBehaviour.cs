/*
 * Serializable pairing of an animation clip and wrap mode with a delayed sound.
 */
using UnityEngine;

[System.Serializable]
public class AnimationBehaviour {
	
	public AnimationClip clip;
	public WrapMode wrapMode = WrapMode.Once;
	public float loopingTime;
	public AudioClip sound;
	public float soundDelay;
	public float volume = 1.0f;
	
	public AnimationBehaviour() {}
}
