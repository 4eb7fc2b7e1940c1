/*
 * Holds a grid route from Grid.GetPath as a queue of squares that a walker consumes. Current gives
 * the next point to head for, Advance drops it, and Finished reports an empty queue. The last
 * square is replaced by the exact destination, and an optional offset shifts every other point.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Scripts/NPCPath")]
public class NPCPath {
	
	private LinkedList<Square> squares;
	private Vector3 squareOffset;
	private Vector3 targetDestination;
	private bool pathSucceeded;
	
	NPCPath()
	{
		squares = new LinkedList<Square>();
		squareOffset = Vector3.zero;
		targetDestination = Vector3.zero;
		pathSucceeded = true;
	}
	
	public NPCPath(IntVector2 start, IntVector2 targetDestination, float pathModifier)
	{
		Square startSquare = Grid.GetSquare(start);
		Square endSquare = Grid.GetSquare(targetDestination);
		squares = Grid.GetPath(startSquare, endSquare, pathModifier, out pathSucceeded);
		squareOffset = Vector3.zero;
		this.targetDestination = (Vector3)targetDestination;
	}
	
	public NPCPath(Vector3 start, Vector3 targetDestination, float pathModifier)
	{
		Square startSquare = Grid.WorldToGridSquare(start);
		Square endSquare = Grid.WorldToGridSquare(targetDestination);
		squares = Grid.GetPath(startSquare, endSquare, pathModifier, out pathSucceeded);
		squareOffset = Vector3.zero;
		this.targetDestination = targetDestination;
	}
	
	public NPCPath(Vector3 start, Vector3 targetDestination, Vector3 offset, float pathModifier)
	{
		Square startSquare = Grid.WorldToGridSquare(start);
		Square endSquare = Grid.WorldToGridSquare(targetDestination);
		squares = Grid.GetPath(startSquare, endSquare, pathModifier, out pathSucceeded);
		squareOffset = offset;
		this.targetDestination = targetDestination;
	}
	
	/// <summary>
	/// Has no squares and has not failed, so Finished is true at once; failed differs only in that
	/// Failed is true.
	/// </summary>
	public static NPCPath empty
	{
		get { return new NPCPath(); }
	}
	
	public static NPCPath failed
	{
		get {
			NPCPath noPath = new NPCPath();
			noPath.pathSucceeded = false;
			return noPath;
		}
	}
	
	public bool Failed
	{
		get { return !pathSucceeded; }
	}
	
	public Vector3 Destination
	{
		get { return targetDestination; }
	}
	
	public bool Finished
	{
		get { return squares.Count == 0; }
	}
	
	public int Length
	{
		get { return squares.Count; }
	}
	
	public Vector3 Current()
	{
		// Destroyed squares compare equal to null in Unity and are skipped.
		while (squares.Count > 0 && squares.First.Value == null)
		{
			squares.RemoveFirst();
		}
		// With squares A, B and C, Current gives A plus the offset, then B after one Advance; once
		// only one square remains it returns targetDestination.
		if (squares.Count > 1) return squares.First.Value.transform.position + squareOffset;
		return targetDestination;
	}
	
	public bool Advance()
	{
		if (squares.Count > 0)
		{
			squares.RemoveFirst();
			return true;
		}
		return false;
	}
	
	public void OnGizmos()
	{
		Draw();
	}
	
	public void Draw()
	{
		Gizmos.color = Color.red;
		// Draws from the destination back through the squares in reverse order.
		Vector3 last = targetDestination;
		for (LinkedListNode<Square> node = squares.Last; node != null; node = node.Previous)
		{
			Gizmos.DrawLine(last, node.Value.transform.position + squareOffset);
			last = node.Value.transform.position + squareOffset;
		}
	}
}
