/*
 * Describes one kind of placeable item: its price, stock rules, wealth level and display text.
 * Stock counts live in the shared Stock.stock table, keyed by this type, which Owned, Available
 * and Buy read and change. CreateInstance clones the type's object into a live SquareItem that
 * points back at this original type.
 */
using UnityEngine;

[AddComponentMenu("Valuables/SquareItemType")]
public class SquareItemType : AbstractSquareItem, IValuable, IStockable, INamed, ITooltipped
{
	/// <summary>
	/// Aliases job-level constants from JobType under NPC wealth names.
	/// </summary>
	public const int PoorNPC = JobType.NORMAL, AverageNPC = JobType.AVERAGE, RichNPC = JobType.RICH, SuperRichNPC = JobType.SUPERRICH;
	public int startAmount = 0;
	public bool special = false;
	public bool passable = false;
	public int cost = 1;
	public int availability = 10;
	public bool saved = true;
	public StockCategory category = StockCategory.None;
	public bool magic = false;
	public float magicMultiplier = 0.0f;
	public int wealthLevel = -1;
	
	public Texture2D icon;
	public string shortName;
	public string fullName;
	public string description;
	public string likeDescription;
	public string dislikeDescription;
	
	public int Cost
	{
		get { return cost; }
	}
	
	public int Owned
	{
		get { return Stock.stock[this].owned; }
	}
	
	public int Available
	{
		get { return Stock.stock[this].available; }
	}
	
	public int StartAmount
	{
		get { return startAmount; }
	}
	
	public int Availability
	{
		get { return availability; }
	}
	
	public StockCategory Category
	{
		get { return category; }
	}
	
	public int Wealth
	{
		get { return wealthLevel; }
	}
	
	public void Buy()
	{
		StockCount thisCount = Stock.stock[this];
		// Moves one unit from available to owned in this type's stock entry.
		thisCount.available--;
		thisCount.owned++;
	}
	
	public string ShortName
	{
		get { return shortName; }
	}
	
	public string FullName
	{
		get { return fullName; }
	}
	
	public Texture2D Icon
	{
		get {  return icon; }
	}
	
	public string Description
	{
		get { return description; }
	}
	
	public string LikeDescription
	{
		get { return likeDescription; }
	}
	
	public string DislikeDescription
	{
		get { return dislikeDescription; }
	}
	
	public int Value
	{
		// Price is cost plus a markup of at least 1. Cost 10 with markupMultiplier 0.5 gives 10 +
		// 5 = 15, while cost 1 truncates 0.5 to 0 and so gives 1 + 1 = 2.
		get { return cost + Mathfx.Max(1, (int)(cost * Difficulty.Get().markupMultiplier)); }
	}
	
	public void Tooltip()
	{
		Rect iconRect = new Rect(0, 0, 50, 50);
		GUI.Label(iconRect, Icon, "ResizableWell");
		Rect titleRect = new Rect(50, 0, 280, 25);
		GUI.Label(titleRect, fullName);
		
		// Magic items show a note in place of the price and stock lines.
		if (magic)
		{
			Rect priceRect = new Rect(60, 25, 260, 50);
			GUI.Label(priceRect, "This item is magic. \nAll customers like it.");
			Rect descRect = new Rect(0, 60, 280, 75);
			GUI.Label(descRect, description);
		}
		else
		{
			Rect priceRect = new Rect(50, 25, 260, 25);
			GUI.Label(priceRect, "Cost: $" + GraveyardGUI.Cash(Cost));
			Rect descRect = new Rect(0, 60, 260, 75);
			GUI.Label(descRect, description);
			Rect stockRect = new Rect(0, 130, 260, 50);
			GUI.Label(stockRect, "Owned: " + Owned + "\nAvailable: " + Available);
		}
	}
	
	public Vector2 TooltipSize()
	{
		Vector2 size = new Vector2(300, 220);
		return size;
	}
	
	public int Order
	{
		get { return 1; }
	}
	
	public Color TipColor
	{
		get { return Color.white; }
	}
	
	public SquareItem CreateInstance(Vector3 position, Quaternion rotation)
	{
		// The clone gets a SquareItem whose type is this original, not the clone. Destroying the
		// cloned SquareItemType component leaves only the SquareItem on the new object.
		SquareItemType newSelf = (SquareItemType)Instantiate(this, position, rotation);
		SquareItem component = (SquareItem)newSelf.gameObject.AddComponent(typeof(SquareItem));
		component.type = this;
		component.collectible = collectible;
		Destroy(newSelf);
		return component;
	}
}
