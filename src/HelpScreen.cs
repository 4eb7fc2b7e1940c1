/*
 * Drives the in-game help orb: it tracks how far the player has got through the early jobs as a
 * stage number, and once that stage has lasted its allotted time it shows a glowing prompt
 * offering help. UpdateStages recomputes the stage, from Start and whenever other code calls
 * Touch, and each stage change restarts the prompt timer and re-arms the prompt. Clicking the orb
 * pushes the MENU interface state, pauses time and opens a paged help window whose first page
 * follows the stage. Grow and Shrink animate that window, and the animating flag blocks toggling
 * until they finish.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Interface/HelpScreen")]
public class HelpScreen : MonoBehaviour, ICursorOccluding, ICleanup {
	public static HelpScreen instance;
	public string promptText = "Would you like help with the next step?";
	/// <summary>
	/// One delay per stage from 0 to 6, indexed by currentStage in Prompting, so the array needs
	/// seven entries.
	/// </summary>
	public float[] promptTimes = { 3600, 3600, 3600, 3600, 3600, 3600, 3600 }; // Demarcation in the day by end of stage;
	bool tooltipsEnabled;

	public Texture glowTexture;

	public Rect windowRect;
	public Rect promptRect;
	public Texture2D[] pages;

	/// <summary>
	/// Set once the prompt is dismissed or help is opened; it is cleared whenever the stage
	/// changes, which lets the prompt appear again.
	/// </summary>
	bool helpGiven;
	public bool showingHelp;
	int currentPage;

	/// <summary>
	/// Ranges from -1 to 6 as set by UpdateStages; -1 means the early jobs are done and no prompt
	/// is shown.
	/// </summary>
	int currentStage;
	float lastCompletedTime;

	float scale;
	float glowScale;
	bool animating;

	/// <summary>
	/// Lets other code ask for the stage to be recomputed; the instance must already have run
	/// Awake.
	/// </summary>
	public static void Touch () {
		instance.UpdateStages ();
	}

	public bool Prompting {
		get {
			if (helpGiven) return false;
			if (currentStage < 0) return false;
			if (!InterfaceStates.AllowedAction (InterfaceAction.SHOWGAMEGUI)) return false;
			if (!Tutorials.instance.mainTutorialsDone && !Tutorials.IsNudgeStage ()) return false;
			if (!Tutorials.PlayerWantsTutorials || TimeManager.instance.dayEnding) return false;
			// The stage must have lasted longer than its delay: with lastCompletedTime 28800 and a
			// delay of 3600, the prompt waits until TimeOfDay passes 32400. Nudge stages skip this
			// wait.
			if (TimeManager.TimeOfDay - lastCompletedTime <= promptTimes[currentStage] && !Tutorials.IsNudgeStage ()) return false;
			if (Tutorials.instance.showingTip) return false;
			if (BuyMenu.instance.showMenu) return false;
			return true;
		}
	}

	void Awake () {
		if (instance) Debug.LogError("Second instance of HelpScreen. Something has gone terribly wrong!", this);
		else instance = this;
	}
	
	void Start () {
		InterfaceStates.RegisterCursorOcclusion (this);
		TimeManager.RegisterCleanup (this);
		UpdateStages ();
		// Runs after UpdateStages, so the first delay counts from the day's start rather than from
		// the time of that first stage change.
		lastCompletedTime = TimeManager.instance.dayStarts * 3600;
	}
	
	void OnGUI () {
		if (!InterfaceStates.AllowedAction(InterfaceAction.SHOWGAMEGUI)) return;

		GUI.skin = GraveyardGUI.skin;
		GUI.depth = -98;
		if (!Tutorials.instance.ShowTutorials() || Tutorials.IsNudgeStage ()) {
			// Clicks during Grow or Shrink are ignored, so an animation already running is never
			// reversed halfway.
			if (GUILayout.Button("", "helporb") && !animating) {
				if (showingHelp) {
					StopShowing ();
				} else {
					currentPage = 0;
					StartShowing ();
				}
			}
		}

		GUI.depth = -97;
		if (Prompting) {
			// The scale oscillates between 1.5 and 2.5, pulsing the glow around the orb's pivot at
			// (50, 50).
			float glowScale = 2+Mathf.Sin (Time.realtimeSinceStartup * 5) * 0.5f;
			GUIUtility.ScaleAroundPivot (new Vector2 (glowScale, glowScale), new Vector2 (50, 50));
			Rect glowArea = new Rect (-96, -106, 300, 300);
			GUI.Label (glowArea, glowTexture);
			// Resets the matrix so the prompt box is drawn unscaled.
			GUI.matrix = Matrix4x4.identity;

			GUILayout.BeginArea (promptRect, "", "tutorialBox");
			GUILayout.Label (promptText, "tutorialText");
			GUILayout.EndArea ();

			// A 41-pixel close button that sticks out 8 pixels beyond the prompt's top-right
			// corner.
			Rect xbutton = new Rect (promptRect.x + promptRect.width - 41 + 8, promptRect.y - 8, 41, 41);
			if (GUI.Button (xbutton, "", "tutorialx")) {
				helpGiven = true;
			}
		}
		if (showingHelp) {
			GUIUtility.ScaleAroundPivot (new Vector2 (scale, scale), new Vector2 (50, 50));
			// Alpha follows the scale, so the window fades in and out as it grows and shrinks.
			Color col = new Color (1, 1, 1, scale);
			GUI.color = col;
			GUILayout.BeginArea (windowRect);
			GUILayout.Label(pages[currentPage], GUIStyle.none);
			GUILayout.EndArea ();
            
            // The navigation row is drawn 520 pixels below the window's top edge.
            Rect buttonRect = new Rect(windowRect.x, windowRect.y + 520, windowRect.width, windowRect.height);
            GUILayout.BeginArea(buttonRect);
            GUILayout.BeginHorizontal();

            if (currentPage > 0)
            {
                if (GUILayout.Button("", "help_prev"))
                {
                    currentPage = (currentPage - 1 + pages.Length) % pages.Length;
                }
            }
            else
            {
                // A fixed 153-pixel gap stands in for the hidden button, keeping the row's layout
                // steady.
                GUILayout.Space(153);
            }

            GUILayout.FlexibleSpace();

            if (GUILayout.Button("", "help_return") && !animating)
            {
                StopShowing();
            }

            GUILayout.FlexibleSpace();

            if (currentPage < pages.Length - 1)
            {
                if (GUILayout.Button("", "help_next"))
                {
                    currentPage = (currentPage + 1) % pages.Length;
                }
            }
            else
            {
                GUILayout.Space(153);
            }

            GUILayout.EndHorizontal();
            GUILayout.EndArea();

			GUI.color = Color.white;
		}
	}

	private void StartShowing () {
		// Centres the window on the screen each time it opens.
		windowRect.x = (Screen.width - windowRect.width) /2;
		windowRect.y = (Screen.height - windowRect.height) /2;
		InterfaceStates.SetAndPush (InterfaceState.MENU);
		showingHelp = true;
		// Opening help also counts as taking it, so the prompt disappears.
		helpGiven = true;
		TimeManager.Pause ();
		// The page index is the stage plus one: stage -1 opens page 0 and stage 6 opens page 7, so
		// pages needs an entry for every index reached.
		currentPage = currentStage + 1;
		StartCoroutine (Grow ());
	}

	private void StopShowing () {
		// Pop undoes the SetAndPush in StartShowing, so the two calls must stay paired.
		InterfaceStates.Pop ();
		TimeManager.UnPause ();
		// showingHelp stays true until Shrink ends, so the window keeps drawing while it shrinks.
		StartCoroutine (Shrink ());
	}

	IEnumerator Grow () {
		animating = true;
		while (scale < 1) {
			// scale starts at 0, so the clamp first lifts it to 0.01; growing by 1.3 each frame,
			// it reaches 1 after about 18 frames.
			scale = Mathf.Clamp (scale * 1.3f, 0.01f, 1);
			yield return 1;
		}
		animating = false;
	}

	IEnumerator Shrink () {
		animating = true;
		while (scale > 0.01f) {
			// Shrinking by 0.8 each frame from 1 takes about 21 frames to hit the 0.01 floor. That
			// ends the loop and leaves scale ready for the next Grow.
			scale = Mathf.Clamp (scale * 0.8f, 0.01f, 1);
			yield return 1;
		}
		animating = false;
		showingHelp = false;
	}

	/// <summary>
	/// Maps progress on the current early job to a stage: -1 once all early jobs are done, 0 when
	/// none is current, 1 to 4 for an accepted job, 5 for other job states and 6 for a buried or
	/// finished job.
	/// </summary>
	private void UpdateStages () {
		int lastStage = currentStage;
		if (JobManager.EarlyJobsDone ()) {
			currentStage = -1;
		} else {
			Job job = JobManager.CurrentEarlyJob ();
			if (job == null) {
				// Morning is about over.
				Tutorials.Action (Tutorials.instance.enterEndDayTutorial);
				currentStage = 0;
			} else {
				switch (job.state) {
					case (JobState.Accepted):
					bool assignableGraves = false;
					bool worthyGraves = false;
					bool decorableGraves = false;
					// A grave without a headstone can still be given one. A grave with a headstone
					// that is not yet assigned counts as decorable once its score reaches the job
					// type's lowerPrice, and otherwise only as worthy.
					foreach (Grave grave in Grave.graves) {
						if (grave.headStone == null) {
							assignableGraves = true;
						} else if (grave.assigned == false) {
							if (Value.ScoreGrave (grave, job) >= job.GetTypeDef ().lowerPrice) {
								decorableGraves = true;
							} else {
								worthyGraves = true;
							}
						}
					}
					// In order of priority: any decorable grave gives 4, otherwise any worthy
					// grave gives 3, otherwise any headstone-free grave gives 2, and otherwise the
					// stage is 1.
					if (decorableGraves) {
						Tutorials.Action (Tutorials.instance.enterDecorationTutorial);
						Tutorials.Action (Tutorials.instance.thirdNudgeSegment);
						currentStage = 4;
					} else if (worthyGraves) {
						Tutorials.Action (Tutorials.instance.enterDecorationTutorial);
						Tutorials.Action (Tutorials.instance.thirdNudgeSegment);
						currentStage = 3;
					} else if (assignableGraves) {
						currentStage = 2;
					} else {
						currentStage = 1;
					}
					break;
					case (JobState.Buried):
					case (JobState.Finished):
					currentStage = 6;
					break;
					default:
					currentStage = 5;
					break;
				}
			}
		}
		// A stage change restarts the prompt timer and re-arms the prompt.
		if (currentStage != lastStage) {
			lastCompletedTime = TimeManager.TimeOfDay;
			helpGiven = false;
		}
	}

	/// <summary>
	/// Restarts the prompt timer, so a cleanup through TimeManager delays the next prompt by a full
	/// stage delay.
	/// </summary>
	public void Cleanup () {
		lastCompletedTime = TimeManager.TimeOfDay;
	}

	public void CleanupForLoad () {
		Cleanup ();
	}

	public bool OccludesPosition (Vector2 position) {
        // A fixed 103-pixel square in the top-left corner covers the help orb, while the window
        // and prompt only occlude while they are visible. Positions are in GUI coordinates, with y
        // growing downward.
        Rect rect = new Rect(0,0,103,103);
        return (rect.Contains(position) || (showingHelp && windowRect.Contains(position)) || (Prompting && promptRect.Contains(position)));
	}
}
