/*
 * A placed item on one square. Init links it to the square in both directions and moves it there,
 * and most display and value properties forward to its SquareItemType. SaveToXml writes the type
 * name and rotation as a squareitem element, and LoadFromXml reads them back before consuming the
 * start tag.
 */
using System.Xml;
using UnityEngine;

[AddComponentMenu("Tests/Square Item")]
public class SquareItem : AbstractSquareItem, ITooltipped, IValuable
{
	[HideInInspector]
	public SquareItemType type;
	public Square square;
	
	Color tipColor = Color.gray;
	
	public void SaveToXml(XmlWriter writer)
	{
		writer.WriteStartElement("squareitem");

		writer.WriteStartAttribute("type");
		writer.WriteValue(type.FullName);
		writer.WriteEndAttribute();
		
		writer.WriteStartAttribute("rw");
		// The rotation is stored as four quaternion components, and LoadFromXml reads them back in
		// x, y, z, w order.
		writer.WriteValue(transform.rotation.w);
		writer.WriteEndAttribute();
		
		writer.WriteStartAttribute("rx");
		writer.WriteValue(transform.rotation.x);
		writer.WriteEndAttribute();
		
		writer.WriteStartAttribute("ry");
		writer.WriteValue(transform.rotation.y);
		writer.WriteEndAttribute();
		
		writer.WriteStartAttribute("rz");
		writer.WriteValue(transform.rotation.z);
		writer.WriteEndAttribute();

		writer.WriteEndElement();
	}
	
	public void LoadFromXml(XmlReader reader)
	{
		// XmlConvert parses with invariant culture, which matches how XmlWriter wrote the floats.
		transform.rotation = new Quaternion(
			XmlConvert.ToSingle(reader.GetAttribute("rx")), XmlConvert.ToSingle(reader.GetAttribute("ry")),
			XmlConvert.ToSingle(reader.GetAttribute("rz")), XmlConvert.ToSingle(reader.GetAttribute("rw")));
		reader.ReadStartElement("squareitem");
	}
	
	public void Init(Square square)
	{
		this.square = square;
		this.square.item = this;
		transform.position = this.square.transform.position;
	}
	
	public Rect GridBounds
	{
		get { 
			// Always a 1 by 1 cell: a square at (4, 7) gives a rect from (4, 7) to (5, 8).
			Rect bounds = new Rect(square.location.x, square.location.y, 
				1, 1);
			return bounds;
		}
	}
	
	void OnMouseDown()
	{
		Grid.ClickItem(square.location);
	}
	
	void OnDisable()
	{
		// Removing both tooltips on disable means no tooltip stays pointing at this disabled item.
		Deselect();
	}
	
	public void OnMouseEnter()
	{
	}
	
	public void OnMouseExit()
	{
	}
	
	private void Select()
	{
		tipColor = Color.white;
		Tooltips.Set(this);
		if (square)
		{
			Tooltips.Set(square);
		}
	}
	
	private void Deselect()
	{
		tipColor = Color.gray;
		Tooltips.Unset(this);
		if (square)
		{
			Tooltips.Unset(square);
		}
	}
	
	public bool Passable
	{
		get { return type.passable; }
	}
	
	public void Tooltip()
	{
		type.Tooltip();
	}
	
	public Vector2 TooltipSize()
	{
		return type.TooltipSize();
	}
	
	public int Order
	{
		// Order 1, against 2 for a Square.
		get { return 1; }
	}
	
	public Color TipColor
	{
		get { return tipColor; }
	}
	
	public Texture2D Icon
	{
		get {  return type.icon; }
	}
	
	public string Description
	{
		get { return type.description; }
	}
	
	public string LikeDescription
	{
		get { return type.likeDescription; }
	}
	
	public string DislikeDescription
	{
		get { return type.dislikeDescription; }
	}
	
	public int Value
	{
		get { return type.Value; }
	}
}
