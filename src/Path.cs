/*
 * A path-laying tool with three subtools: index 0 lays dirt path, 1 lays cobble path, and 2 or
 * above turns path tiles back to grass. While hovering, it shows a one-square preview decal and
 * colours the highlight by whether the square qualifies and the player can pay. On mouse release
 * it charges the cost, changes the tile, reruns ConnectPaths and rebuilds both path meshes.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Tools/Path")]
public class Path : Tool {
	
	/// <summary>
	/// A generation counter: a square counts as connected in the latest pass when its connected
	/// field equals this value, so old marks never need resetting.
	/// </summary>
	public static long lastConnected;
	
	public int dirtCost = 5;
	public int cobbleCost = 20;
	public Vector2[] roadSquares;	// squares beside the road: paths connect through them
	public TempTiledDecal preview;
	public AudioClip placeSound;
	
	static IntVector2[] sides = { new IntVector2(1, 0), new IntVector2(-1, 0), new IntVector2(0, 1), new IntVector2(0, -1) };
	
	Square previewed;
	
	bool Removing {
		get { return subtoolIndex >= 2; }
	}
	
	TileType Laying {
		get { return subtoolIndex == 0 ? TileType.DirtPath : TileType.CobblePath; }
	}
	
	int Cost {
		// Removing is free; otherwise, for example, subtool 1 costs cobbleCost, which is 20 by
		// default.
		get { return Removing ? 0 : subtoolIndex == 0 ? dirtCost : cobbleCost; }
	}
	
	static bool IsPath(Square s) {
		return s.tileType == TileType.DirtPath || s.tileType == TileType.CobblePath;
	}
	
	public override int SubtoolCount {
		get { return subtoolNames == null ? 0 : subtoolNames.Length; }
	}
	
	public override bool CanUseOn(Square s) {
		if (s == null) return false;
		if (Removing) return IsPath(s);
		// Laying needs a passable square with no grave, whose item (if any) is passable and whose
		// tile is not already the chosen path type.
		return s.tileType != Laying && !s.HasGrave && s.type.passable && (s.item == null || s.item.Passable);
	}
	
	public override void OnSwitchTo(string subtoolName) {
		int index = subtoolNames == null ? -1 : System.Array.IndexOf(subtoolNames, subtoolName);
		if (index >= 0) subtoolIndex = index;
	}
	
	public override void OnSwitchAway() {
		ShowPreview(null);
	}
	
	public override Color HighlightColor(Square s) {
		bool usable = CanUseOn(s) && Player.money >= Cost;
		ShowPreview(usable ? s : null);
		return usable ? Color.white : Color.red;
	}
	
	public override bool MouseUp(Square s) {
		if (!CanUseOn(s) || Player.money < Cost) return false;
		if (Cost > 0) Player.AddMoney(-Cost);
		s.tileType = Removing ? SquareType.TileType.normal : Laying;
		if (placeSound) Player.audioSource.PlayOneShot(placeSound);
		ShowPreview(null);
		ConnectPaths();
		SaveLoad.instance.dirtPath.UpdateMesh();
		SaveLoad.instance.cobblePath.UpdateMesh();
		if (!Removing) Tutorials.Action(Tutorials.instance.laidPathIndex);
		return true;
	}
	
	/* Stamps every path square joined to the road, side by side, with a new lastConnected. */
	public void ConnectPaths() {
		lastConnected++;
		Queue<Square> open = new Queue<Square>();
		if (roadSquares == null) return;
		foreach (Vector2 road in roadSquares) {
			Connect(Grid.GetSquare((IntVector2)road), open);
		}
		// A breadth-first flood over the four side neighbours. Connect marks a square before
		// queuing it, so each square is queued at most once per pass.
		while (open.Count > 0) {
			Square s = open.Dequeue();
			foreach (IntVector2 side in sides) {
				Connect(Grid.GetSquare(s.location + side), open);
			}
		}
	}
	
	static void Connect(Square s, Queue<Square> open) {
		if (s != null && IsPath(s) && s.connected != lastConnected) {
			s.connected = lastConnected;
			open.Enqueue(s);
		}
	}
	
	void ShowPreview(Square s) {
		// Skips the rebuild when the same square is requested again in the same mode; a null
		// request while nothing is previewed also returns early.
		if (!preview || s == previewed && (s == null || preview.removeMode == Removing)) return;
		previewed = s;
		preview.squareList = new List<Square>();
		if (s == null) {
			preview.renderer.enabled = false;
			return;
		}
		preview.squareList.Add(s);
		preview.removeMode = Removing;
		preview.UpdateMesh();
	}
}
