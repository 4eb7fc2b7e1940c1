/*
 * An NPC that offers a job, a boss job or retirement in a modal dialog, or opens the buy menu for
 * deliveries. OnSpecial opens the dialog, pausing time and pushing the menu interface state.
 * CloseDialog undoes both only once, and also runs when the component is disabled. OnGUI draws the
 * dialog each frame and turns the button pressed into Choose, which acts on the offer and then
 * removes the NPC.
 */
using UnityEngine;

[AddComponentMenu("NPCs/JobNPC")]
public class JobNPC : MonoBehaviour {
	
	public enum Offer { Job, Boss, Endgame, Delivery }
	
	public static int tutorialIndex;
	
	public Offer offer;
	public Job job;
	public string endgameText = "Your graveyard is the finest in the land. Will you retire and end the game?";
	
	/// <summary>
	/// Guards the pairing of pause and unpause, and of push and pop.
	/// </summary>
	bool showDialog;
	
	void OnSpecial() {
		if (offer == Offer.Delivery) {
			BuyMenu.instance.Open();
			return;
		}
		// Ignored while the dialog is open or while the interface forbids opening a menu.
		if (showDialog || !InterfaceStates.AllowedAction(InterfaceAction.MENUOPEN)) return;
		
		BossJob boss = JobManager.CurrentBossJob();
		// && binds tighter than ||: a job offer with no job, or a boss offer whose boss is missing
		// or not Available, removes the NPC without a dialog.
		if (offer == Offer.Job && job == null || offer == Offer.Boss && (boss == null || boss.state != BossState.Available)) {
			CarController.RemoveNPC(this);
			return;
		}
		
		Tutorials.Action(tutorialIndex);
		showDialog = true;
		TimeManager.Pause();
		InterfaceStates.SetAndPush(InterfaceState.MENU);
	}
	
	void CloseDialog() {
		if (!showDialog) return;
		showDialog = false;
		TimeManager.UnPause();
		InterfaceStates.Pop();
	}
	
	void OnDisable() {
		// Keeps time from staying paused if the NPC is disabled or destroyed while its dialog is
		// open.
		CloseDialog();
	}
	
	void OnGUI() {
		if (!showDialog) return;
		
		GUI.skin = GraveyardGUI.skin;
		// A depth of -1 draws this above GUI at greater depths.
		GUI.depth = -1;
		
		// A 400 by 500 box centred on the screen; the halves use integer division.
		GUILayout.BeginArea(new Rect(Screen.width / 2 - 200, Screen.height / 2 - 250, 400, 500), GUI.skin.box);
		int choice;
		if (offer == Offer.Job) {
			choice = JobDialog();
		} else if (offer == Offer.Boss) {
			choice = BossDialog();
		} else {
			Title("Retirement");
			GUILayout.Label(endgameText);
			choice = Choice("End the Game", true, "Not Yet", true);
		}
		GUILayout.EndArea();
		
		// Close shuts the dialog but keeps the NPC; 1 means yes and -1 means no.
		if (choice == 2) {
			CloseDialog();
		} else if (choice != 0) {
			Choose(choice > 0);
		}
	}
	
	int JobDialog() {
		JobTypeDef def = job.GetTypeDef();
		Title(job.name);
		GUILayout.Label("Price: $" + GraveyardGUI.Cash(def.lowerPrice) + " - $" + GraveyardGUI.Cash(def.upperPrice));
		GUILayout.Label("Days Left: " + job.daysLeft);
		GraveyardGUI.HorizontalRule();
		GUILayout.Label("We would like:");
		GraveyardGUI.IconLikesList(job.likes, true, true, job);
		GUILayout.Label("We would not like:");
		GraveyardGUI.IconLikesList(job.dislikes, false, true, job);
		GraveyardGUI.EverythingElse(true);
		GraveyardGUI.HorizontalRule();
		// The tutorial can disable either button; with both disabled, Close is offered instead.
		return Choice("Accept", Tutorials.AllowedToAcceptJob(job), "Decline", Tutorials.AllowedToDeclineJob());
	}
	
	int BossDialog() {
		BossJob boss = JobManager.CurrentBossJob();
		Title(boss.name);
		if (boss.icon) GUILayout.Label(boss.icon);
		GUILayout.Label(boss.introductionText);
		GUILayout.Label("Lithodes needed: " + boss.requiredLithodes);
		GUILayout.Label("Days Left: " + boss.daysLeft);
		GraveyardGUI.HorizontalRule();
		return Choice("Accept", true, "Decline", true);
	}
	
	/// <summary>
	/// The dialog closes before acting, and the NPC is removed after any answer, including a
	/// decline.
	/// </summary>
	void Choose(bool yes) {
		CloseDialog();
		if (offer == Offer.Job) {
			if (yes) {
				job.Accept();
				Tutorials.Action(Tutorials.instance.acceptJobIndex);
			} else {
				// Any type other than NORMAL counts as a rich job for the tutorial.
				if (job.type != JobType.NORMAL) Tutorials.hasDeclinedRich = true;
				Tutorials.Action(Tutorials.instance.declineJobIndex);
			}
		} else if (offer == Offer.Boss) {
			if (yes) JobManager.CurrentBossJob().Accept();
		} else if (yes) {
			EndgameManager.instance.EndTheGame();
		}
		CarController.RemoveNPC(this);
	}
	
	public static void Title(string text) {
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.Label(text, "Header");
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
	}
	
	/* 1 yes, -1 no, 2 close (offered only when neither answer is allowed), 0 nothing. */
	static int Choice(string yes, bool yesAllowed, string no, bool noAllowed) {
		int choice = 0;
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if (Button(no, noAllowed)) choice = -1;
		if (Button(yes, yesAllowed)) choice = 1;
		if (!yesAllowed && !noAllowed && GUILayout.Button("Close")) choice = 2;
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		return choice;
	}
	
	/// <summary>
	/// A disabled button is drawn as a label in the Button style and then grayed, so it looks
	/// present but never fires.
	/// </summary>
	static bool Button(string text, bool allowed) {
		if (allowed) return GUILayout.Button(text);
		GUILayout.Label(text, "Button");
		Tutorials.GrayOutLastRect();
		return false;
	}
}
