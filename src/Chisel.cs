/*
 * Engraves finished headstones: the player clicks a headstone and walks next to it, and a paused
 * menu lists open jobs with their scored price so one can be assigned to that grave. MouseUp
 * stores the target and the pathfinder calls Arrived or Failed. Use opens the dialog, and OnGUI
 * draws it every frame while showDialog is set. OpenDialog and CloseDialog keep the pause and the
 * MENU interface state paired through the showDialog flag.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Tools/Chisel")]
public class Chisel : Tool, IMouseMover {
	
	bool selectTutorialDone = false;
	bool chooseGravestoneTutorialDone = false;
	bool engraveTutorialDone = false;
	public int selectTutorialIndex = 15;
	public int chooseGravestoneTutorialIndex = 16;
	public int engraveTutorialIndex = 17;
	
	public string text;

	public Renderer chisel;
    public AudioClip greenChiselSound;
    public AudioClip redYellowChiselSound;

	bool showDialog = false;
	
	Square lastSquare;
	Square targetSquare = null;
	
	public IEnumerator Use(Square selection) {
		// CanUseOn lets assigned graves through, so the assigned check here decides whether the
		// dialog opens; lastSquare keeps the square for OnGUI.
		Grave g = Grave.GetGraveForHeadStoneSquare(selection);
		if (selection.item && selection.item.type.Category == StockCategory.Headstone && g != null && g.IsDone() && g.assigned == false && g.finished == false) {
			lastSquare = selection;
			OpenDialog();
			Tutorials.Action(Tutorials.instance.useChiselIndex);
		}
		yield return null;
	}
	
	public virtual void OpenDialog() {
		// The showDialog guard stops a second open from pausing and pushing again, which
		// CloseDialog would only undo once.
		if(InterfaceStates.AllowedAction(InterfaceAction.MENUOPEN) && !showDialog) {
			TimeManager.Pause();
			showDialog = true;
			InterfaceStates.SetAndPush(InterfaceState.MENU);
		}
	}
	
	public virtual void CloseDialog() {
		if(showDialog) {
			TimeManager.UnPause();
			showDialog = false;
			InterfaceStates.Pop();
		}
	}

	public override void OnSwitchTo(string subtoolName) {
		chisel.enabled = true;
		// During the chisel tutorial stage, points a screen indicator at the scene object with
		// that name.
		if (Tutorials.instance.stage == Tutorials.instance.useChiselIndex) {
			if (Tutorials.instance.ShowTutorials()) {
				ScreenspaceIndicatorManager.ClearAllIndicators();
				ScreenspaceIndicatorManager.AddIndicator(UnityEngine.GameObject.Find("Poor Cross(Clone)").transform.position);
			}
		}
	}
	
	public override void OnSwitchAway() {
		chisel.enabled = false;
	}
	
	public override bool CanUseOn(Square square) {
		Grave g = Grave.GetGraveForHeadStoneSquare(square);
		return (square.item && square.item.type.Category == StockCategory.Headstone && g != null && g.IsDone() && g.finished == false);
	}
	
	public override Color HighlightColor(Square square) {
		return CanUseOn(square) ? Color.white : Color.red;
	}
	
	public override bool MouseUp(Square square) {
		if (CanUseOn(square)) {
			MoveControllerPathfinder.instance.MoveNextToSquare(square, this);
			targetSquare = square;
			return true;
		}
		return false;
	}
	
	public void Arrived() {
		if (CanUseOn(targetSquare)) {
			StartCoroutine(Use(targetSquare));
		}
	}
	
	public void Failed() {
		targetSquare = null;
	}
	
	public void OnGUI() {
		if(!showDialog) {
			return;
		}
		
		GUI.skin = GraveyardGUI.skin;
		GUI.depth = -100;
		
		Grave grave = Grave.GetGraveForHeadStoneSquare(lastSquare);
		
		// A 350 by 350 box centered horizontally; its top sits 75 pixels above screen center, for
		// example at y 309 on a 768-pixel-high screen.
		Rect window = new Rect(
			Screen.width / 2 - 175,
			Screen.height / 2 - 75,
			350, 
			350);
		
		GUILayout.BeginArea(window, GUI.skin.box);
		
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.Label(text, GUILayout.ExpandWidth(true));
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		
		GraveyardGUI.HorizontalRule();
		
		Job chosenJob = null;
		
		foreach(Job j in JobManager.instance.jobQueue) {
			// Jobs already tied to a grave are not offered.
			if(j.grave != null) {
				continue;
			}

			GUILayout.BeginHorizontal ();
			GUILayout.FlexibleSpace();
			
			int score = Value.ScoreGrave(grave, j);
			
			bool underTop = score <= JobManager.instance.jobTypeDef[j.type].upperPrice;
			bool inRange = score >= JobManager.instance.jobTypeDef[j.type].lowerPrice;
			// Red below the job type's lower price, yellow above its upper price, green inside;
			// for example, bounds of 100 to 200 and a score of 250 give yellow.
			GUI.color = !inRange ? Color.red : !underTop ? Color.yellow : Color.green;
			if (!inRange) Tutorials.ShowTip ("dontchislered");
			if (GUILayout.Button(j.name + " ($" + GraveyardGUI.Cash(score) + ")")) {
				chosenJob = j;
                if (inRange && underTop)
                {
                    Player.audioSource.PlayOneShot(greenChiselSound);
                }
                else
                {
                    Player.audioSource.PlayOneShot(redYellowChiselSound);
                }
				Tutorials.Action(Tutorials.instance.engraveTheOneNameIndex);
				CloseDialog();
			}
			
			// Reset so later controls are not drawn with this row's tint.
			GUI.color = Color.white;
			
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
		}
		
		// The choice is applied only after every row has been drawn.
		if(chosenJob != null) {
			grave.AssignJob(chosenJob);
			HelpScreen.Touch();
		}
		
		GUILayout.FlexibleSpace();
		
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace ();
		if (Tutorials.CanCancelEngrave ()) {
			if (GUILayout.Button("Cancel")) {
				CloseDialog();
			}
		}
		else {
			// While the tutorial forbids cancelling, a button-styled label stands in and is grayed
			// out.
			GUILayout.Label ("Cancel", "Button");
			Tutorials.GrayOutLastRect();
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.EndArea();
	}
}
