/*
 * Holds the current interface state, a stack for restoring earlier states and a per-state mask of
 * allowed actions, which other components query through AllowedAction. It also keeps the list of
 * cursor-occluding components, each of which reports whether a mouse position lies over its GUI.
 * The static methods all go through the single instance set in Awake.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Managers/Interface State")]
public class InterfaceStates : MonoBehaviour {
	public static InterfaceStates instance;
	static List<ICursorOccluding> cursorOccluders;
	public Stack<InterfaceState> stateStack = new Stack<InterfaceState>();
	public InterfaceState state;
	/// <summary>
	/// Indexed by the state's integer value, so the entries must be in enum order.
	/// </summary>
	public InterfaceStateStruct[] states;
	public bool debug;

	public static bool CursorOccluded {
		get {
			Vector2 mousePos = Input.mousePosition;
			// Input.mousePosition counts y from the bottom of the screen and GUI rectangles count
			// it from the top, so y is flipped before testing.
			mousePos.y = Screen.height - mousePos.y;
			foreach (ICursorOccluding occluder in cursorOccluders) {
				// Stops at the first occluder that is hit and switches to the default cursor as a
				// side effect.
				if (occluder.OccludesPosition (mousePos)) {
					CursorManager.UseDefault ();
					return true;
				}
			}
			return false;
		}
	}

	public static string WhatOccludesCursor () {
		Vector2 mousePos = Input.mousePosition;
		mousePos.y = Screen.height - mousePos.y;
		string result = "";
		foreach (ICursorOccluding occluder in cursorOccluders) {
			if (occluder.OccludesPosition (mousePos)) {
				// A debug listing with one occluder name per line, empty when nothing occludes the
				// cursor.
				result += ((MonoBehaviour)occluder).name + '\n';
			}
		}
		return result;
	}

	public static void Push () {
		instance.stateStack.Push(instance.state);
	}

	public static void Pop () {
		// Popping an empty stack leaves the state unchanged.
		if (instance.stateStack.Count > 0) instance.state = instance.stateStack.Pop();
	}

	public static void Clear () {
		instance.stateStack.Clear();
		instance.state = InterfaceState.NORMAL;
	}

	public static void SetAndPush (InterfaceState newState) {
		instance.stateStack.Push(instance.state);
		instance.state = newState;
		CursorManager.UseDefault ();
	}

	public static void Set (InterfaceState newState) {
		instance.state = newState;
		CursorManager.UseDefault ();
	}

	public static bool AllowedAction(InterfaceAction layer) {
		// mask holds 10 flags by default, so action values must stay below its length.
		return instance.states[(int)instance.state].mask[(int)layer];
	}

	public static void RegisterCursorOcclusion (ICursorOccluding occluder) {
		// The list is created in Awake, so registering earlier logs an error and drops the
		// occluder.
		if (cursorOccluders == null) {
			Debug.LogError ("Register cursor occluders in Start, not Awake");
			return;
		}
		cursorOccluders.Add (occluder);
	}

	void Awake () {
		if (!instance) {
			instance = this;
			cursorOccluders = new List<ICursorOccluding> ();
		} else {
			Debug.LogError ("Two InterfaceState: Try removing " + name, this);
		}
	}
	
	public void OnGUI () {
		if(debug) {
			Rect debugRect = new Rect (10, 10, 200, 200);
			GUI.Label (debugRect, "Current InterfaceState: " + state);
		}
	}
}

[System.Serializable]
public class InterfaceStateStruct {
	public InterfaceState state;
	public Color color;
	public bool[] mask = new bool[10];
}
