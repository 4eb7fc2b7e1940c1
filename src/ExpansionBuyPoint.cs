// tag this to an object to have the player buy the next level for the price
using UnityEngine;

[AddComponentMenu ("Scripts/ExpansionBuyPoint")]
public class ExpansionBuyPoint : MonoBehaviour {

	public bool showDialog = false;
	public int cost;
	public int level;
	
	public string textCanAfford;
	public string textCantAfford;
	
	public SquareType typeWithoutSpecial;
	
	public ParticleEmitter emitter;
	public GameObject glow;

	
	/// <summary>
	/// Every frame, the emitter and glow follow ReadyToBuyLevel alone, so they light up even when
	/// the player cannot afford the cost.
	/// </summary>
	protected void Update()
	{
		bool check = JobManager.ReadyToBuyLevel(level);
		emitter.emit = check;
		glow.active = check;
	}
	
	public virtual void OpenDialog()
	{
		if(InterfaceStates.AllowedAction(InterfaceAction.MENUOPEN) && !showDialog)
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
	
	/// <summary>
	/// Takes the cost by adding its negative, raises the job level, refreshes level-bound objects
	/// with effects, and then replaces this object's grid square with typeWithoutSpecial. It needs
	/// a Square component on the same object.
	/// </summary>
	void Buy()
	{
		Player.AddMoney(-cost);
		JobManager.IncreaseLevel();
		LevelUpdater.UpdateAllWithEffects(level);
		
		Square sq = (Square)GetComponent(typeof(Square));	
		Grid.ReplaceSquare(sq.location, typeWithoutSpecial);
	}
	
	public void OnGUI()
	{
		if(!showDialog)
			return;
		
		
		
		// Both conditions must hold. Money equal to the cost is enough: with money 100 and cost
		// 100, check is true.
		bool check = ( JobManager.ReadyToBuyLevel(level) && !(Player.money < cost) );
		
		
		GUI.skin = GraveyardGUI.skin;

		Rect myRect = new Rect(Screen.width/2-150, Screen.height/2-100, 300, 200);
		GUILayout.BeginArea(myRect, GUI.skin.box);
		
		GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			if(check)
				GUILayout.Label(textCanAfford, GUILayout.ExpandWidth(true));
			else
				GUILayout.Label(textCantAfford, GUILayout.ExpandWidth(true));
			GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		
		GraveyardGUI.HorizontalRule();

		GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			if(check)	
			{
				if(GUILayout.Button("Close"))
				{
					CloseDialog();
				}
				if(GUILayout.Button("Buy"))
				{
					// The dialog is closed, unpausing time and popping the menu state, before Buy
					// swaps out this square.
					CloseDialog();
					Buy();
				}
			}
			else
			{
				if(GUILayout.Button("Close"))
				{
					CloseDialog();
				}
			}
			GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();

		GUILayout.EndArea();
	}
	
	void OnSpecial()
	{
		if(Tutorials.CanBuyExpansion())
		{
			OpenDialog();
		}
	}
	
}
