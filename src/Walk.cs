/*
 * Mouse release on a passable square sends that square to the pathfinder and stores it as the
 * target. Arrived then reports tutorial actions, adding the yard one when the stored target lies
 * in the yard area. Failed clears the target.
 */
using UnityEngine;

[AddComponentMenu("Tools/Walk")]
public class Walk : Tool, IMouseMover {
	Square targetSquare;

	public override bool CanUseOn(Square square) {
		return square.Passable;
	}

	public override bool MouseUp(Square square) {
		if (!CanUseOn(square)) return false;
		MoveControllerPathfinder.instance.MoveToSquare(square, this);
		targetSquare = square;
		return true;
	}

	public void Arrived() {
		Tutorials.Action(Tutorials.instance.moveAroundIndex);
		if (targetSquare != null && Tutorials.instance.walkIntoYardArea.Contains(new Vector2(targetSquare.location.x, targetSquare.location.y))) {
			Tutorials.Action(Tutorials.instance.walkIntoYardIndex);
		}
	}

	public void Failed() {
		targetSquare = null;
	}
}
