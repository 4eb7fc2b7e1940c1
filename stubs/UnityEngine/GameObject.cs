// Stand-in for Unity's engine (not Unity): GameObject, a named holder of components (Unity 3 semantics: `active` is per object).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool activeSelf = true, prefab, keep;
		Transform tr;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) {
			this.name = name;
			Engine.objects.Add(this);
			tr = new Transform();
			Attach(tr);
		}

		public Transform transform { get { return tr; } }
		public GameObject gameObject { get { return this; } }

		internal bool IsPrefab { get { return tr.root.gameObject.prefab; } }

		internal void Attach(Component c) {
			c.go = this;
			components.Add(c);
			Engine.comps.Add(c);
		}

		public Component AddComponent(Type type) {
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (r.type != null && !r.type.IsAbstract && GetComponent(r.type) == null) AddComponent(r.type);
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			Engine.Added(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type) {
			foreach (Component c in components)
				if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() where T : Component { return GetComponent(typeof(T)) as T; }

		public Component[] GetComponents(Type type) {
			List<Component> found = new List<Component>();
			foreach (Component c in components)
				if (type.IsInstanceOfType(c)) found.Add(c);
			return Typed(found, type);
		}

		internal static Component[] Typed(List<Component> found, Type type) {
			Array arr = Array.CreateInstance(type.IsSubclassOf(typeof(Component)) ? type : typeof(Component), found.Count);
			for (int i = 0; i < found.Count; i++) arr.SetValue(found[i], i);
			return (Component[])arr;
		}

		public Component GetComponentInChildren(Type type) {
			Component[] all = GetComponentsInChildren(type);
			return all.Length > 0 ? all[0] : null;
		}
		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) {
			List<Component> found = new List<Component>();
			Collect(tr, type, includeInactive, found);
			return Typed(found, type);
		}
		static void Collect(Transform t, Type type, bool inactive, List<Component> found) {
			if (!inactive && !t.gameObject.activeSelf) return;
			foreach (Component c in t.gameObject.components)
				if (type.IsInstanceOfType(c)) found.Add(c);
			foreach (Transform child in t.children) Collect(child, type, inactive, found);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			bool received = false;
			if (activeSelf && !destroyed)
				foreach (Component c in components.ToArray())
					if (Engine.Send(c, methodName, value)) received = true;
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public bool active {
			get { return activeSelf; }
			set {
				if (activeSelf == value) return;
				activeSelf = value;
				foreach (Component c in components.ToArray()) {
					if (value) Engine.Activate(c);
					else Engine.Deactivate(c, true);
				}
			}
		}

		public void SetActiveRecursively(bool state) {
			active = state;
			foreach (Transform child in tr.children.ToArray()) child.gameObject.SetActiveRecursively(state);
		}

		/// <summary>
		/// Only an exact name match here; Unity also treats a name containing '/' as a path through
		/// the hierarchy.
		/// </summary>
		public static GameObject Find(string name) {
			foreach (GameObject g in Engine.objects)
				if (!g.destroyed && g.activeSelf && g.name == name && !g.IsPrefab) return g;
			return null;
		}
	}
}
