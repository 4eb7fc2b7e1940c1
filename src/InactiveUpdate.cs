/*
 * Calls Update and LateUpdate through reflection on components that Unity itself does not update.
 * Add and LateAdd check that the method exists and queue the component, while Remove and
 * LateRemove queue its removal. The queues are merged into the active lists at the start of the
 * next Update or LateUpdate pass. Registration can happen before this component's Awake because
 * the queues are created on demand.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Reflection;

[AddComponentMenu("Singletons/Inactive Update")]
public class InactiveUpdate : MonoBehaviour {
	// This class allows for "update" methods to be called on inactive components.
	// The component must have a public method "Update" with no arguments.

	static List<MonoBehaviour> behaviours;
	/// <summary>
	/// Pending changes are held here, so the active lists are never altered while they are being
	/// iterated.
	/// </summary>
	static List<MonoBehaviour> behavioursToAdd;
	static List<MonoBehaviour> behavioursToRemove;
	
	static List<MonoBehaviour> lateBehaviours;
	static List<MonoBehaviour> lateBehavioursToAdd;
	static List<MonoBehaviour> lateBehavioursToRemove;

	public static void Add (MonoBehaviour behaviour) {
		Type type = behaviour.GetType ();
		// GetMethod with only a name finds public methods, so a component whose Update is private
		// fails this check and is logged.
		MethodInfo method = type.GetMethod ("Update");
		if (method != null) {
			if (behavioursToAdd == null) behavioursToAdd = new List<MonoBehaviour> ();
			behavioursToAdd.Add (behaviour);
		} else {
			Debug.LogError ("The behaviour " + type.Name + " does not have a public Update() method");
		}
	}

	public static void Remove (MonoBehaviour behaviour) {
		if (behavioursToRemove == null) behavioursToRemove = new List<MonoBehaviour> ();
		behavioursToRemove.Add (behaviour);
	}
	
	public static void LateAdd (MonoBehaviour behaviour) {
		Type type = behaviour.GetType ();
		MethodInfo method = type.GetMethod ("LateUpdate");
		if (method != null) {
			if (lateBehavioursToAdd == null) lateBehavioursToAdd = new List<MonoBehaviour> ();
			lateBehavioursToAdd.Add (behaviour);
		} else {
			Debug.LogError ("The behaviour " + type.Name + " does not have a public LateUpdate() method");
		}
	}
	
	public static void LateRemove (MonoBehaviour behaviour) {
		if (lateBehavioursToRemove == null) lateBehavioursToRemove = new List<MonoBehaviour> ();
		lateBehavioursToRemove.Add (behaviour);
	}
	
	/// <summary>
	/// The active lists start empty, while any queues filled before Awake are kept and merged on
	/// the first frame.
	/// </summary>
	void Awake () {
		behaviours = new List<MonoBehaviour> ();
		if (behavioursToRemove == null) behavioursToRemove = new List<MonoBehaviour> ();
		if (behavioursToAdd == null) behavioursToAdd = new List<MonoBehaviour> ();
		
		lateBehaviours = new List<MonoBehaviour> ();
		if (lateBehavioursToRemove == null) lateBehavioursToRemove = new List<MonoBehaviour> ();
		if (lateBehavioursToAdd == null) lateBehavioursToAdd = new List<MonoBehaviour> ();
	}
	
	void Update () {
		// Additions are merged before removals, so a component added and removed in the same frame
		// ends up removed. Contains keeps each component in the list only once.
		if (behavioursToAdd.Count > 0) {
			foreach (MonoBehaviour behaviour in behavioursToAdd) {
				if (!behaviours.Contains (behaviour)) behaviours.Add (behaviour);
			}
			behavioursToAdd.Clear ();
		}
		if (behavioursToRemove.Count > 0) {
			foreach (MonoBehaviour behaviour in behavioursToRemove) {
				behaviours.Remove (behaviour);
			}
			behavioursToRemove.Clear ();
		}

		// Unity's bool conversion is false for destroyed objects, so components destroyed without
		// calling Remove are dropped here before any call is made.
		behaviours.RemoveAll (delegate (MonoBehaviour behaviour) {
			return !behaviour;
		});
	
		foreach (MonoBehaviour behaviour in behaviours) {
			Type type = behaviour.GetType ();
			// The method is looked up again every frame and invoked with no arguments.
			MethodInfo method = type.GetMethod ("Update");
			method.Invoke (behaviour, null);
		}
	}
	
	void LateUpdate () {
		if (lateBehavioursToAdd.Count > 0) {
			foreach (MonoBehaviour behaviour in lateBehavioursToAdd) {
				if (!lateBehaviours.Contains (behaviour)) lateBehaviours.Add (behaviour);
			}
			lateBehavioursToAdd.Clear ();
		}
		if (lateBehavioursToRemove.Count > 0) {
			foreach (MonoBehaviour behaviour in lateBehavioursToRemove) {
				lateBehaviours.Remove (behaviour);
			}
			lateBehavioursToRemove.Clear ();
		}
		
		// Follows the same rules as Update: additions before removals, then destroyed components
		// are dropped.
		lateBehaviours.RemoveAll (delegate (MonoBehaviour behaviour) {
			return !behaviour;
		});
		
		foreach (MonoBehaviour behaviour in lateBehaviours) {
			Type type = behaviour.GetType ();
			MethodInfo method = type.GetMethod ("LateUpdate");
			method.Invoke (behaviour, null);
		}
	}
}
