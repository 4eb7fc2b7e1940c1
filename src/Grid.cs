/*
 * Holds the game grid as shared static state: a 2D array of Square objects, plus the type tables,
 * depot lists and search settings that InitializeStatics sets in one call before the other members
 * use the array. Lookups convert between world positions and grid locations, and the editor calls
 * replace squares and items in place. GetPath runs an A* search over the eight neighbours of each
 * square, keeps its working scores on the squares themselves and clears them before returning.
 * SaveToXml writes every square in x-then-y order.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;

public partial class Grid : MonoBehaviour {
	public static IntVector2 size;
	/// <summary>
	/// World size of one square; x scales grid x and y scales world z, as both WorldToGridPosition
	/// and ReplaceSquare use it.
	/// </summary>
	public static Vector2 squareSize;
	
	public static SquareType[] squareTypes;
	public static SquareItemType[] squareItemTypes;
	
	public static SquareType noItemType;
	public static SquareType normalType;
	public static SquareType blockingType;
	
	public static bool inEditMode;
	
	private static Transform gridParent;
	/// <summary>
	/// Indexed [x, y]; InBounds and SaveToXml check against its own dimensions, not against size.
	/// </summary>
	private static Square[,] squares;
	
	/// <summary>
	/// randomIndex walks this array in order and wraps back to zero at its end.
	/// </summary>
	private static IntVector2[] randomLocations;
	private static int randomIndex;
	
	private static int pathCutoff;
	private static float diagonalCost;
	/// <summary>
	/// Each offset's index is its bit position in the mask NeighborNodes returns, so this order and
	/// the bit loop in GetPath must stay in step.
	/// </summary>
	private static IntVector2[] neighborOffsets =
	{
		new IntVector2(-1, -1),
		new IntVector2(0, -1),
		new IntVector2(1, -1),
		new IntVector2(-1, 0),
		new IntVector2(1, 0),
		new IntVector2(-1, 1),
		new IntVector2(0, 1),
		new IntVector2(1, 1)
	};
	/// <summary>
	/// Only these four orthogonal neighbours count as places to stand beside a depot.
	/// </summary>
	private static IntVector2[] offsets =
	{
		new IntVector2(-1, 0),
		new IntVector2(0, -1),
		new IntVector2(1, 0),
		new IntVector2(0, 1)
	};
	
	public static List<IntVector2> structureDepotList;
	public static List<IntVector2> flowerDepotList;
	public static List<IntVector2> headstoneDepotList;
	
	public static void InitializeStatics(
		IntVector2 size,
		Vector2 squareSize,
		SquareType[] squareTypes,
		SquareItemType[] squareItemTypes,
		int pathCutoff,
		Transform gridParent,
		float diagonalCost,
		SquareType normalType,
		SquareType noItemType,
		SquareType blockingType)
	{
		Grid.diagonalCost = diagonalCost;
		Grid.size = size;
		Grid.squareSize = squareSize;
		Grid.squareTypes = squareTypes;
		Grid.blockingType = blockingType;
		Grid.normalType = normalType;
		Grid.noItemType = noItemType;
		Grid.squareItemTypes = squareItemTypes;
		Grid.pathCutoff = pathCutoff;
		Grid.gridParent = gridParent;
		
		// Initialize stock
		foreach (SquareItemType squareItemType in squareItemTypes)
		{
			// Only item types with a stock category are registered with Stock.
			if (squareItemType.category != StockCategory.None)
				Stock.InitializeStockable(squareItemType);
		}
		
		// Initialize squares
		structureDepotList 		= new List<IntVector2>();
		flowerDepotList 		= new List<IntVector2>();
		headstoneDepotList 		= new List<IntVector2>();
		// The array is allocated before the two fill calls, since on the first call it is still
		// null.
		AllocateSquares();
		FillSquares();
		FillRandom();
	}
	
	public static void ReportNulls()
	{
		for(int i = 0; i < squares.GetLength(0); i++)
		{
			for(int j = 0; j < squares.GetLength(1); j++)
			{
				if(squares[i, j] == null)
				{
					Debug.Log("Square ["+i+","+j+"] is null");
				}
			}
		}
	}
	
	/// <summary>
	/// Picks the depot list by name; any other string leaves an empty list, so nothing is found and
	/// the warning path runs. For each passable orthogonal neighbour of each depot it builds an
	/// NPCPath from start and keeps the shortest one that did not fail. It returns the depot's own
	/// location rather than the neighbour the path reached, and returns start itself when no path
	/// succeeds.
	/// </summary>
	public static IntVector2 FindClosestAccessible(string stype, IntVector2 start)
	{
		float bestAstarDist = Mathf.Infinity;
		IntVector2 bestLoc = new IntVector2();
		List<IntVector2> theList = new List<IntVector2>();
		if(stype == "headstones") theList = headstoneDepotList;
		if(stype == "structures") theList = structureDepotList;
		if(stype == "flowers") theList = flowerDepotList;
		
		foreach(IntVector2 depot in theList)
		{
			foreach(IntVector2 offset in offsets)
			{
				if(!Grid.GetSquare(depot + offset).Passable) continue;
				
				NPCPath testPath = new NPCPath(start, depot + offset, 0f);
				if(!testPath.Failed && testPath.Length < bestAstarDist)
				{
					bestAstarDist = testPath.Length;
					bestLoc = depot;
				}
			}
		}
		
		if(bestAstarDist < Mathf.Infinity) return bestLoc;
		Debug.LogWarning("Tried to find closest "+stype+" crate but no path succeeded. Start: " + start);
		return start;
	}
	
	public static Square GetSquare(IntVector2 location)
	{
		if(InBounds(location))
		{
			return squares[location.x, location.y];
		}
		
		return null;
	}
	
	public static Square[,] GetSquares()
	{
		return squares;
	}
	
	public static Square GetRandomSquare()
	{
		// The wrap check comes before the read, so once randomIndex reaches the length the next
		// call restarts at the first location.
		if(randomIndex == randomLocations.Length) randomIndex = 0;
		IntVector2 loc = randomLocations[randomIndex++];
		return squares[loc.x, loc.y];
	}
	
	public static bool InBounds(IntVector2 location)
	{
		return location.x >= 0 && location.y >= 0 && 
			   location.x < squares.GetLength(0) && location.y < squares.GetLength(1);
	}
	
	/// <summary>
	/// Copies non-null cells with the first index outer and trims the array to the count kept; a 3
	/// by 3 array holding two nulls gives seven entries.
	/// </summary>
	public static Square[] FlattenSquareArray(Square[,] multi)
	{
		Square[] result = new Square[multi.GetLength(0) * multi.GetLength(1)];
		int index = 0;
		for(int i = 0; i < multi.GetLength(0); i++)
		{
			for(int j = 0; j < multi.GetLength(1); j++)
			{
				if(multi[i, j] != null) result[index++] = multi[i, j];
			}
		}
		
		Array.Resize(ref result, index);
		return result;
	}
	
	public static IntVector2 WorldToGridPosition(Vector3 worldPosition)
	{
		// Adding 0.5 before flooring rounds to the nearest square centre, because squares sit at
		// location times squareSize. With squareSize.x 2, world x 2.9 gives floor(1.95) = 1 and x
		// 3.1 gives floor(2.05) = 2. The result can lie outside the grid, and WorldToGridSquare
		// then gets null.
		IntVector2 location = new IntVector2(
			Mathf.FloorToInt(worldPosition.x / squareSize.x + 0.5f),
			Mathf.FloorToInt(worldPosition.z / squareSize.y + 0.5f));
		
		return location;
	}
	
	public static Square WorldToGridSquare(Vector3 worldPosition)
	{
		return GetSquare(WorldToGridPosition(worldPosition));
	}
	
	// Editor functions
	
	public static void ClickSquare(IntVector2 location)
	{
		if(inEditMode) GridEditor.ClickSquare(location);
	}
	
	/// <summary>
	/// Keeps the old square's item, destroys the old square's GameObject and builds the new type at
	/// the same world position. It then moves the item onto the new square and re-runs the item's
	/// Init with it. The location is indexed directly, with no InBounds check.
	/// </summary>
	public static void ReplaceSquare(IntVector2 location, SquareType newSquare)
	{
		Square oldSquare = squares[location.x, location.y];
		SquareItem item = oldSquare.item;
		
		Destroy(oldSquare.gameObject);
		
		Square newSquareObj = newSquare.CreateInstance(
			new Vector3(location.x * squareSize.x, 0f, location.y * squareSize.y),
			Quaternion.identity);
		
		squares[location.x, location.y] = newSquareObj;
		newSquareObj.Init(location);
		
		if(item)
		{
			newSquareObj.item = item;
			newSquareObj.item.Init(newSquareObj);
		}
	}
	
	public static void ClickItem(IntVector2 location)
	{
		if(inEditMode) GridEditor.ClickItem(location);
	}
	
	public static SquareItem PlaceItem(IntVector2 location, SquareItemType newItem)
	{
		// Any existing item is destroyed first, so this call leaves the square with exactly one
		// item.
		DestroyItem(location);
		
		Square theSquare = squares[location.x, location.y];
		theSquare.item = newItem.CreateInstance(
			Vector3.zero,
			Quaternion.identity);
		
		theSquare.item.Init(theSquare);
		
		return theSquare.item;
	}
	
	public static void DestroyItem(IntVector2 location)
	{
		Square theSquare = squares[location.x, location.y];
		if(theSquare.item) Destroy(theSquare.item.gameObject);
	}
			
	private static void AllocateSquares()
	{
		squares = new Square[size.x, size.y];
	}
	
	public static LinkedList<Square> GetPath(Square start, Square goal)
	{
		return GetPath(start, goal, 0f);
	}
	
	public static LinkedList<Square> GetPath(Square start, Square goal, float pathModifier)
	{
		bool succeeded = false;
		return GetPath(start, goal, pathModifier, out succeeded);
	}
	
	/// <summary>
	/// Open-set priorities are the negated F score, so a lower F gives a higher priority value.
	/// When the open set empties or the cutoff is hit, succeeded stays false and the returned path
	/// is empty.
	/// </summary>
	public static LinkedList<Square> GetPath(Square start, Square goal, float pathModifier, out bool succeeded)
	{
		Dictionary<Square, Square> closedSet 	= new Dictionary<Square, Square>();
		PriorityQueue<Square, float> openSet 	= new PriorityQueue<Square, float>();
		LinkedList<Square> path					= new LinkedList<Square>();
		
		start.AStarValue(0f, DirectDistance(start, goal));
		openSet.Enqueue(start, -start.FScore);
		
		succeeded = false;
		
		int searchCount = 0;
		while(openSet.Count > 0)
		{
			Square current = openSet.Dequeue();
			closedSet.Add(current, current);
			
			if(current == goal)
			{
				succeeded = true;
				path = ReconstructPath(current.cameFrom, goal);
				break;
			}
			
			// The post-increment compares the count from before this expansion. With pathCutoff 2,
			// two squares are expanded and the third non-goal dequeue ends the search as failed;
			// with 0 the first non-goal square fails it.
			if(searchCount++ == pathCutoff)
			{
				succeeded = false;
				break;
			}
			
			int validNeighbors = NeighborNodes(current);
			for(int i = 0; i < 8; i++)
			{
				if((validNeighbors & (1 << i)) == 0) continue;
				
				Square neighbor = GetSquare(current.location + neighborOffsets[i]);
				if(closedSet.ContainsKey(neighbor)) continue;
				
				float tempScore = current.gScore + AdjacentDistance(neighbor, current);
				
				// Stepping onto any square whose tile type is not normal costs pathModifier less,
				// so a positive value draws paths onto such squares and a negative value pushes
				// them away. The two shorter overloads pass 0, which leaves costs unchanged.
				if(neighbor.tileType != SquareType.TileType.normal) tempScore -= pathModifier;
				
				// Check to see if we should update path
				if(neighbor.notYetVisited)
				{
					// On first discovery every field is set and the square is queued; a later
					// cheaper route only rewrites gScore and cameFrom and re-queues it, keeping
					// hScore.
					neighbor.gScore = tempScore;
					neighbor.hScore = DirectDistance(neighbor, goal);
					neighbor.cameFrom = current;
					neighbor.notYetVisited = false;
					
					openSet.Enqueue(neighbor, -neighbor.FScore);
				}
				else if(tempScore < neighbor.gScore)
				{
					// recalculate
					neighbor.gScore = tempScore;
					neighbor.cameFrom = current;
					
					// reorder
					openSet.Remove(neighbor);
					openSet.Enqueue(neighbor, -neighbor.FScore);
				}
			}
		}
		
		// Clean our where we've been
		foreach(Square square in openSet)
		{
			// The g, h and cameFrom values live on each Square and outlast this call, so every
			// square left open or closed goes to ClearPathData before the path is returned.
			square.ClearPathData();
		}
		
		// Clean our where we've been
		foreach(Square square in closedSet.Keys)
		{
			square.ClearPathData();
		}
		
		return path;
	}
	
	/// <summary>
	/// Recurses back along cameFrom links and appends on the way out, so the list runs from first
	/// step to goal. For start S, then A, then goal G with S.cameFrom null: (A, G) calls (S, A),
	/// which calls (null, S) and gets an empty list; A and then G are appended, giving [A, G], so
	/// the start square is left out.
	/// </summary>
	private static LinkedList<Square> ReconstructPath(Square cameFrom, Square current)
	{
		if(cameFrom != null)
		{
			LinkedList<Square> path = ReconstructPath(cameFrom.cameFrom, cameFrom);
			path.AddLast(current);
			return path;
		}
		return new LinkedList<Square>();
	}
	
	private static float AdjacentDistance(Square a, Square b)
	{
		// Same row or same column costs 1 and anything else costs diagonalCost; callers pass only
		// neighbours, so this is always one step.
		return a.location.x == b.location.x || a.location.y == b.location.y ? 1f : diagonalCost;
	}
	
	private static float DirectDistance(Square a, Square b)
	{
		return IntVector2.Distance(a.location, b.location);
	}
	
	// Create a bitstring of where we can go
	private static int NeighborNodes(Square square)
	{
		// For a square at (0, 0) whose in-grid neighbours are all passable, only indices 4, 6 and
		// 7 are set, giving 16 + 64 + 128 = 208. Diagonal bits do not depend on the orthogonal
		// squares beside them.
		int neighbors = 0;
		for(int i = 0; i < 8; i++)
		{
			Square neighbor = GetSquare(square.location + neighborOffsets[i]);
			if(neighbor == null || !neighbor.Passable) continue;
			
			neighbors += (1 << i);
		}
		
		return neighbors;
	}
	
	/// <summary>
	/// Linear search that returns the first type whose FullName matches, or null.
	/// </summary>
	public static SquareType GetSquareTypeFromName(string name)
	{
		foreach(SquareType tryType in squareTypes)
		{
			if(tryType.FullName == name) return tryType;
		}
		return null;
	}
	
	public static SquareItemType GetSquareItemTypeFromName(string name)
	{
		foreach(SquareItemType tryType in squareItemTypes)
		{
			if(tryType.FullName == name) return tryType;
		}
		
		return null;
	}
	
	/// <summary>
	/// Writes one squares element with lenx and leny attributes, then each square's own XML with x
	/// as the outer loop and y as the inner one.
	/// </summary>
	public static void SaveToXml(XmlWriter writer)
	{
		writer.WriteStartElement("squares");
		
		int lenx = squares.GetLength(0);
		int leny = squares.GetLength(1);
		writer.WriteStartAttribute("lenx");
		writer.WriteValue(lenx);
		writer.WriteEndAttribute();
		
		writer.WriteStartAttribute("leny");
		writer.WriteValue(leny);
		writer.WriteEndAttribute();
		
		for(int x = 0; x < lenx; x++)
		{
			for(int y = 0; y < leny; y++)
			{
				Square thisSquare = squares[x, y];
				thisSquare.SaveToXml(writer);
			}
		}
		
		writer.WriteEndElement();
	}
}
