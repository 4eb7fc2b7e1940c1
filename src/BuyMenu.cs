/*
 * Runs the store. BuyMenu is a singleton component whose OnGUI draws one tab per stock category,
 * lets the player queue units in a cart, and on Buy calls each item's Buy once per unit and
 * deducts the total. Stock holds static shared state: owned and available counts per stockable,
 * plus a weighted picking list that UpdateAvailability uses to reroll the day's offer. BuyMenu
 * reads these counts when filtering items. InitializeStockable must run for each stockable before
 * BuyMenu.Start, because Start builds the category lists only once. InitializeStatics must run
 * before UpdateAvailability.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

[System.Serializable]
public class CategoryInfo {
	public StockCategory category;
	public Texture image;
}

[AddComponentMenu("Scripts/BuyMenu")]
public class BuyMenu : MonoBehaviour {	
	/// <summary>
	/// Awake keeps the first instance and leaves it unchanged for any later one.
	/// </summary>
	public static BuyMenu instance;
	
	/// <summary>
	/// Maps each stockable to the number of units queued. A key is added with count 1 and removed
	/// when its last unit is taken out, so every present key has a count of at least 1.
	/// </summary>
	public Dictionary<IStockable, int> cart = new Dictionary<IStockable, int>();
	
	public SubMenu[] submenus;
	
	public int selectedCat;
	/// <summary>
	/// Open sets this flag and the next Update turns it into showMenu, so drawing starts on the
	/// frame after Open is called.
	/// </summary>
	public bool openMenu;
	public bool showMenu;
	
	public CategoryInfo[] categoryInfo;
	
	Vector2 scrollPosition, scrollPosition2;
	
	// TUTORIALS: NOW MOVED TO Tutorials.cs. PLEASE USE THOSE.
	public static int benchTutorialIndex; 
	private bool showedBenchTutorial;
	
	// AWAKE
	void Awake(){
		if(!instance) instance = this;
	}
	
	/// <summary>
	/// Builds three submenus from StockCategory values 1 to 3, so value 0 gets no tab. Submenu i-1
	/// holds category i, is named by the enum name plus "s", takes the image of the last matching
	/// CategoryInfo, and lists its items cheapest first.
	/// </summary>
	void Start(){
		// Load all the Stockables from the Stock class.
		submenus = new SubMenu[3];
		for(int i = 1; i < 4; i++){
			StockCategory cat = (StockCategory)i;
			
			submenus[i-1] = new SubMenu();
			
			submenus[i-1].name = cat.ToString() + "s";
			submenus[i-1].items = Stock.GetStockablesByType(cat);
			
			foreach(CategoryInfo info in categoryInfo){
				if(info.category == cat) submenus[i-1].image = info.image;
			}
			
			submenus[i-1].items.Sort(
				delegate(IStockable a, IStockable b){
					return a.Cost - b.Cost;
				}
			);
		}
	}
	
	public void Update(){
		if(openMenu){
			showMenu = true;
			openMenu = false;
		}
	}
	
	
	
	
	public void Open(){
		// Opening is refused while the interface state forbids it or the menu is already shown.
		// The pushed MENU state and the pause are undone by Close.
		if(InterfaceStates.AllowedAction(InterfaceAction.MENUOPEN) && !showMenu){
			openMenu = true;
			InterfaceStates.SetAndPush(InterfaceState.MENU);
			
			TimeManager.Pause();
			Tutorials.storeMenuOpen = true;
		}
	}
	
	public void Close(){
		// The showMenu guard stops a second Close from popping the interface stack or unpausing
		// again.
		if(showMenu){
			showMenu = false;
			InterfaceStates.Pop();
			
			TimeManager.UnPause();
			Tutorials.storeMenuOpen = false;
		}
	}
	
	private void OnGUI(){
		if(!showMenu) return;
		
		GUI.skin = GraveyardGUI.skin;
		GUI.depth = -1;
		
		GUIContent[] submenuTabs = new GUIContent[submenus.Length];
		submenuTabs.Initialize();
		
		for(int i = 0; i < submenus.Length; i++){
			submenuTabs[i] = new GUIContent();
			submenuTabs[i].image = submenus[i].image;
		}
		
		GUI.depth = -50;
		
		// The 640 by 400 panel is centred on a width 250 pixels narrower than the screen and
		// raised 75 pixels above the vertical centre.
		Rect menuRect = new Rect((Screen.width - 250)/2 - 320, Screen.height/2 - 200 - 75, 640, 400);
		GUILayout.BeginArea(menuRect, GUI.skin.box);
		
		GUILayout.BeginHorizontal();
		GUILayout.BeginVertical(GUILayout.Width(330));
		
		selectedCat = GUILayout.Toolbar(selectedCat, submenuTabs, "ChunkySelector");
		
		scrollPosition = GUILayout.BeginScrollView(scrollPosition);
		GUILayout.Space(10);
		
		GUILayout.BeginHorizontal();
				
		int count = 0;
		foreach(IStockable stockable in submenus[selectedCat].items){
			// Hides items outside the player's level L. A non-negative Wealth is shown up to L+1
			// and a negative one down to -2-L; at L = 2, Wealth 3 and -4 are shown but 4 and -5
			// are not.
			if(stockable.Wealth >= 0 && JobManager.GetLevel()+1 < stockable.Wealth || 
			    stockable.Wealth < 0 && -2-JobManager.GetLevel() > stockable.Wealth ) continue;
			
			int amountInCart = 0;
			if(cart.ContainsKey(stockable)) amountInCart += cart[stockable];
			// Units already in the cart count against availability, so with 2 available and 2
			// queued the item is hidden and cannot be over-ordered. This lookup needs every listed
			// stockable to have a Stock entry.
			if(Stock.stock[stockable].available - amountInCart < 1) continue;
			
			if(stockable.Icon == null && GUILayout.Button(stockable.ShortName, "ImageWell") ||
				stockable.Icon != null && GUILayout.Button(stockable.Icon, "ImageWell")){
				if(cart.ContainsKey(stockable)){
					cart[stockable] = cart[stockable]+1;
				}
				else {
					cart[stockable] = 1;
				}
			}
			
			Rect v = GUILayoutUtility.GetLastRect();
			IntVector2 menuAnchor = new IntVector2((Screen.width-250)/2 - 300, Screen.height/2 - 200-15);
			
			// The button rect is relative to the scroll view, so it is tested against a fixed
			// screen anchor minus the scroll offset, letting tooltips follow items as the list
			// scrolls.
			if(GraveyardGUI.MouseOver(v, menuAnchor - (IntVector2)scrollPosition)){
				Tooltips.Set(stockable);
			}
			else {
				Tooltips.Unset(stockable);
			}
			
			// The post-increment closes a row after the 4th, 8th, and so on shown item, giving
			// four items per row.
			if(count++ % 4 == 3){
				GUILayout.EndHorizontal();
				GUILayout.BeginHorizontal();
			}
		}
		
		GUILayout.EndHorizontal();
		
		GUILayout.EndScrollView();
		
		GUILayout.EndVertical();
	
		
		// Begin Buy Summary
		
		GUILayout.BeginVertical(GUILayout.Width(240));
		
			// Icons1 panel
			GUILayout.Label("Cart");
			// The total is summed over the whole cart before this frame's removals are applied.
			int cartTotal = 0;
			scrollPosition2 = GUILayout.BeginScrollView(scrollPosition2);
			List<IStockable> offenders = null;
			// Clicked entries are only collected here, because changing the dictionary while
			// enumerating its keys would throw. They are removed after the loop.
			foreach(IStockable stockable in cart.Keys){
				cartTotal += stockable.Cost * cart[stockable];
				GUILayout.BeginHorizontal();
				// Button to remove things from cart
				if(stockable.Icon == null && GUILayout.Button(stockable.ShortName + " x" + cart[stockable], "ResizableWell", GUILayout.Width(50), GUILayout.Height(50)) ||
				   stockable.Icon != null && GUILayout.Button(stockable.Icon, "ResizableWell", GUILayout.Width(50), GUILayout.Height(50))){
					if(offenders == null)
						offenders = new List<IStockable>();
					offenders.Add(stockable);
				}
				// Quantity
				GUILayout.Space(20);
				GUILayout.Label("x" + cart[stockable].ToString());
				GUILayout.Space(20);
				GUILayout.Label("$" + GraveyardGUI.Cash(cart[stockable] * stockable.Cost));
				GUILayout.EndHorizontal();
			}
			GUILayout.EndScrollView();
			
			// Remove all offenders
			if(offenders != null){
				// Each click removes one unit, and removing the last unit deletes the key.
				foreach(IStockable offender in offenders){
					if(cart[offender] > 1)
						cart[offender] = cart[offender] - 1;
					else
						cart.Remove(offender);
				}
			}
			GraveyardGUI.HorizontalRule();
			GUILayout.BeginHorizontal();
			GUILayout.Label("Current Cash");
			GUILayout.FlexibleSpace();
			// Displays Cash Value
			GUILayout.Label("$" + GraveyardGUI.Cash(Player.money));
			GUILayout.EndHorizontal();
			// Subtotal calculation
			GUILayout.BeginHorizontal();
			GUILayout.Label("Total Cost");
			GUILayout.FlexibleSpace();
			GUILayout.Label("$" + GraveyardGUI.Cash(cartTotal));
			GUILayout.EndHorizontal();
			// Show Remaining Cash at bottom
			GUILayout.BeginHorizontal();
			GUILayout.Label("Cash Left");
			GUILayout.FlexibleSpace();
			if(Player.money - cartTotal < 0)
				GUI.contentColor = Color.red;
			GUILayout.Label("$" + GraveyardGUI.Cash(Player.money - cartTotal));
			GUI.contentColor = Color.white;
			GUILayout.EndHorizontal();
		
			GUILayout.BeginHorizontal();
				if(Tutorials.CanCancelBuyOrTake()){
					// Cancel Button
					if(GUILayout.Button("Cancel")){
						cart.Clear();
						Close();
					}
				}
				else {
					GUILayout.Label("Cancel", "Button");
					Tutorials.GrayOutLastRect();
				}
				
				// Buy appears only for a non-empty cart the player can afford. Each unit calls Buy
				// separately, and the money is deducted after the cart is cleared, using the total
				// computed above.
				if(cart.Count > 0 && Player.money - cartTotal >= 0 && GUILayout.Button("Buy")){
					foreach(IStockable stockable in cart.Keys){
						int amount = cart[stockable];
						for(int i  = 0; i < amount; i++) {
							stockable.Buy ();
							print (stockable.ShortName);
						}
					}
					cart.Clear();
					Close();
					Player.AddMoney(-cartTotal);
					
					Tutorials.displayStoreHelp = false;
				}
			GUILayout.EndHorizontal();
		
		GUILayout.EndVertical();
		
		GUILayout.EndHorizontal();
		
		GUILayout.EndArea();
	}
}

public class SubMenu
{
	public string name;
	public List<IStockable> items;
	public Texture image;
}

public class Stock{
	public static Dictionary<IStockable, StockCount> stock;
	
	public static int itemsPerDay;
	private static SquareItemType[] guaranteedFirstDayItems;
	
	/// <summary>
	/// Each stockable appears here Availability times. A stockable with Availability 3 has three
	/// entries to be drawn against one with Availability 1, and one with 0 is never drawn.
	/// </summary>
	public static List<IStockable> pickingList = new List<IStockable>();
	
	/// <summary>
	/// Writes one stockitem per known stockable, keyed by FullName, holding its owned and available
	/// counts.
	/// </summary>
	public static void SaveToXml(XmlWriter writer){
		writer.WriteStartElement("stock");
		
		foreach(IStockable thing in stock.Keys){
			writer.WriteStartElement("stockitem");
				writer.WriteStartAttribute("name");
					writer.WriteValue(thing.FullName);
				writer.WriteEndAttribute();
				writer.WriteStartAttribute("owned");
					writer.WriteValue(stock[thing].owned);
				writer.WriteEndAttribute();
				writer.WriteStartAttribute("available");
					writer.WriteValue(stock[thing].available);
				writer.WriteEndAttribute();
			writer.WriteEndElement();
		}
		
		writer.WriteEndElement();
	}
	
	/// <summary>
	/// Expects the reader on the "stock" start element and consumes up to and including its end
	/// tag. Each name is resolved through Grid and must already have a Stock entry; any other node
	/// is logged and passed over.
	/// </summary>
	public static void LoadFromXml(XmlReader reader){
		if(reader.LocalName == "stock"){
			while(reader.Read()){
				if(reader.LocalName == "stockitem"){
					string thingName = reader.GetAttribute("name");
					int numOwned = int.Parse(reader.GetAttribute("owned"));
					int numAvail = int.Parse(reader.GetAttribute("available"));
					
					SquareItemType stockType = Grid.GetSquareItemTypeFromName(thingName);
					
					stock[stockType].owned = numOwned;
					stock[stockType].available = numAvail;
				}
				else if(reader.LocalName == "stock" && reader.NodeType == XmlNodeType.EndElement){
					reader.ReadEndElement();
					break;
				}
				else Debug.LogError("Unexpected XML State near Stock.");
			}
		}
	}
	
	public static void InitializeStatics(int itemsPerDay, SquareItemType[] guaranteedFirstDayItems){
		Stock.itemsPerDay = itemsPerDay;
		Stock.guaranteedFirstDayItems = guaranteedFirstDayItems;
	}

	
	/// <summary>
	/// Creates the dictionary lazily, so a call before any stockable is initialised returns an
	/// empty list.
	/// </summary>
	public static List<IStockable> GetStockablesByType(StockCategory cat){
		if(stock == null) stock = new Dictionary<IStockable, StockCount>();
		
		List<IStockable> queried = new List<IStockable>();
		foreach(IStockable stockable in stock.Keys){
			if(stockable.Category == cat) queried.Add(stockable);
		}
		return queried;
	}
	
	/// <summary>
	/// Registering the same stockable twice is ignored, so its picking-list entries are not
	/// duplicated. Owned starts at StartAmount and available at 0 until the next
	/// UpdateAvailability.
	/// </summary>
	public static void InitializeStockable(IStockable s){
		if(stock == null) stock = new Dictionary<IStockable, StockCount>();
		
		if(!stock.ContainsKey(s)){
			for(int i = 0; i < s.Availability; i++) pickingList.Add(s);
			stock[s] = new StockCount();
			stock[s].owned = s.StartAmount;
		}
	}
	
	public static void ClearStock(){
		if(stock != null) stock.Clear();
		pickingList.Clear();
	}
	
	/// <summary>
	/// Every count is reset to 0, day 1 adds one unit per guaranteed item, then each of itemsPerDay
	/// draws adds one unit, so repeated draws stack. guaranteedFirstDayItems must be set by
	/// InitializeStatics before day 1.
	/// </summary>
	public static void UpdateAvailability(){
		foreach(IStockable key in stock.Keys){
			stock[key].available = 0;
		}
		
		if(TimeManager.instance.day == 1){
			foreach(SquareItemType s in guaranteedFirstDayItems) {
				stock[s].available++;
			}
		}
		
		for(int i = 0; i < itemsPerDay; i++){
			stock[Randomx.Element<IStockable>(pickingList)].available++;
		}
	}
}

public class StockCount
{
	public int owned;
	public int available;
}
