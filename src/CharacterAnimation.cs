/*
 * Chooses which clip a character's Animation plays. One-off clips started by Play take priority,
 * counted in playing, and while any is running no movement state is started. Otherwise the looping
 * state is named from the movement mode plus Walk or Idle, and is replayed whenever the mode or
 * moving flag changes or a one-off clip ends.
 */
using UnityEngine;
using System.Collections;

public class CharacterAnimation {
	Representation representation;
	string movementMode = "normal";
	bool moving;
	int playing;

	public CharacterAnimation(Representation representation) {
		this.representation = representation;
	}

	public string MovementMode {
		get { return movementMode; }
	}

	/// <summary>
	/// Must run as a coroutine; the clip is added to the Animation on first use under its own name,
	/// and the counter is released after clip.length seconds.
	/// </summary>
	public IEnumerator Play(AnimationClip clip) {
		Animation anim = representation.anim;
		if (anim) {
			if (anim[clip.name] == null) anim.AddClip(clip, clip.name);
			anim.Play(clip.name);
		}
		playing++;
		yield return new WaitForSeconds(clip.length);
		playing--;
		PlayMovement();
	}

	public void SetMovementMode(string mode) {
		movementMode = mode;
		PlayMovement();
	}

	public void SetMoving(bool isMoving) {
		if (moving == isMoving) return;
		moving = isMoving;
		PlayMovement();
	}

	void PlayMovement() {
		Animation anim = representation.anim;
		// For example, mode "normal" while moving gives the state "normalWalk"; a state the
		// Animation lacks is simply not played.
		string state = movementMode + (moving ? "Walk" : "Idle");
		if (playing == 0 && anim && anim[state] != null) anim.Play(state);
	}
}
