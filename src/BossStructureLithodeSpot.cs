//Logic for the thing you click to unlock a boss.
using UnityEngine;

[AddComponentMenu ("Scripts/BossStructureLithodeSpot")]
public class BossStructureLithodeSpot : MonoBehaviour {

	/// <summary>
	/// Selects which boss job JobManager.GetBossJob returns, and every panel reads that job's
	/// state, name, eulogy and required lithode count.
	/// </summary>
	public int bossIndex;
	
	/// <summary>
	/// Only OnSpecial sets this and only the Close and Use Lithodes buttons clear it. While it is
	/// true, OnGUI draws the panel, time stays paused and a MENU interface state is pushed.
	/// </summary>
	private bool showMenu =false;

	public AudioClip soundForLithodePlacement;
	
	void OnSpecial()
	{
		if(!Tutorials.CanUseLithodeSpot())
			return;
			
		// The !showMenu test stops a repeat click from pausing and pushing MENU a second time, so
		// each open is paired with exactly one UnPause and Pop from a button.
		if((InterfaceStates.AllowedAction(InterfaceAction.MENUOPEN)) && !showMenu)
		{
			showMenu = true;
			TimeManager.Pause();
			InterfaceStates.SetAndPush(InterfaceState.MENU);
		}
	}
	
	void OnGUI()
	{
		// OnGUI runs for every GUI event, so returning early here is what hides the panel.
		if(!showMenu)
			return;
		GUI.skin = GraveyardGUI.skin;
		// A lower GUI depth draws on top of other OnGUI callers with higher depth, so the panel
		// covers them.
		GUI.depth = -1;
		// This is a 350 by 350 box centred on screen. For example, at 1920x1080 it starts at x
		// 785, y 365.
		Rect myRect = new Rect(Screen.width/2-175, Screen.height/2-175, 350, 350);
		
		GUILayout.BeginArea(myRect, "", "JobBox_Special");
		GUI.contentColor = Color.black;
		// There are three panels. Failed shows the boss name with a not-buried message. Any state
		// other than Complete or Buried shows the receptacle. Complete or Buried falls to the
		// final else and shows the eulogy.
		if(JobManager.GetBossJob(bossIndex).state == BossState.Failed)
		{
			GUILayout.BeginHorizontal();
				GUILayout.FlexibleSpace();
				GUILayout.Label(JobManager.GetBossJob(bossIndex).name, "Header");
				GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
		
			GUILayout.BeginHorizontal();
				GUILayout.FlexibleSpace();
				GUILayout.Label("was not buried here.", GUILayout.ExpandWidth(true));
				GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			
			GUILayout.FlexibleSpace();
	
			GUILayout.BeginHorizontal();
				GUILayout.FlexibleSpace();
				if(GUILayout.Button("Close"))
				{
					showMenu = false;
					TimeManager.UnPause();
					InterfaceStates.Pop();
				}
				GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
		}
		else if(JobManager.GetBossJob(bossIndex).state != BossState.Complete && JobManager.GetBossJob(bossIndex).state != BossState.Buried)
		{
			GUILayout.BeginHorizontal();
				GUILayout.FlexibleSpace();
				GUILayout.Label("Lithode Recepticle", "Header");
				GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			
			GUILayout.BeginHorizontal();
				GUILayout.FlexibleSpace();
				GUILayout.Label("This looks like it has holders for lithode crystals. Place " + JobManager.GetBossJob(bossIndex).requiredLithodes + " lithode crystals in it to open the monument.");
				GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
		
			GUILayout.BeginHorizontal();
				GUILayout.FlexibleSpace();
				// An Unlocked job shows the filled crystal style, and any other state shows the
				// empty slot style.
				if(JobManager.GetBossJob(bossIndex).state == BossState.Unlocked)
					GUILayout.Label("", "lithode");
				else
					GUILayout.Label("", "lithodeSlot");
				GUILayout.Label("x " + JobManager.GetBossJob(bossIndex).requiredLithodes, "Header");
				GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			
			GUILayout.FlexibleSpace();
	
			GUILayout.BeginHorizontal();
				GUILayout.FlexibleSpace();
				if(GUILayout.Button("Close"))
				{
					showMenu = false;
					TimeManager.UnPause();
					InterfaceStates.Pop();
				}
				
				// Because of the short-circuit, the Use Lithodes button is only laid out when
				// CanUnlock is true. On a click, the job is unlocked and the sound played before
				// unpausing and popping the menu state.
				if(JobManager.GetBossJob(bossIndex).CanUnlock() && GUILayout.Button("Use Lithodes"))
				{
					showMenu = false;
					JobManager.GetBossJob(bossIndex).Unlock();
					Player.audioSource.PlayOneShot(soundForLithodePlacement);
					TimeManager.UnPause();
					InterfaceStates.Pop();
				}
				GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
		
		}
		else
		{
			// This branch runs only for Complete or Buried bosses and shows the boss name above
			// its eulogy.
			GUILayout.BeginHorizontal();
				GUILayout.FlexibleSpace();
				GUILayout.Label(JobManager.GetBossJob(bossIndex).name, "Header");
				GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
		
			GUILayout.BeginHorizontal();
				GUILayout.Label(JobManager.GetBossJob(bossIndex).eulogy, GUILayout.ExpandWidth(true));
			GUILayout.EndHorizontal();
			
			GUILayout.FlexibleSpace();
	
			GUILayout.BeginHorizontal();
				GUILayout.FlexibleSpace();
				if(GUILayout.Button("Close"))
				{
					showMenu = false;
					TimeManager.UnPause();
					InterfaceStates.Pop();
				}
				GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
		}
		
		GUILayout.EndArea();
	}
}
