// Stand-in for the game engine (UnityEngine): the host's loop that the start and the tests drive. One frame is
// 1/60 s times Time.timeScale: Start, 2D triggers, Update, Invoke, coroutines, LateUpdate, then Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		class Invocation { public MonoBehaviour owner; public string method; public float time; public float repeat; }
		class Pending { public Object target; public float time; }

		static List<GameObject> roots = new List<GameObject>();
		static List<Invocation> invokes = new List<Invocation>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static List<Pending> destroys = new List<Pending>();
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		static string pendingLevel;
		static bool inFrame;

		/// <summary>Exceptions that scripts threw; the host logs them and goes on, as the engine does.</summary>
		public static List<Exception> errors = new List<Exception>();
		public static bool quitRequested;

		/// <summary>Empties the scene, time, input and timers (the saved PlayerPrefs stay on disk).</summary>
		public static void Reset() {
			roots.Clear(); invokes.Clear(); coroutines.Clear(); destroys.Clear(); touching.Clear(); errors.Clear();
			pendingLevel = null; quitRequested = false; inFrame = false;
			Time.Reset();
			Input.Clear();
			PlayerPrefs.Reload();
		}

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		/// <summary>Replaces the scene's roots (those not kept) by the scene registered under the name.</summary>
		public static void LoadLevel(string name) {
			if (inFrame) { pendingLevel = name; return; }
			foreach (GameObject g in roots.ToArray()) if (!g.keep) DestroyNow(g);
			Action build;
			if (scenes.TryGetValue(name, out build)) build();
			else Debug.LogError("Scene '" + name + "' is not registered");
		}

		public static void Frames(int n) { for (int i = 0; i < n && !quitRequested; i++) Frame(); }
		public static void Wait(float seconds) { Frames(Mathf.CeilToInt(seconds * 60f)); }

		public static void Frame() {
			inFrame = true;
			Time.Advance();
			foreach (Behaviour b in Live()) {
				if (!b.started && b.awoken && b.isActiveAndEnabled && !b.destroyed) { b.started = true; Call(b, "Start"); }
			}
			// Overlaps are checked once per frame from the current transforms; the engine steps 2D
			// physics on its fixed timestep, which can run zero or several times in one frame.
			Triggers();
			foreach (Behaviour b in Live()) if (b.started && b.isActiveAndEnabled && !b.destroyed) Call(b, "Update");
			RunInvokes();
			RunCoroutines();
			foreach (Behaviour b in Live()) if (b.started && b.isActiveAndEnabled && !b.destroyed) Call(b, "LateUpdate");
			foreach (Pending p in destroys.Where(d => d.time <= Time.time).ToArray()) { destroys.Remove(p); DestroyNow(p.target); }
			Input.EndFrame();
			inFrame = false;
			if (pendingLevel != null) { string level = pendingLevel; pendingLevel = null; LoadLevel(level); }
		}

		/// <summary>Sends OnApplicationPause(paused) to every active script.</summary>
		public static void Pause(bool paused) { foreach (Behaviour b in Live()) if (b.isActiveAndEnabled) Call(b, "OnApplicationPause", paused); }
		public static void Quit() { foreach (Behaviour b in Live()) Call(b, "OnApplicationQuit"); quitRequested = true; }

		internal static void AddRoot(GameObject g) { if (!roots.Contains(g)) roots.Add(g); }
		internal static void RemoveRoot(GameObject g) { roots.Remove(g); }

		public static IEnumerable<GameObject> SceneObjects() {
			List<GameObject> all = new List<GameObject>();
			foreach (GameObject r in roots.ToArray()) Walk(r.transform, all);
			return all;
		}
		static void Walk(Transform t, List<GameObject> all) {
			if (t.gameObject.destroyed) return;
			all.Add(t.gameObject);
			foreach (Transform c in t.children.ToArray()) Walk(c, all);
		}
		static List<Behaviour> Live() {
			return SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Behaviour>()).ToList();
		}

		internal static void Awaken(Component c) {
			Behaviour b = c as Behaviour;
			if (b == null || b.awoken) return;
			b.awoken = true;
			Call(b, "Awake");
			if (b.enabled && b.gameObject.activeInHierarchy && !b.destroyed) Call(b, "OnEnable");
		}

		internal static void ActivationChanged(GameObject g, bool active) {
			List<GameObject> tree = new List<GameObject>();
			Walk(g.transform, tree);
			foreach (GameObject o in tree) {
				foreach (Behaviour b in o.components.OfType<Behaviour>().ToArray()) {
					if (active) {
						if (!o.activeInHierarchy || b.destroyed) continue;
						if (!b.awoken) Awaken(b);
						else if (b.enabled) Call(b, "OnEnable");
					} else if (b.awoken && !b.destroyed) {
						if (b.enabled) Call(b, "OnDisable");
						StopCoroutines(b as MonoBehaviour, null);
					}
				}
			}
		}

		internal static void ScheduleDestroy(Object o, float t) { destroys.Add(new Pending { target = o, time = Time.time + t }); }

		internal static void DestroyNow(Object o) {
			if (o == null) return;
			GameObject g = o as GameObject;
			if (g != null) {
				List<GameObject> tree = new List<GameObject>();
				Walk(g.transform, tree);
				if (g.activeInHierarchy) ActivationChanged(g, false);
				foreach (GameObject x in tree) {
					foreach (Behaviour b in x.components.OfType<Behaviour>()) if (b.awoken) Call(b, "OnDestroy");
					foreach (Component c in x.components) Forget(c);
					x.destroyed = true;
				}
				if (g.transform.parentTransform != null) g.transform.parentTransform.children.Remove(g.transform);
				roots.Remove(g);
				return;
			}
			Component comp = o as Component;
			if (comp != null && !(comp is Transform)) {
				Behaviour b = comp as Behaviour;
				if (b != null && b.awoken && b.enabled && comp.gameObject.activeInHierarchy) Call(b, "OnDisable");
				if (b != null && b.awoken) Call(b, "OnDestroy");
				Forget(comp);
				comp.gameObject.components.Remove(comp);
			}
			o.destroyed = true;
		}
		static void Forget(Component c) {
			c.destroyed = true;
			invokes.RemoveAll(i => i.owner == (object)c);
			coroutines.RemoveAll(r => r.owner == (object)c);
		}

		/// <summary>Finds a method by name of any visibility on the type or its bases, taking no argument or one.</summary>
		public static MethodInfo FindMethod(Type type, string name, object arg) {
			int want = arg == null ? -1 : 1;
			var key = (type, name, want);
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType) {
				MethodInfo[] ms = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1).ToArray();
				found = ms.FirstOrDefault(m => m.GetParameters().Length == (arg == null ? 0 : 1)) ?? ms.FirstOrDefault();
			}
			return methods[key] = found;
		}

		/// <summary>Calls a script's message method if it has one; an exception is logged and the host goes on.</summary>
		public static void Call(Component c, string name, object arg = null) {
			MethodInfo m = FindMethod(c.GetType(), name, arg);
			if (m == null) return;
			try {
				object result = m.Invoke(c, m.GetParameters().Length == 0 ? null : new object[] { arg });
				if (result is IEnumerator && c is MonoBehaviour) StartCoroutine((MonoBehaviour)c, (IEnumerator)result);
			} catch (TargetInvocationException e) {
				errors.Add(e.InnerException);
				Debug.LogException(e.InnerException);
			}
		}

		internal static IEnumerable<FieldInfo> Fields(Type type) {
			for (Type t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					yield return f;
		}

		/// <summary>As the engine's serializer leaves them: public (or [SerializeField]) arrays, lists, strings and
		/// [Serializable] classes are never null on a component.</summary>
		internal static void Serialize(object o) {
			foreach (FieldInfo f in Fields(o.GetType())) {
				if (!(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.IsNotSerialized || f.IsInitOnly || f.GetValue(o) != null) continue;
				Type t = f.FieldType;
				if (t == typeof(string)) f.SetValue(o, "");
				else if (t.IsArray && t.GetArrayRank() == 1) f.SetValue(o, Array.CreateInstance(t.GetElementType(), 0));
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(o, Activator.CreateInstance(t));
				else if (t.IsClass && t.IsSerializable && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null) {
					object v = Activator.CreateInstance(t);
					f.SetValue(o, v);
					Serialize(v);
				}
			}
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat) {
			invokes.Add(new Invocation { owner = owner, method = method, time = Time.time + time, repeat = repeat });
		}
		internal static void CancelInvoke(MonoBehaviour owner, string method) {
			invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
		}
		internal static bool IsInvoking(MonoBehaviour owner, string method) {
			return invokes.Any(i => i.owner == (object)owner && (method == null || i.method == method));
		}
		static void RunInvokes() {
			foreach (Invocation i in invokes.Where(x => x.time <= Time.time).OrderBy(x => x.time).ToArray()) {
				if (!invokes.Contains(i)) continue;
				if (i.repeat > 0f) i.time += i.repeat; else invokes.Remove(i);
				if (!i.owner.destroyed) Call(i.owner, i.method);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
			Coroutine c = new Coroutine { owner = owner };
			c.stack.Push(routine);
			coroutines.Add(c);
			Step(c);
			return c;
		}
		internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine) {
			foreach (Coroutine c in coroutines.Where(x => x.owner == (object)owner && (routine == null || x.stack.Contains(routine))).ToArray()) {
				c.done = true;
				coroutines.Remove(c);
			}
		}
		static void RunCoroutines() {
			foreach (Coroutine c in coroutines.ToArray()) {
				if (c.done) continue;
				if (c.waitUntil > Time.time) continue;
				if (c.waitFor is Coroutine && !((Coroutine)c.waitFor).done) continue;
				Step(c);
			}
		}
		static void Step(Coroutine c) {
			c.waitFor = null;
			while (c.stack.Count > 0) {
				IEnumerator top = c.stack.Peek();
				bool more;
				try {
					more = top.MoveNext();
				} catch (Exception e) {
					errors.Add(e);
					Debug.LogException(e);
					more = false;
					c.stack.Clear();
					break;
				}
				if (!more) { c.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator) { c.stack.Push((IEnumerator)y); continue; }
				if (y is WaitForSeconds) c.waitUntil = Time.time + ((WaitForSeconds)y).seconds;
				if (y is Coroutine) c.waitFor = y;
				// Any other yielded value, null included, resumes the routine in the next frame's
				// coroutine pass, after that frame's Update; the engine resumes a
				// WaitForEndOfFrame within the same frame instead.
				return;
			}
			c.done = true;
			coroutines.Remove(c);
		}

		static void Triggers() {
			List<Collider2D> colliders = SceneObjects().Where(g => g.activeInHierarchy)
				.SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < colliders.Count; i++) {
				for (int j = i + 1; j < colliders.Count; j++) {
					Collider2D a = colliders[i], b = colliders[j];
					// Neither isTrigger nor any rigidbody is consulted, so every pair of
					// overlapping enabled 2D colliders on different objects gets OnTriggerEnter2D;
					// the engine sends trigger messages only when one of the pair is a trigger and
					// a Rigidbody2D is involved.
					if (a.gameObject == b.gameObject || !Collider2D.Overlap(a, b)) continue;
					now.Add((a, b));
					if (touching.Contains((a, b))) continue;
					Send(a.gameObject, "OnTriggerEnter2D", b);
					Send(b.gameObject, "OnTriggerEnter2D", a);
				}
			}
			// Only entry is reported: a pair that stops overlapping just drops out of the set,
			// with no OnTriggerExit2D, and no OnTriggerStay2D is ever sent.
			touching = now;
		}
		static void Send(GameObject g, string method, object arg) {
			if (g.destroyed || !g.activeInHierarchy) return;
			foreach (Behaviour b in g.components.OfType<MonoBehaviour>().ToArray()) if (b.enabled) Call(b, method, arg);
		}
	}
}
