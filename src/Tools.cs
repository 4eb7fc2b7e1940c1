/*
 * Owns the tool bar and routes mouse input to the selected Tool; tools and toolNames are parallel
 * arrays. Each frame, Update finds the grid square under the cursor by meeting the mouse ray with
 * the y = 0 plane, then highlights it. On mouse release it either walks the player next to a
 * special square and calls CallSpecial on arrival, or hands the square to the current tool's
 * MouseUp. If MouseUp refuses, it plays the invalid sound. OnGUI draws money, lithodes, an
 * optional ZomB-Gone button, the subtool toolbar and the tool toolbar; OccludesPosition keeps the
 * cursor from acting under the bar.
 */
using UnityEngine;
using System;

[AddComponentMenu("Player/Tools")]
public class Tools : MonoBehaviour, IMouseMover, ICursorOccluding {
	public const string WALK = "Walk";
	public static Tools instance;

	public Tool[] tools;
	public string[] toolNames;
	public bool hasZombieGone;
	public int barHeight = 110;
	public int buttonWidth = 90;

	public Tool current;

	Square specialTarget;
	Square highlighted;
	Color highlightColor;
	bool barShown;

	void Awake() {
		instance = this;
	}

	void Start() {
		InterfaceStates.RegisterCursorOcclusion(this);
		// Starts with the Walk tool if none is set, forced past any tutorial limits.
		if (current == null) SwitchTool(WALK, true);
	}

	int IndexOfName(string name) {
		int i = Array.IndexOf(toolNames, name);
		// The tool's own name is checked first; a subtool name also finds its tool, so
		// SwitchTool("Fill") selects whichever tool lists Fill among its subtools.
		if (i >= 0) return i;
		for (i = 0; i < tools.Length; i++) {
			if (tools[i].SubtoolCount > 0 && Array.IndexOf(tools[i].SubtoolNames, name) >= 0) return i;
		}
		return -1;
	}

	public void SwitchTool(string name) {
		SwitchTool(name, false);
	}

	public void SwitchTool(string name, bool force) {
		int i = IndexOfName(name);
		if (i < 0) {
			Debug.LogError("No tool named " + name);
			return;
		}
		string toolName = toolNames[i];
		if (!force && !Tutorials.AllowedToPickTool(toolName)) {
			if (tools[i].invalidSound) Player.audioSource.PlayOneShot(tools[i].invalidSound);
			return;
		}
		// The tutorial stage is recorded first, so ClickedIndicatedTool is reported only if the
		// switch itself did not already advance the stage.
		bool indicated = !force && Tutorials.ShouldIndicate(toolName);
		int stage = indicated ? Tutorials.instance.stage : 0;
		if (current != tools[i]) {
			if (current != null) current.OnSwitchAway();
			current = tools[i];
			// Picking a tool not meant for the tractor puts the player back on foot.
			if (!current.tractorMode && Player.IsTractor()) Player.SwitchToPerson();
		}
		// Runs even when the tool is unchanged, so that a subtool name can change the subtool.
		current.OnSwitchTo(name);
		// Clearing the highlight makes the next Update redraw it in the new tool's colour.
		Highlight(null);
		if (indicated && Tutorials.instance.stage == stage) Tutorials.ClickedIndicatedTool();
	}

	public void SelectNoTool() {
		if (current != null) current.OnSwitchAway();
		current = null;
		Highlight(null);
	}

	Square SquareUnderMouse() {
		Camera cam = Camera.main;
		if (!cam) return null;
		Ray ray = cam.ScreenPointToRay(Input.mousePosition);
		if (Mathf.Abs(ray.direction.y) < 1e-5f) return null;
		// Solves origin.y + distance * direction.y = 0. For example, a ray from height 10 with
		// direction.y = -0.5 reaches the ground at distance 20. Nearly flat rays and hits behind
		// the camera give no square.
		float distance = -ray.origin.y / ray.direction.y;
		if (distance < 0f) return null;
		return MoveControllerPathfinder.SquareAt(ray.origin + ray.direction * distance);
	}

	void Update() {
		Square square = null;
		if (current != null && !Grid.inEditMode && InterfaceStates.AllowedAction(InterfaceAction.TOOLS) && InterfaceStates.WhatOccludesCursor() == "") {
			square = SquareUnderMouse();
		}
		Highlight(square);
		if (square == null || !Input.GetMouseButtonUp(0)) return;

		// Special squares ignore the current tool, and this component itself acts as the mover.
		if (square.Special) {
			MoveControllerPathfinder.instance.MoveNextToSquare(square, this);
			specialTarget = square;
		} else if (!current.MouseUp(square) && current.invalidSound) {
			Player.audioSource.PlayOneShot(current.invalidSound);
		}
	}

	void Highlight(Square square) {
		if (square == null) {
			if (highlighted != null) {
				GridSelection.HideSelection(GridSelection.Layer.Tool);
				CursorManager.UseDefault();
			}
			highlighted = null;
			return;
		}
		Color c = square.Special ? Color.green : current.HighlightColor(square);
		// Redraws only when the square or its colour changes.
		if (square == highlighted && c.Equals(highlightColor)) return;
		if (square.Special) CursorManager.UseSpecial();
		else CursorManager.UseDefault();
		highlighted = square;
		highlightColor = c;
		GridSelection.ShowSelection(GridSelection.Layer.Tool, new Rect(square.location.x, square.location.y, 1, 1), c);
	}

	public void Arrived() {
		if (specialTarget != null) specialTarget.CallSpecial();
		specialTarget = null;
	}

	public void Failed() {
		specialTarget = null;
	}

	Rect BarRect {
		// The bar is sized for at least four buttons: 4 * 90 = 360 pixels wide by default, even
		// when there are fewer tools.
		get { return new Rect(10, Screen.height - barHeight - 10, Mathf.Max(toolNames.Length, 4) * buttonWidth, barHeight); }
	}

	public bool OccludesPosition(Vector2 position) {
		return barShown && BarRect.Contains(position);
	}

	void OnGUI() {
		barShown = InterfaceStates.AllowedAction(InterfaceAction.SHOWGAMEGUI);
		if (!barShown) return;

		GUI.skin = GraveyardGUI.skin;
		GUI.depth = -10;
		Rect bar = BarRect;

		if (Tutorials.requestIndicator) {
			Tutorials.requestIndicator = false;
			int i = Array.IndexOf(toolNames, Tutorials.toolToIndicate);
			// The indicator points at the centre of that tool's button, 30 pixels above the bar's
			// bottom edge.
			if (i >= 0) ScreenspaceIndicatorManager.AddIndicator(new Vector2(bar.x + (i + 0.5f) * buttonWidth, bar.yMax - 30));
		}

		GUILayout.BeginArea(bar);
		GUILayout.BeginHorizontal();
		GUILayout.Label("$" + GraveyardGUI.Cash(Player.money));
		GUILayout.Label("Lithodes: " + Player.lithodes);
		if (hasZombieGone && GUILayout.Button("ZomB-Gone")) {
			hasZombieGone = false;
			ZombieManager.ZomBGone();
		}
		GUILayout.EndHorizontal();

		if (current != null && current.SubtoolCount > 0) {
			string[] names = current.SubtoolNames;
			int sub = GraveyardGUI.DeselectToolbar(current.subtoolIndex, names);
			// A negative result from the subtool bar is ignored; on the main bar below, a negative
			// result selects Walk instead.
			if (sub >= 0 && sub != current.subtoolIndex) SwitchTool(names[sub]);
		}

		int index = Array.IndexOf(tools, current);
		int picked = GraveyardGUI.DeselectToolbar(index, toolNames);
		if (picked != index) SwitchTool(picked < 0 ? WALK : toolNames[picked]);
		GUILayout.EndArea();
	}
}
