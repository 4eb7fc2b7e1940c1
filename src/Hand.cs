/*
 * A tool that either places the held item on a square or picks up a collectible item, walking the
 * player next to the square first. MouseUp checks the square, remembers it and asks the pathfinder
 * to move; the pathfinder then calls Arrived or Failed through IMouseMover. Arrived checks again,
 * since the square may have changed during the walk.
 */
using UnityEngine;

[AddComponentMenu("Tools/Hand")]
public class Hand : Tool, IMouseMover {
	public AudioClip placeSound;
	public AudioClip pickupSound;

	Square targetSquare;

	bool CanPlaceOn(Square square) {
		// Placing needs an empty, passable square that may hold items, is not the no-item type,
		// has no grave and is not special.
		if (square.item != null || square.HasGrave || !square.type.passable || !square.type.canContainItems || square.type == Grid.noItemType || square.Special) {
			return false;
		}
		Tutorials t = Tutorials.instance;
		// During the tutorial stages for placing a structure or flower, placement is limited to
		// the range of the first grave.
		if (t.ShowTutorials() && (t.stage == t.placedStructureIndex || t.stage == t.placedFlowerIndex)) {
			return Tutorials.WithinRangeOfFirstGrave(square);
		}
		return true;
	}

	public override bool CanUseOn(Square square) {
		if (Player.holding != null) return CanPlaceOn(square);
		return square.item != null && square.item.collectible;
	}

	public override bool MouseUp(Square square) {
		if (!CanUseOn(square)) return false;
		MoveControllerPathfinder.instance.MoveNextToSquare(square, this);
		targetSquare = square;
		return true;
	}

	public void Arrived() {
		if (targetSquare == null || !CanUseOn(targetSquare)) return;
		if (Player.holding != null) {
			Place(targetSquare);
		} else {
			PickUp(targetSquare);
		}
		targetSquare = null;
	}

	public void Failed() {
		targetSquare = null;
	}

	void Place(Square square) {
		SquareItem item = Player.holding;
		// Holding is cleared before the item is set on the square.
		Player.holding = null;
		item.transform.parent = null;
		item.transform.rotation = Quaternion.identity;
		item.Init(square);
		Player.representation.charAnim.SetMovementMode("normal");
		Play(placeSound);
		Tooltips.UnsetAll();

		switch (item.type.Category) {
			case StockCategory.Headstone:
				// The tutorial step counts only when a grave takes the headstone.
				if (Grave.SetGraveForHeadStoneSquare(square)) Tutorials.Action(Tutorials.instance.placedGraveIndex);
				break;
			case StockCategory.Structure:
				Tutorials.Action(Tutorials.instance.placedStructureIndex);
				break;
			case StockCategory.Flower:
				Tutorials.Action(Tutorials.instance.placedFlowerIndex);
				break;
		}
		HelpScreen.Touch();
	}

	void PickUp(Square square) {
		SquareItem item = square.item;
		// A headstone is detached from its grave before it is lifted.
		Grave g = Grave.GetGraveForHeadStoneSquare(square);
		if (g != null) g.SetHeadstone(null);
		square.item = null;
		item.square = null;
		Tooltips.UnsetAll();
		Play(pickupSound);
		Player.SetHolding(item);
	}

	void Play(AudioClip clip) {
		if (clip) Player.audioSource.PlayOneShot(clip);
	}
}
