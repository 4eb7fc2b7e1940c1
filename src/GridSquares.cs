/*
 * Builds and restores the grid's squares. FillSquares creates one square per cell, spaced by
 * squareSize, and FillRandom prepares a shuffled list of every cell. LoadFromXml reads saved
 * squares into the existing squares array, so that array must already be filled. It replaces any
 * square whose type differs and rebuilds the three depot location lists from the loaded squares.
 */
using UnityEngine;
using System;
using System.Xml;

public partial class Grid
{
	private static void FillSquares()
	{
		for(int x = 0; x < size.x; x++)
		{
			for(int y = 0; y < size.y; y++)
			{
				Square square = normalType.CreateInstance(
					new Vector3(x * squareSize.x, 0f, y * squareSize.y),
					Quaternion.identity);
				square.transform.parent = gridParent;
				square.Init(new IntVector2(x, y));
				squares[x, y] = square;
			}
		}
	}
	
	private static void FillRandom()
	{
		randomLocations = new IntVector2[size.x * size.y];
		for(int i = 0; i < randomLocations.Length; i++)
		{
			// Walks cells row by row; with size.x of 3, index 4 gives (1, 1).
			randomLocations[i] = new IntVector2(i % size.x, i / size.x);
		}
		Randomx.Shuffle(randomLocations);
		randomIndex = 0;
	}
	
	public static void LoadFromXml(XmlReader reader)
	{
		structureDepotList.Clear();
		flowerDepotList.Clear();
		headstoneDepotList.Clear();
		
		reader.ReadStartElement("squares");
		// Stops at the first node that is not a square element, which should be the closing
		// squares tag.
		while(reader.LocalName == "square" && reader.NodeType == XmlNodeType.Element)
		{
			SquareType type = GetSquareTypeFromName(reader.GetAttribute("type"));
			string tileType = reader.GetAttribute("tileType");
			reader.ReadStartElement("square");
			IntVector2 location = SaveLoad.LoadLocation(reader);
			
			// A bad entry is logged and skipped, but its element is still consumed below so
			// reading stays in step.
			if(type == null || !InBounds(location))
			{
				Debug.LogError("Unexpected XML State near square " + location);
			}
			else
			{
				if(squares[location.x, location.y].type != type) ReplaceSquare(location, type);
				Square square = squares[location.x, location.y];
				// Enum.Parse throws on a tile type name the enum lacks.
				square.tileType = tileType == null ? TileType.NONE : (TileType)Enum.Parse(typeof(TileType), tileType);
				square.LoadFromXml(reader);
				AddDepot(square);
			}
			
			while(reader.NodeType == XmlNodeType.Element) reader.Skip();
			reader.ReadEndElement();
		}
		reader.ReadEndElement();
	}
	
	// The stock boxes: special squares or items carrying a StockedLocation
	private static void AddDepot(Square square)
	{
		// A StockedLocation on the square's item wins; the square's own component is the fallback.
		StockedLocation box = square.item ? (StockedLocation)square.item.GetComponent(typeof(StockedLocation)) : null;
		if(!box) box = (StockedLocation)square.GetComponent(typeof(StockedLocation));
		if(!box) return;
		
		if(box.category == StockCategory.Headstone) headstoneDepotList.Add(square.location);
		if(box.category == StockCategory.Structure) structureDepotList.Add(square.location);
		if(box.category == StockCategory.Flower) flowerDepotList.Add(square.location);
	}
}
