// Stand-in for Unity's engine (not Unity): Object, the base of everything the engine owns, with Unity's "destroyed equals null", Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		internal int id = ++nextId;
		internal bool destroyed;
		string objName = "";

		public virtual string name { get { return objName; } set { objName = value; } }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
		public static bool operator ==(Object a, Object b) {
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static void Destroy(Object obj) { Destroy(obj, 0); }
		public static void Destroy(Object obj, float delay) {
			if (!IsNull(obj)) Engine.QueueDestroy(obj, delay);
		}

		public static void DontDestroyOnLoad(Object obj) {
			GameObject go = obj as GameObject;
			if (obj is Component) go = ((Component)obj).gameObject;
			if (go != null) go.transform.root.gameObject.keep = true;
		}

		public static Object[] FindObjectsOfType(Type type) {
			List<Object> found = new List<Object>();
			if (type.IsAssignableFrom(typeof(GameObject))) {
				foreach (GameObject g in Engine.objects)
					if (!g.destroyed && g.activeSelf && !g.IsPrefab) found.Add(g);
			}
			foreach (Component c in Engine.comps)
				if (type.IsInstanceOfType(c) && !c.destroyed && c.gameObject.activeSelf && !c.gameObject.IsPrefab) found.Add(c);
			Array arr = Array.CreateInstance(type.IsSubclassOf(typeof(Object)) ? type : typeof(Object), found.Count);
			for (int i = 0; i < found.Count; i++) arr.SetValue(found[i], i);
			return (Object[])arr;
		}

		public static Object Instantiate(Object original) {
			Transform t = TransformOf(original);
			return t == null ? Instantiate(original, Vector3.zero, Quaternion.identity) : Instantiate(original, t.position, t.rotation);
		}

		static Transform TransformOf(Object o) {
			if (o is GameObject) return ((GameObject)o).transform;
			if (o is Component) return ((Component)o).transform;
			return null;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			if (IsNull(original)) throw new ArgumentException("The thing you want to instantiate is null.");
			Transform src = TransformOf(original);
			if (src == null) {
				// MemberwiseClone is shallow, so a copy made here shares any referenced arrays and
				// class instances with the original. Unity copies a non-GameObject object through
				// serialization instead.
				Object copy = (Object)original.MemberwiseClone();
				copy.id = ++nextId;
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<Component> made = new List<Component>();
			GameObject root = CloneTree(src.gameObject, null, map, made);
			root.name = src.gameObject.name + "(Clone)";
			foreach (KeyValuePair<object, object> kv in new List<KeyValuePair<object, object>>(map)) {
				Component from = kv.Key as Component;
				if (from != null && !(from is Transform)) CopyFields(from, (Component)kv.Value, map);
			}
			root.transform.position = position;
			root.transform.rotation = rotation;
			foreach (Component c in made) Engine.Added(c);
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject from, Transform parent, Dictionary<object, object> map, List<Component> made) {
			GameObject to = new GameObject(from.name);
			to.activeSelf = from.activeSelf;
			map[from] = to;
			map[from.transform] = to.transform;
			Transform ft = from.transform, tt = to.transform;
			tt.SetParentRaw(parent);
			tt.localPos = ft.localPos;
			tt.localRot = ft.localRot;
			tt.localScale = ft.localScale;
			foreach (Component c in from.components) {
				if (c is Transform) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				to.Attach(n);
				map[c] = n;
				made.Add(n);
			}
			foreach (Transform child in ft.children.ToArray()) CloneTree(child.gameObject, tt, map, made);
			return to;
		}

		static readonly Type[] engineBases = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour) };

		static void CopyFields(Component from, Component to, Dictionary<object, object> map) {
			if (from is Behaviour) ((Behaviour)to).isEnabled = ((Behaviour)from).isEnabled;
			for (Type t = from.GetType(); Array.IndexOf(engineBases, t) < 0; t = t.BaseType)
				CopyDeclared(t, from, to, map);
		}

		static void CopyDeclared(Type t, object from, object to, Dictionary<object, object> map) {
			// Every instance field is copied, private or public, whether or not it is marked for
			// serialization. In Unity, Instantiate carries over only serialized fields, so other
			// private fields start from their initial values.
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
				object v = f.GetValue(from);
				bool fresh;
				object c = CopyValue(v, map, out fresh);
				if (!fresh || v == null) f.SetValue(to, c);
			}
		}

		// fresh = "leave the clone's own initial value" (BCL collections other than List<T>, delegates): as Unity, they are not copied.
		static object CopyValue(object v, Dictionary<object, object> map, out bool fresh) {
			fresh = false;
			if (v == null || v is string || v.GetType().IsValueType) return v;
			object done;
			if (map.TryGetValue(v, out done)) return done;
			if (v is Object) return v;
			Type t = v.GetType();
			bool skip;
			if (t.IsArray && (t.GetArrayRank() > 1 || t.GetElementType().IsValueType || t.GetElementType() == typeof(string))) return ((Array)v).Clone();
			if (t.IsArray) {
				Array a = (Array)v, b = Array.CreateInstance(t.GetElementType(), a.Length);
				map[v] = b;
				for (int i = 0; i < a.Length; i++) b.SetValue(CopyValue(a.GetValue(i), map, out skip), i);
				return b;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
				IList a = (IList)v, b = (IList)Activator.CreateInstance(t, a.Count);
				map[v] = b;
				foreach (object e in a) b.Add(CopyValue(e, map, out skip));
				return b;
			}
			string ns = t.Namespace ?? "";
			if (v is Delegate || ns.StartsWith("System.Collections")) { fresh = true; return null; }
			if (t.IsDefined(typeof(SerializableAttribute), false) && !ns.StartsWith("System")) {
				object o = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
					? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
				map[v] = o;
				for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType) CopyDeclared(bt, v, o, map);
				return o;
			}
			// Any other class instance ends up shared by reference between original and clone.
			// Unity does not serialize such a value, so in Unity the clone keeps its own initial
			// value.
			return v;
		}
	}
}
