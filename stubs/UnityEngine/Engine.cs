// Stand-in for Unity's engine (not Unity): Engine, the host-facing frame loop, scene registry and life-cycle runner.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static float frameStep = 0.05f;
		public static bool quitRequested;

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Component> comps = new List<Component>();
		static List<Coroutine> routines = new List<Coroutine>();
		static List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
		static List<Component> pendingAwake;
		static Dictionary<int, KeyValuePair<string, Action>> scenes = new Dictionary<int, KeyValuePair<string, Action>>();
		internal static int pendingLevel = -1;
		static Collider hover, pressed;
		static List<Collider[]> touching = new List<Collider[]>();
		internal static HashSet<long> ignored = new HashSet<long>();

		public static void RegisterScene(int index, string name, Action build) {
			scenes[index] = new KeyValuePair<string, Action>(name, build);
		}

		internal static int SceneIndex(string name) {
			foreach (KeyValuePair<int, KeyValuePair<string, Action>> s in scenes)
				if (s.Value.Key == name) return s.Key;
			return -1;
		}

		internal static void RequestLoad(int index) {
			if (scenes.ContainsKey(index)) pendingLevel = index;
			else Debug.LogError("Level " + index + " couldn't be loaded because it has not been added to the build settings.");
		}

		public static GameObject NewPrefab(string name) {
			GameObject g = new GameObject(name);
			g.prefab = true;
			return g;
		}

		public static void Reset() {
			foreach (GameObject g in objects.ToArray())
				if (g.transform.parent == null) DestroyNow(g);
			objects.Clear();
			comps.Clear();
			routines.Clear();
			destroyQueue.Clear();
			touching.Clear();
			ignored.Clear();
			hover = pressed = null;
			pendingLevel = -1;
			quitRequested = false;
			Application.loadedLevel = 0;
			Application.loadedLevelName = "";
			Time.Reset();
			Input.Clear();
			Screen.Reset();
			PlayerPrefs.Unload();
			// Seeds Random with 0 on every reset, so random sequences repeat across resets; Unity
			// seeds it anew at each start.
			Random.InitState(0);
			GUIRecorder.Clear();
		}

		public static void Frame() {
			if (pendingLevel >= 0) LoadLevel();
			Input.Step();
			MouseEvents();
			Triggers();
			foreach (Component c in comps.ToArray())
				if (!c.started && Runs(c)) {
					c.started = true;
					Call(c, "Start");
				}
			// Runs FixedUpdate once per frame while timeScale is positive; Unity runs it zero or
			// more times per frame on a fixed timestep.
			if (Time.timeScale > 0) Pass("FixedUpdate");
			Pass("Update");
			StepRoutines(false);
			Pass("LateUpdate");
			GUIRecorder.BeginFrame();
			Event.current.type = EventType.Repaint;
			Pass("OnGUI");
			GUIRecorder.EndFrame();
			StepRoutines(true);
			// Destroys that are due run here, after OnGUI and end-of-frame coroutines. Unity
			// finishes an undelayed Destroy before rendering, so its OnGUI no longer sees the
			// object.
			List<KeyValuePair<Object, double>> due = destroyQueue.FindAll(d => d.Value <= Time.t + 1e-6);
			destroyQueue.RemoveAll(d => d.Value <= Time.t + 1e-6);
			foreach (KeyValuePair<Object, double> d in due) DestroyNow(d.Key);
			Compact();
			Time.Advance();
		}

		static void LoadLevel() {
			int index = pendingLevel;
			pendingLevel = -1;
			foreach (GameObject g in objects.ToArray())
				if (g.transform.parent == null && !g.keep && !g.prefab) DestroyNow(g);
			Compact();
			Application.loadedLevel = index;
			Application.loadedLevelName = scenes[index].Key;
			pendingAwake = new List<Component>();
			try {
				scenes[index].Value();
			} catch (Exception e) {
				LogException(e);
			}
			List<Component> made = pendingAwake;
			pendingAwake = null;
			foreach (Component c in made) Activate(c);
		}

		static void Compact() {
			comps.RemoveAll(c => c.destroyed);
			objects.RemoveAll(g => g.destroyed);
			routines.RemoveAll(r => r.done);
		}

		static bool Enabled(Component c) {
			Behaviour b = c as Behaviour;
			return b == null || b.isEnabled;
		}

		static bool Runs(Component c) {
			return !c.destroyed && c.awoken && c.go.activeSelf && Enabled(c) && !c.go.IsPrefab;
		}

		static void Pass(string message) {
			foreach (Component c in comps.ToArray())
				if (c.started && Runs(c) && Message(c, message) != null) Call(c, message);
		}

		// Life cycle -------------------------------------------------------------------------------------------

		internal static void Added(Component c) {
			if (pendingAwake != null) pendingAwake.Add(c);
			else Activate(c);
		}

		internal static void Activate(Component c) {
			if (c.destroyed || !c.go.activeSelf || c.go.IsPrefab) return;
			if (!c.awoken) {
				c.awoken = true;
				Call(c, "Awake");
			}
			if (!c.enabledCalled && c.awoken && Enabled(c) && !c.destroyed && c.go.activeSelf) {
				c.enabledCalled = true;
				Call(c, "OnEnable");
			}
		}

		internal static void Deactivate(Component c, bool stopRoutines) {
			if (stopRoutines && c is MonoBehaviour) StopCoroutines((MonoBehaviour)c, null);
			if (!c.enabledCalled) return;
			c.enabledCalled = false;
			Call(c, "OnDisable");
		}

		internal static void QueueDestroy(Object obj, float delay) {
			destroyQueue.Add(new KeyValuePair<Object, double>(obj, delay > 0 ? Time.t + delay : double.MinValue));
		}

		internal static void DestroyNow(Object obj) {
			if (obj.destroyed) return;
			GameObject g = obj as GameObject;
			Component comp = obj as Component;
			if (g != null) {
				foreach (Transform child in g.transform.children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in g.components.ToArray())
					if (!(c is Transform)) DestroyNow(c);
				g.transform.SetParentRaw(null);
				g.transform.destroyed = true;
				g.destroyed = true;
			} else if (comp is Transform) {
				Debug.LogError("Can't destroy Transform component of '" + comp.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
			} else if (comp != null) {
				Deactivate(comp, true);
				if (comp.awoken) Call(comp, "OnDestroy");
				comp.destroyed = true;
				comp.go.components.Remove(comp);
			} else {
				obj.destroyed = true;
			}
		}

		// Reflection -------------------------------------------------------------------------------------------

		static Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		internal static MethodInfo FindMethod(Type type, string name, bool withArg) {
			Dictionary<string, MethodInfo> byName;
			if (!methods.TryGetValue(type, out byName)) methods[type] = byName = new Dictionary<string, MethodInfo>();
			string key = withArg ? name + "/1" : name;
			MethodInfo found;
			if (byName.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType) {
				MethodInfo fallback = null;
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					int n = m.GetParameters().Length;
					if (n == (withArg ? 1 : 0)) { found = m; break; }
					if (n == (withArg ? 0 : 1)) fallback = m;
				}
				if (found == null) found = fallback;
			}
			byName[key] = found;
			return found;
		}

		static MethodInfo Message(Component c, string message) {
			MethodInfo m = FindMethod(c.GetType(), message, false);
			return m != null && m.GetParameters().Length == 0 ? m : null;
		}

		static void Call(Component c, string message) { Invoke(c, Message(c, message), null); }

		// SendMessage and engine messages with an argument: the method takes it if it has a parameter.
		internal static bool Send(Component c, string message, object arg) {
			MethodInfo m = FindMethod(c.GetType(), message, arg != null);
			if (m == null) return false;
			Invoke(c, m, arg);
			return true;
		}

		static void Invoke(Component c, MethodInfo m, object arg) {
			if (m == null) return;
			object result;
			try {
				result = m.Invoke(c, m.GetParameters().Length == 0 ? null : new object[] { arg });
			} catch (TargetInvocationException e) {
				LogException(e.InnerException);
				return;
			}
			IEnumerator routine = result as IEnumerator;
			// Any message whose method returns an enumerator becomes a coroutine here, Update
			// included; Unity does this only for some messages, such as Start.
			if (routine != null && c is MonoBehaviour) StartCoroutine((MonoBehaviour)c, routine, null);
		}

		internal static void LogException(Exception e) {
			string at = "";
			foreach (StackFrame f in new StackTrace(e, false).GetFrames()) {
				MethodBase m = f.GetMethod();
				if (m == null || m.DeclaringType == null) continue;
				Type t = m.DeclaringType;
				string asm = t.Assembly.GetName().Name;
				if (t.Assembly == typeof(Engine).Assembly || asm.StartsWith("System") || asm == "mscorlib" || asm == "netstandard") continue;
				string method = m.Name;
				while (t.DeclaringType != null && t.Name.StartsWith("<")) {
					if (method == "MoveNext") method = t.Name.Substring(1, t.Name.IndexOf('>') - 1);
					t = t.DeclaringType;
				}
				if (method.StartsWith("<")) method = method.Substring(1, method.IndexOf('>') - 1);
				at = " (at " + t.Name + "." + method + ")";
				break;
			}
			// Prints one line to standard output naming the first stack frame outside this engine
			// and system assemblies; Unity logs the exception with its full stack trace.
			Console.WriteLine("error: " + e.GetType().Name + ": " + e.Message + at);
		}

		// Coroutines -------------------------------------------------------------------------------------------

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName) {
			Coroutine co = new Coroutine();
			co.owner = owner;
			co.routine = routine;
			co.methodName = methodName;
			routines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string methodName) {
			foreach (Coroutine co in routines)
				if (ReferenceEquals(co.owner, owner) && (methodName == null || co.methodName == methodName)) co.done = true;
		}

		static void Step(Coroutine co) {
			co.lastFrame = Time.frameCount;
			bool more;
			try {
				more = co.routine.MoveNext();
			} catch (Exception e) {
				LogException(e);
				more = false;
			}
			if (!more) co.done = true;
			if (co.done) return;
			co.wait = co.routine.Current;
			WaitForSeconds w = co.wait as WaitForSeconds;
			if (w != null) co.wake = Time.t + w.seconds;
		}

		static void StepRoutines(bool endOfFrame) {
			foreach (Coroutine co in routines.ToArray()) {
				if (co.done) continue;
				if (co.owner.destroyed || !co.owner.go.activeSelf) {
					co.done = true;
					continue;
				}
				object w = co.wait;
				if (endOfFrame != (w is WaitForEndOfFrame)) continue;
				if (!endOfFrame && co.lastFrame == Time.frameCount) continue;
				if (w is WaitForSeconds && Time.t < co.wake - 1e-6) continue;
				if (w is Coroutine && !((Coroutine)w).done) continue;
				Step(co);
			}
		}

		// Mouse and trigger events -----------------------------------------------------------------------------

		static void MouseEvents() {
			Collider hit = null;
			Camera cam = Camera.main;
			RaycastHit info;
			// Only enter, exit, down and up for the left button are sent; Unity also sends
			// OnMouseOver, OnMouseDrag and OnMouseUpAsButton.
			if (cam != null && Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out info, Mathf.Infinity)) hit = info.collider;
			if (!ReferenceEquals(hover, hit)) {
				if (hover) hover.gameObject.SendMessage("OnMouseExit", SendMessageOptions.DontRequireReceiver);
				hover = hit;
				if (hit != null) hit.gameObject.SendMessage("OnMouseEnter", SendMessageOptions.DontRequireReceiver);
			}
			if (hit != null && Input.GetMouseButtonDown(0)) {
				pressed = hit;
				hit.gameObject.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
			}
			if (Input.GetMouseButtonUp(0) && !ReferenceEquals(pressed, null)) {
				if (pressed) pressed.gameObject.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
				pressed = null;
			}
		}

		internal static long PairKey(Collider a, Collider b) {
			return a.id < b.id ? ((long)a.id << 32) | (uint)b.id : ((long)b.id << 32) | (uint)a.id;
		}

		/// <summary>
		/// Trigger pairs are found by axis-aligned bounds overlap alone. Unity tests the collider
		/// shapes, needs a Rigidbody on one side of the pair and also sends OnTriggerStay.
		/// </summary>
		static void Triggers() {
			List<Collider> all = new List<Collider>();
			foreach (Component c in comps) {
				Collider col = c as Collider;
				if (col != null && col.Live) all.Add(col);
			}
			List<Collider[]> now = new List<Collider[]>();
			HashSet<long> after = new HashSet<long>();
			foreach (Collider t in all) {
				if (!t.isTrigger) continue;
				Bounds tb = t.bounds;
				foreach (Collider o in all) {
					if (o.go == t.go || (o.isTrigger && o.id < t.id)) continue;
					long key = PairKey(t, o);
					if (!ignored.Contains(key) && Overlap(tb, o.bounds) && after.Add(key)) now.Add(new Collider[] { t, o });
				}
			}
			HashSet<long> before = new HashSet<long>();
			foreach (Collider[] p in touching) before.Add(PairKey(p[0], p[1]));
			List<Collider[]> old = touching;
			touching = now;
			foreach (Collider[] p in old)
				if (!after.Contains(PairKey(p[0], p[1])) && p[0].Live && p[1].Live) Touch(p, "OnTriggerExit");
			foreach (Collider[] p in now)
				if (!before.Contains(PairKey(p[0], p[1]))) Touch(p, "OnTriggerEnter");
		}

		static bool Overlap(Bounds a, Bounds b) {
			Vector3 al = a.min, ah = a.max, bl = b.min, bh = b.max;
			return al.x < bh.x && bl.x < ah.x && al.y < bh.y && bl.y < ah.y && al.z < bh.z && bl.z < ah.z;
		}

		static void Touch(Collider[] p, string message) {
			p[0].gameObject.SendMessage(message, p[1], SendMessageOptions.DontRequireReceiver);
			p[1].gameObject.SendMessage(message, p[0], SendMessageOptions.DontRequireReceiver);
		}
	}
}
