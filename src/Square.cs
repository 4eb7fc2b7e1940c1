/*
 * One grid cell. It stores its type, tile, item and grave, the A* scores that ClearPathData
 * resets, and a connected stamp that is compared with Path.lastConnected. Clicks go to Grid, and
 * hovering in debug mode shows tooltips. SaveToXml writes the cell together with its item, while
 * LoadFromXml restores only the item.
 */
using System.Xml;
using UnityEngine;

[AddComponentMenu("Tests/Square")]
public class Square : AbstractSquare, ITooltipped, IValuable, INamed
{
	[HideInInspector]
	public SquareType type;
	public TileType tileType;
	
	public IntVector2 location;
	public SquareItem item;
	public Grave grave;
	public Square cameFrom;
	
	public long connected = -1;
	
	Color tipColor = Color.gray;
	public float gScore = float.MaxValue;
	public float hScore = float.MaxValue;
	
	public bool notYetVisited = true;
	
	/// <summary>
	/// Unvisited squares keep both scores at float.MaxValue, and their float sum overflows to
	/// positive infinity; with gScore 3 and hScore 4 the result is 7.
	/// </summary>
	public float FScore
	{
		get { return gScore + hScore; }
	}
	
	public bool ConnectedPath
	{
		get { return tileType != TileType.NONE && connected == Path.lastConnected; }
	}
	
	public bool HasGrave
	{
		get { return grave != null; }
	}
	
	public bool Special
	{
		// && binds tighter than ||, so this reads as (the item is special) or (the square type is
		// special).
		get { return item != null && item.type.special || type.special; }
	}
	
	public void AStarValue(float gScore, float hScore)
	{
		this.gScore = gScore;
		this.hScore = hScore;
	}
	
	public void ClearPathData()
	{
		cameFrom = null;
		notYetVisited = true;
		hScore = float.MaxValue;
		gScore = float.MaxValue;
	}
	
	public void CallSpecial()
	{
		if (!Tutorials.SpecialSquareAllowed()) return;
		
		if (item != null && item.type.special)
		{
			// A special item receives the OnSpecial message instead of the square;
			// DontRequireReceiver means a missing handler is not an error.
			item.SendMessage("OnSpecial", null, SendMessageOptions.DontRequireReceiver);	
		}
		else 
		{
			SendMessage("OnSpecial", null, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void Init(IntVector2 location)
	{
		this.location = location;
	}
	
	void OnMouseDown()
	{
		Grid.ClickSquare(location);
	}
	
	void OnDisable() 
	{
		if (GridEditor.squareDebug)
		{
			Deselect();
		}
	}
	
	void OnMouseEnter()
	{
		if (GridEditor.squareDebug)
		{
			Select();
		}
	}
	
	void OnMouseExit()
	{
		if (GridEditor.squareDebug)
		{
			Deselect();
		}
	}

	void Select()
	{
		tipColor = Color.white;
		Tooltips.Set(this);
		if (item)
		{
			Tooltips.Set(item);
		}
	}
	
	void Deselect()
	{
		tipColor = Color.gray;
		Tooltips.Unset(this);
		if (item)
		{
			Tooltips.Unset(item);
		}
	}
	
	public string ShortName
	{
		get { return type.ShortName; }
	}
	
	public string FullName
	{
		get { return type.FullName; }
	}
	
	public void Tooltip()
	{
		Rect rectA = new Rect(0, 0, 210, 100);
		GUI.Label(rectA, FullName + ": (" + location.x + ", " + location.y + ")");
		Rect rectB = new Rect(0, 100, 210, 100);
		GUI.Label(rectB, "Connected: " + (connected == Path.lastConnected));
	}
	
	public Vector2 TooltipSize()
	{
		Vector2 size = new Vector2(250, 200);
		return size;
	}
	
	public int Order
	{
		get { return 2; }
	}
	
	public Color TipColor
	{
		get { return tipColor; }
	}
	
	public Texture2D Icon
	{
		get { return type.Icon; }
	}
	
	public string Description
	{
		get { return type.Description; }
	}
	
	public string LikeDescription
	{
		get { return type.LikeDescription; }
	}
	
	public string DislikeDescription
	{
		get { return type.DislikeDescription; }
	}
	
	public int Value
	{
		get { return type.Value; }
	}
	
	public int Multiplier
	{
		get { return type.Multiplier; }
	}
	
	public bool Passable
	{
		get { return !HasGrave && type.passable && (item == null || item.Passable); }
	}
	
	public void SaveToXml(XmlWriter writer)
	{
		writer.WriteStartElement("square");
		
		writer.WriteStartAttribute("type");
		writer.WriteValue(type.FullName);
		writer.WriteEndAttribute();
		
		// tileType is written only when it is set, so NONE tiles carry no attribute.
		if (tileType != TileType.NONE)
		{
			writer.WriteStartAttribute("tileType");
			writer.WriteValue(tileType.ToString());
			writer.WriteEndAttribute();
		}
		
		SaveLoad.SaveLocation(location, writer);
		
		// The item is nested inside the square element, and only when its type is marked saved.
		if (item != null && item.type.saved)
		{
			item.SaveToXml(writer);
		}
		
		writer.WriteEndElement();
	}
	
	public void LoadFromXml(XmlReader reader)
	{
		// If the reader is at anything other than a squareitem element, the item at this location
		// is cleared. Otherwise the named type is placed and reads its own rotation. An unknown
		// type name places nothing.
		if (reader.LocalName != "squareitem")
		{
			Grid.DestroyItem(location);
			return;
		}
		SquareItemType itemType = Grid.GetSquareItemTypeFromName(reader.GetAttribute("type"));
		if (itemType != null) Grid.PlaceItem(location, itemType).LoadFromXml(reader);
	}
}
