/// <summary>
/// The two kinds of tutorial stage, read through TutorialStage.type.
/// </summary>
public enum TutorialStageType { NORMAL, NUDGE }
