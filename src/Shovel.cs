/*
 * A shovel tool with Dig and Fill subtools. A click on a valid square asks the pathfinder to walk
 * the player next to it, with the shovel as mover. On Arrived the square is checked again, and the
 * Use coroutine plays the dig animation. It then digs an existing grave, fills one, or creates a
 * new two-square grave. Finishing a grave advances the tutorial and may trigger a random digging
 * reward.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Tools/Shovel")]
public class Shovel : Tool, IMouseMover {
	public Renderer shovel;
	public AnimationClip digAnimation;
	public DiggingRewards diggingRewards;
	public float rewardChance = 0.25f;
	public string digName = "Dig";
	public string fillName = "Fill";

	Square targetSquare;
	bool digging;

	static readonly IntVector2[] graveDirections = {
		new IntVector2(0, 1), new IntVector2(0, -1), new IntVector2(1, 0), new IntVector2(-1, 0)
	};

	public override int SubtoolCount {
		get { return 2; }
	}

	public override string[] SubtoolNames {
		get { return new string[] { digName, fillName }; }
	}

	static bool Free(Square s, Square avoid) {
		// A square can hold part of a new grave only if it exists, is not the avoided square, and
		// is empty, passable, able to hold items, not the no-item type and not special.
		return s != null && s != avoid && !s.HasGrave && s.item == null && s.type.passable && s.type.canContainItems && s.type != Grid.noItemType && !s.Special;
	}

	static bool FindGraveSelection(Square square, Square avoid, out Rect selection) {
		selection = new Rect();
		if (!Free(square, avoid)) return false;
		// Tries the neighbours in the order +y, -y, +x, -x and takes the first free one. For
		// example, square (3,5) with (3,6) free gives a 1 by 2 rectangle at (3,5).
		foreach (IntVector2 d in graveDirections) {
			Square other = Grid.GetSquare(square.location + d);
			if (!Free(other, avoid)) continue;
			selection = new Rect(Mathf.Min(square.location.x, other.location.x), Mathf.Min(square.location.y, other.location.y),
			                     d.x != 0 ? 2 : 1, d.y != 0 ? 2 : 1);
			return true;
		}
		return false;
	}

	bool CanFill(Square square) {
		return square.grave != null && !square.grave.assigned && !square.grave.finished;
	}

	bool CanDig(Square square, Square avoid) {
		// An existing grave can be dug until IsDone; starting a new one also needs the tutorial's
		// permission.
		if (square.grave != null) return !square.grave.IsDone();
		Rect r;
		return Tutorials.SpecialSquareAllowed() && FindGraveSelection(square, avoid, out r);
	}

	public override bool CanUseOn(Square square) {
		return subtoolIndex == 1 ? CanFill(square) : CanDig(square, null);
	}

	public override void OnSwitchTo(string subtoolName) {
		if (subtoolName == digName) subtoolIndex = 0;
		else if (subtoolName == fillName) subtoolIndex = 1;
		if (shovel) shovel.enabled = true;
		Tutorials.Action(Tutorials.instance.pickShovelIndex);
	}

	public override void OnSwitchAway() {
		subtoolIndex = 0;
		if (shovel) shovel.enabled = false;
	}

	public override Color HighlightColor(Square square) {
		return CanUseOn(square) ? (subtoolIndex == 1 ? Color.yellow : Color.white) : Color.red;
	}

	public override bool MouseUp(Square square) {
		// Clicks are refused while the dig animation is playing.
		if (digging || !CanUseOn(square)) return false;
		MoveControllerPathfinder.instance.MoveNextToSquare(square, this);
		targetSquare = square;
		return true;
	}

	public void Arrived() {
		// Checked again because the square may have changed while the player walked.
		if (targetSquare != null && CanUseOn(targetSquare)) {
			StartCoroutine(Use(targetSquare, subtoolIndex == 1));
		}
		targetSquare = null;
	}

	public void Failed() {
		targetSquare = null;
	}

	IEnumerator Use(Square square, bool fill) {
		digging = true;
		if (digAnimation) yield return StartCoroutine(Player.representation.charAnim.Play(digAnimation));
		digging = false;
		// Passing the player's own square as the avoided one keeps a new grave from being laid
		// under the player.
		Square playerSquare = MoveControllerPathfinder.PlayerSquare();
		// Checked again after the animation, since the grave may have changed while it played.
		if (fill ? !CanFill(square) : !CanDig(square, playerSquare)) yield break;

		Grave g = square.grave;
		if (fill) {
			if (g.Fill()) g.SetHeadstone(null);
		} else if (g != null) {
			if (g.Dig()) Finished(g);
		} else {
			Rect selection;
			// The return value is not checked, because CanDig has just found a selection for these
			// same arguments.
			FindGraveSelection(square, playerSquare, out selection);
			g = Grave.Create(selection);
			if (g.IsDone()) Finished(g);
		}
		HelpScreen.Touch();
	}

	void Finished(Grave g) {
		if (Tutorials.instance.ShowTutorials() && Tutorials.instance.stage == Tutorials.instance.finishedDigIndex) {
			Tutorials.RecordFirstGrave(g);
		}
		Tutorials.Action(Tutorials.instance.finishedDigIndex);
		// A reward needs a DiggingRewards component, tutorial permission and a roll below
		// rewardChance, which is 25% by default.
		if (diggingRewards && Tutorials.DigRewardsAllowed() && Random.value < rewardChance) {
			diggingRewards.StartCoroutine(diggingRewards.Reward());
		}
	}
}
