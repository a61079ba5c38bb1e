// Stand-in for the game engine (UnityEngine): objects, the object tree and components. Path lookups and
// GetComponent make the unwritten scene's blank objects and components, as DESIGN.md says.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		string objectName = "";
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b) {
			if (IsNull(a)) return IsNull(b);
			return !IsNull(b) && ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o) || (o == null && destroyed); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static Object Instantiate(Object original) {
			GameObject go = original as GameObject;
			if (go != null) return go.Clone(null);
			Component c = original as Component;
			if (c != null) return c.gameObject.Clone(null).GetComponent(c.GetType());
			return (Object)original.MemberwiseClone();
		}
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			Object o = Instantiate(original);
			Transform t = o is GameObject ? ((GameObject)o).transform : o is Component ? ((Component)o).transform : null;
			if (t != null) { t.position = position; t.rotation = rotation; }
			return o;
		}

		public static void Destroy(Object o) { Destroy(o, 0f); }
		public static void Destroy(Object o, float t) { if (!IsNull(o)) Host.ScheduleDestroy(o, t); }
		public static void DestroyImmediate(Object o) { if (!IsNull(o)) Host.DestroyNow(o); }
		/// <summary>
		/// Unity's DontDestroyOnLoad acts only on root objects and warns for others, while here a
		/// child object marks its whole root to be kept.
		/// </summary>
		public static void DontDestroyOnLoad(Object o) {
			GameObject go = o as GameObject ?? (o is Component ? ((Component)o).gameObject : null);
			if (go != null) go.transform.root.gameObject.keep = true;
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
		public static Object[] FindObjectsOfType(Type type) {
			return Host.SceneObjects().Where(g => g.activeInHierarchy)
				.SelectMany(g => type == typeof(GameObject) ? new Object[] { g } : g.components.Where(c => type.IsInstanceOfType(c)).Cast<Object>())
				.ToArray();
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool self = true;
		internal bool inScene = true;
		internal bool keep;
		Transform trans;

		/// <summary>
		/// Any string is accepted as a tag here, unlike Unity, which throws when a tag that is not
		/// defined is set.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) { Build(name, true); }
		public GameObject(string name, params Type[] types) : this(name) {
			foreach (Type t in types) AddComponent(t);
		}
		internal GameObject(string name, bool inScene) { Build(name, inScene); }

		void Build(string name, bool scene) {
			this.name = name;
			inScene = scene;
			trans = new Transform();
			trans.Attach(this);
			components.Add(trans);
			if (scene) Host.AddRoot(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return trans; } }
		public bool activeSelf { get { return self; } }
		public bool activeInHierarchy { get { return self && !destroyed && (trans.parent == null ? inScene : trans.parent.gameObject.activeInHierarchy); } }
		[Obsolete] public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public void SetActive(bool value) {
			if (self == value) return;
			bool was = activeInHierarchy;
			self = value;
			if (was != activeInHierarchy) Host.ActivationChanged(this, !was);
		}
		[Obsolete] public void SetActiveRecursively(bool value) {
			foreach (Transform t in trans.children.ToArray()) t.gameObject.SetActiveRecursively(value);
			SetActive(value);
		}


		public Component AddComponent(Type type) {
			Component c = (Component)Activator.CreateInstance(type);
			Host.Serialize(c);
			c.Attach(this);
			components.Add(c);
			if (activeInHierarchy) Host.Awaken(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		/// <summary>Finds a component of the type; where the unwritten scene has none, adds one (concrete types).</summary>
		public Component GetComponent(Type type) {
			Component c = components.FirstOrDefault(x => type.IsInstanceOfType(x) && !x.destroyed);
			// Unity returns null when no component of the type is attached, while here a concrete
			// component type is added and awakened instead, so the result is null only for
			// abstract, interface or non-component types.
			if (c == null && !type.IsAbstract && !type.IsInterface && typeof(Component).IsAssignableFrom(type)) c = AddComponent(type);
			return c;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public T[] GetComponents<T>() { return components.Where(x => x is T && !x.destroyed).Cast<T>().ToArray(); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) {
			List<T> found = new List<T>();
			Collect(found, includeInactive);
			return found.ToArray();
		}
		void Collect<T>(List<T> found, bool includeInactive) {
			if (!includeInactive && !activeInHierarchy) return;
			found.AddRange(GetComponents<T>());
			foreach (Transform t in trans.children.ToArray()) t.gameObject.Collect(found, includeInactive);
		}

		public void SendMessage(string method) { SendMessage(method, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string method, object value) { SendMessage(method, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string method, SendMessageOptions options) { SendMessage(method, null, options); }
		/// <summary>Calls the method of that name, of any visibility, on every script of the object.</summary>
		public void SendMessage(string method, object value, SendMessageOptions options) {
			bool received = false;
			foreach (Component c in components.ToArray()) {
				if (!(c is MonoBehaviour) || c.destroyed) continue;
				MethodInfo m = Host.FindMethod(c.GetType(), method, value);
				if (m == null) continue;
				received = true;
				m.Invoke(c, m.GetParameters().Length == 0 ? null : new object[] { value });
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + method + " has no receiver! (" + name + ")");
		}

		/// <summary>Finds an object by name or path; a path below an existing root creates its missing elements.</summary>
		public static GameObject Find(string path) {
			string[] parts = path.Trim('/').Split('/');
			GameObject root = Host.SceneObjects().FirstOrDefault(g => g.transform.parent == null && g.name == parts[0] && g.activeInHierarchy);
			if (root == null && parts.Length == 1)
				root = Host.SceneObjects().FirstOrDefault(g => g.name == parts[0] && g.activeInHierarchy);
			if (root == null) return null;
			// Unity returns null when any element of the path is missing, while here the lookup
			// below the root fills the gap with blank objects.
			return parts.Length == 1 ? root : root.transform.Find(string.Join("/", parts.Skip(1))).gameObject;
		}

		/// <summary>Copies the object with its children and its components' fields.</summary>
		internal GameObject Clone(Transform parent) {
			// The copy keeps the original's name here, unlike Unity, which appends "(Clone)" to
			// the name of an instantiated object.
			GameObject copy = new GameObject(name, parent == null);
			copy.tag = tag;
			copy.layer = layer;
			copy.self = self;
			Dictionary<object, object> map = new Dictionary<object, object>();
			CloneTree(copy, map);
			copy.trans.localPosition = trans.localPosition;
			copy.trans.localRotation = trans.localRotation;
			copy.trans.localScale = trans.localScale;
			if (parent != null) copy.trans.SetParent(parent, false);
			copy.Fix(map);
			if (copy.activeInHierarchy) Host.ActivationChanged(copy, true);
			return copy;
		}
		void CloneTree(GameObject copy, Dictionary<object, object> map) {
			map[this] = copy;
			map[trans] = copy.trans;
			foreach (Component c in components) {
				if (c is Transform || c.destroyed) continue;
				Component cc = (Component)Activator.CreateInstance(c.GetType());
				foreach (FieldInfo f in Host.Fields(c.GetType())) f.SetValue(cc, f.GetValue(c));
				cc.Attach(copy);
				copy.components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform t in trans.children) {
				GameObject child = new GameObject(t.gameObject.name, false);
				child.tag = t.gameObject.tag;
				child.layer = t.gameObject.layer;
				child.self = t.gameObject.self;
				child.inScene = true;
				child.trans.parentTransform = copy.trans;
				copy.trans.children.Add(child.trans);
				child.trans.localPosition = t.localPosition;
				child.trans.localRotation = t.localRotation;
				child.trans.localScale = t.localScale;
				t.gameObject.CloneTree(child, map);
			}
		}
		/// <summary>Points the copied fields that referred inside the original at the copies.</summary>
		void Fix(Dictionary<object, object> map) {
			foreach (Component c in components) {
				if (c is Transform) continue;
				foreach (FieldInfo f in Host.Fields(c.GetType())) {
					object v = f.GetValue(c);
					object mapped;
					if (v != null && map.TryGetValue(v, out mapped)) f.SetValue(c, mapped);
				}
			}
			foreach (Transform t in trans.children) t.gameObject.Fix(map);
		}
	}

	public class Component : Object
	{
		GameObject owner;

		internal void Attach(GameObject go) { owner = go; }

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		public Component GetComponent(Type type) { return owner.GetComponent(type); }
		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
		public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return owner.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage(string method) { owner.SendMessage(method); }
		public void SendMessage(string method, object value) { owner.SendMessage(method, value); }
		public void SendMessage(string method, object value, SendMessageOptions options) { owner.SendMessage(method, value, options); }
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get { return parentTransform; } set { SetParent(value, true); } }
		public int childCount { get { return children.Count; } }
		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays) {
			Vector3 pos = position;
			Quaternion rot = rotation;
			bool was = gameObject.activeInHierarchy;
			if (parentTransform != null) parentTransform.children.Remove(this);
			else Host.RemoveRoot(gameObject);
			parentTransform = p;
			if (p != null) p.children.Add(this);
			else { gameObject.inScene = true; Host.AddRoot(gameObject); }
			// Only world position and rotation are restored here, unlike Unity, which also adjusts
			// localScale so the world scale stays the same under the new parent.
			if (worldPositionStays) { position = pos; rotation = rot; }
			if (was != gameObject.activeInHierarchy) Host.ActivationChanged(gameObject, !was);
		}

		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}
		public Quaternion rotation {
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}
		public Vector3 lossyScale { get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); } }

		public Vector3 TransformPoint(Vector3 p) {
			Vector3 inParent = localRotation * Vector3.Scale(localScale, p) + localPosition;
			return parentTransform == null ? inParent : parentTransform.TransformPoint(inParent);
		}
		public Vector3 InverseTransformPoint(Vector3 p) {
			Vector3 inParent = parentTransform == null ? p : parentTransform.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(localRotation) * (inParent - localPosition);
			return new Vector3(Divide(v.x, localScale.x), Divide(v.y, localScale.y), Divide(v.z, localScale.z));
		}
		static float Divide(float a, float b) { return b == 0f ? 0f : a / b; }


		/// <summary>Finds a child by path; each missing element of the unwritten scene is made as a blank active object.</summary>
		public Transform Find(string path) {
			Transform t = this;
			foreach (string part in path.Split('/')) {
				if (part.Length == 0) continue;
				Transform next = t.children.FirstOrDefault(c => c.gameObject.name == part && !c.gameObject.destroyed);
				// Unity returns null for a missing child, while here a blank active child of that
				// name is made and attached, so the result is never null.
				if (next == null) {
					GameObject blank = new GameObject(part, false);
					next = blank.transform;
					next.parentTransform = t;
					t.children.Add(next);
					blank.inScene = true;
				}
				t = next;
			}
			return t;
		}
		[Obsolete] public Transform FindChild(string path) { return Find(path); }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled {
			get { return isEnabled; }
			set {
				if (isEnabled == value) return;
				isEnabled = value;
				if (gameObject.activeInHierarchy && awoken) Host.Call(this, value ? "OnEnable" : "OnDisable");
			}
		}
		public bool isActiveAndEnabled { get { return isEnabled && gameObject.activeInHierarchy; } }
		internal bool awoken;
		internal bool started;
	}

	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string method, float time) { Host.AddInvoke(this, method, time, -1f); }
		public void InvokeRepeating(string method, float time, float repeatRate) { Host.AddInvoke(this, method, time, repeatRate); }
		public void CancelInvoke() { Host.CancelInvoke(this, null); }
		public void CancelInvoke(string method) { Host.CancelInvoke(this, method); }
		public bool IsInvoking() { return Host.IsInvoking(this, null); }
		public bool IsInvoking(string method) { return Host.IsInvoking(this, method); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		internal float waitUntil;
		internal object waitFor;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
}
