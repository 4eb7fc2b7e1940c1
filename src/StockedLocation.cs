/*
 * Runs a stock box for one category of items: an animation opens as the player comes near and
 * closes as they leave. A special action either returns a held item of that category to stock or
 * opens a paused menu of owned items, and picking one from the menu hands a new instance to the
 * player. Start fills the item list, the trigger callbacks drive Update's animation, and OnSpecial
 * opens the menu that OnGUI draws and closes.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Scripts/StockedLocation")]
public class StockedLocation : MonoBehaviour {
	public StockCategory category;

	List<SquareItemType> items;
	
	bool showMenu = false;
	
	Vector2 scrollPosition = new Vector2();
	
	public AudioClip soundIfEmpty;
	
	public Animation anim;
	public AnimationClip clip;
	
	bool playerNear = false;
	
	static bool showedGraveBoxTutorial = false;
	static bool showedPickGraveTutorial = false;
	static bool showedStructuresBoxTutorial = false;
	static bool showedPickStructureTutorial = false;

	public static int graveBoxTutorialIndex;
	public static int pickGraveTutorialIndex;
	public static int structureBoxTutorialIndex;
	public static int pickStructureTutorialIndex;

	void Start () {
		// Entries that are not SquareItemType become null through the as cast.
		items = new List<SquareItemType>();
		
		List<IStockable> all = Stock.GetStockablesByType(category);
		foreach(IStockable i in all) {
			items.Add(i as SquareItemType);
		}
	}

	public List<SquareItemType> GetItems() {
		return items;
	}
	
	void Update () {
		AnimationState state = anim[clip.name];
		state.enabled = true;
		state.weight = 1f;
		// Positive speed plays the clip forward while the player is near; negative speed plays it
		// back once they leave.
		if(playerNear) {state.speed = 1f;}
		else {state.speed = -1f;}
		
		// Clamping keeps the forward or reversed clip from running past either end, so it rests
		// fully open or shut.
		if(state.normalizedTime < 0f) {state.normalizedTime = 0f;}
		if(state.normalizedTime > 1f) {state.normalizedTime = 1f;}
		
		state.wrapMode = WrapMode.ClampForever;
	}
	
	void OnTriggerEnter(Collider info) {
		if(info.gameObject == Player.gameObject) {
			playerNear = true;
		}
	}

	void OnTriggerExit(Collider info) {
		if(info.gameObject == Player.gameObject) {
			playerNear = false;
		}
	}
	
	void OnSpecial() {
		if (!Tutorials.AllowedToAccessStock(category)) {
			return;	
		}
		
		if(Player.holding != null) {
			// A held item of this category goes back into stock; one of another category leaves
			// the menu closed.
			if(Player.holding.type.Category == category) {
				Stock.stock[Player.holding.type].owned++;
				Destroy(Player.holding.gameObject);
				Player.holding = null;
				Player.representation.charAnim.SetMovementMode("normal");
			}
		}
		else {
			if(InterfaceStates.AllowedAction(InterfaceAction.MENUOPEN) && !showMenu) {
				showMenu = true;
				TimeManager.Pause();
				InterfaceStates.SetAndPush(InterfaceState.MENU);
			
				bool empty = true;
				// The box counts as empty when every item has an owned count of zero, or when the
				// list is empty.
				foreach(SquareItemType s in items) {
					if(Stock.stock[s].owned != 0) {
						empty = false;
						break;
					}
				}
				if(empty) {
					AudioSource.PlayClipAtPoint(soundIfEmpty, Player.transform.position);
				}
			}
		}
	}
	
	void OnGUI() {
		if(!showMenu) {
			return;
		}
		bool hasAnyStockItemsInGUI = false;
		
		GUI.skin = GraveyardGUI.skin;
		GUI.depth = -1;
		
		Rect window = new Rect(
			Screen.width / 2 - 365 / 2f,
			Screen.height / 2 - 362 / 2,
			365,
			362);
		
		GUILayout.BeginArea(window, GUI.skin.box);
		
		int buttons = 0;
		
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.Label(category + "s", "Header");
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		
		scrollPosition = GUILayout.BeginScrollView(scrollPosition);
		
		GUILayout.BeginHorizontal();
		foreach(SquareItemType s in items) {
			if(Stock.stock[s].owned == 0) {
				continue;
			}
			else {
				hasAnyStockItemsInGUI = true;
			}
			
			// Only one button is drawn per item: a text button with name and count when there is
			// no icon, otherwise an icon button.
			if(s.icon == null && GUILayout.Button(s.ShortName + "(" + Stock.stock[s].owned + ")", "ImageWell")
					|| (s.icon != null && GUILayout.Button(s.icon, "ImageWell")) ) {
				Player.tools.SwitchTool("Hand");
				Player.SetHolding(s.CreateInstance(Vector3.zero, Quaternion.identity));
				Stock.stock[s].owned--;
				showMenu = false;
				TimeManager.UnPause();
				InterfaceStates.Pop();
				if (s.Category == StockCategory.Headstone) Tutorials.Action(Tutorials.instance.tookGraveIndex);
				if (s.Category == StockCategory.Structure) Tutorials.Action(Tutorials.instance.tookStructureIndex);
				if (s.Category == StockCategory.Flower) Tutorials.Action(Tutorials.instance.tookFlowerIndex);
			}
			
			Rect r = GUILayoutUtility.GetLastRect();
			// Screen origin of the scroll content for tooltip hit tests; on a 1024 by 768 screen
			// it is (359, 246), shifted by the scroll position.
			IntVector2 topLeft = new IntVector2(Screen.width / 2 - 350 / 2 + 22, Screen.height / 2 - 400 / 2 + 62);
			if(GraveyardGUI.MouseOver(r, topLeft - scrollPosition)) {
				Tooltips.Set(s);
			}
			else {
				Tooltips.Unset(s);
			}
			
			buttons++;
			// Starts a new row after every four buttons.
			if(buttons == 4) {
				GUILayout.EndHorizontal();
				GUILayout.BeginHorizontal();
				buttons = 0;
			}
		}
		GUILayout.EndHorizontal();
		GUILayout.EndScrollView();
		
		// Add a tip in case there's nothing we can do with this box (atm)
		if (!hasAnyStockItemsInGUI) {
			GUILayout.Label("Your stock is empty. Visit Bingo the Delivery Man to get more supplies.");
		}
		
		if(Tutorials.CanCancelBuyOrTake()) {
			if(GUILayout.Button("Close")) {
				showMenu = false;
				TimeManager.UnPause();
				InterfaceStates.Pop();
			}
		}
		else {
			GUILayout.Label("Close", "Button");
			Tutorials.GrayOutLastRect();
		}
		
		GUILayout.EndArea();
	}
	
}
