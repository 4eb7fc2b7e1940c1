/*
 * Shows a sleep-confirmation dialog when the spot is used and the end-the-day tutorial step allows
 * it. OpenDialog pauses time and pushes a MENU state, CloseDialog reverses both, and showDialog
 * keeps those two calls paired. OnGUI draws the prompt and closes itself if the day is already
 * ending by another route.
 */
using UnityEngine;

[AddComponentMenu ("Scripts/EndDaySpot")]
public class EndDaySpot : MonoBehaviour {

	public string text;
	public bool showDialog = false;
	
	void OnSpecial()
	{
		if(Tutorials.Action(Tutorials.instance.endTheDayIndex))
		{
			OpenDialog();
		}
	}
	
	public virtual void OpenDialog()
	{
		if(InterfaceStates.AllowedAction(InterfaceAction.TOOLS) && !showDialog)
		{
			TimeManager.Pause();
			showDialog = true;
			InterfaceStates.SetAndPush(InterfaceState.MENU);
		}
	}
	
	public virtual void CloseDialog()
	{
		if(showDialog)
		{
			TimeManager.UnPause();
			showDialog = false;
			InterfaceStates.Pop();
		}
	}
	
	void OnGUI()
	{
		if(!showDialog)
			return;
		
		if(TimeManager.instance.dayEnding) // incase the player sleps his normal way
		{
			CloseDialog();
			return;
		}

		GUI.skin = GraveyardGUI.skin;

		Rect myRect = new Rect(Screen.width/2-200, Screen.height/2-75, 400, 150);
		GUILayout.BeginArea(myRect, GUI.skin.box);
		
		GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.Label(text, GUILayout.ExpandWidth(true));
			GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();

		GraveyardGUI.HorizontalRule();
		
		GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			// When cancelling is forbidden, a button-styled label that is grayed out and cannot be
			// clicked stands in for Cancel, so the layout stays the same.
			if(Tutorials.CanCancelSleep())
			{
				if(GUILayout.Button("Cancel"))
					CloseDialog();
			}
			else
			{
				GUILayout.Label("Cancel", "Button");
				Tutorials.GrayOutLastRect();
			}
			
			if(GUILayout.Button("Go to Sleep"))
			{
				Tutorials.Action(Tutorials.instance.clickSleepIndex);
				// The dialog closes before DayEnd, releasing its pause and menu state first.
				CloseDialog();
				TimeManager.DayEnd();
			}
			
			GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();

		GUILayout.EndArea();
	}
	
}
