/*
 * Describes a kind of ground square. Read-only properties expose its names, icon, texts, value and
 * multiplier, and flags mark it as special, passable and able to hold items. CreateInstance turns
 * a clone of it into a live Square.
 */
using UnityEngine;

[AddComponentMenu("Valuables/SquareType")]
public class SquareType : AbstractSquare, IValuable, INamed
{
	public static class TileType
	{
		/// <summary>
		/// An alias for the default tile, Grass, so that Path and CreateInstance can reset squares
		/// to SquareType.TileType.normal.
		/// </summary>
		public const global::TileType normal = global::TileType.Grass;
	}
	
	public bool special = false;
	public bool passable = true;
	public bool canContainItems = true;
	public int value = 0;
	public int multiplier = 1;
	
	public Texture2D icon;
	public string shortName;
	public string fullName;
	public string description;
	public string likeDescription;
	public string dislikeDescription;
	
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
		get { return icon; }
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
		get { return value; }
	}
	
	public int Multiplier
	{
		get { return multiplier; }
	}
	
	public Square CreateInstance(Vector3 position, Quaternion rotation)
	{
		// After a Square is added, the clone's own SquareType is destroyed. The copied object
		// keeps only a Square whose type points back to this original.
		SquareType newSelf = (SquareType)Instantiate(this, position, rotation);
		Square component = (Square)newSelf.gameObject.AddComponent(typeof(Square));
		component.type = this;
		component.tileType = TileType.normal;
		Destroy(newSelf);
		return component;
	}
}
