/*
 * Serializable settings for one tutorial stage, with no behaviour of its own; its strings start
 * empty rather than null.
 */
using UnityEngine;

[System.Serializable]
public class TutorialStage {
	public string name = "";
	public TutorialStageType type;
	public string gameObjToIndicate = "";
	public string toolToIndicate = "";
	public AudioClip audio;
	public bool clickingToolAdvancesTut;
	public bool specialSquareAllowed;
	public string blockAllToolsButWalkAnd = "";
	public float maximumTime;
}
