// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour and
// MonoBehaviour, with the engine's messages found by name (private ones too), SendMessage, coroutines,
// Instantiate and Destroy. Written from the game's calls; the frame loop that drives it is Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		string objectName = string.Empty;
		internal bool destroyed, pendingDestroy;

		public string name { get { return objectName; } set { objectName = value; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b) {
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return o is Object && this == (Object)o; }
		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>
		/// Only a GameObject can be copied here, since any other Object fails the cast. Unity's
		/// Instantiate also copies a component along with its object and returns the copied
		/// component.
		/// </summary>
		public static Object Instantiate(Object original) {
			GameObject go = (GameObject)original;
			return Clone(go, go.transform.position, go.transform.rotation);
		}
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			return Clone((GameObject)original, position, rotation);
		}

		/// <summary>Copies the object with its children as "NAME(Clone)", points references inside the copy at the copy, then wakes it.</summary>
		static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation) {
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			var map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(original, map);
			copy.name = original.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (Object o in map.Values) {
				if (!(o is Component) || o is Transform) continue;
				for (Type t = o.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						Object v = f.GetValue(o) as Object, n;
						if (!ReferenceEquals(v, null) && map.TryGetValue(v, out n)) f.SetValue(o, n);
					}
			}
			copy.Wake();
			return copy;
		}

		static GameObject CopyTree(GameObject original, Dictionary<Object, Object> map) {
			var copy = new GameObject(original.name);
			copy.layer = original.layer;
			copy.activeSelf = original.activeSelf;
			map[original] = copy;
			map[original.transform] = copy.transform;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localRotation = original.transform.localRotation;
			copy.transform.localScale = original.transform.localScale;
			foreach (Component c in original.components) {
				if (c is Transform) continue;
				// MemberwiseClone copies every field, private and non-serialized ones too, and the
				// copy shares lists and arrays with the original. Unity's Instantiate copies
				// serialized fields and gives the copy its own lists.
				var cc = (Component)c.MemberwiseClone();
				cc.Copied(copy);
				copy.components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in original.transform.children.ToArray()) {
				GameObject cg = CopyTree(child.gameObject, map);
				cg.transform.SetParentLocal(copy.transform);
			}
			return copy;
		}

		/// <summary>The object goes at the end of the frame.</summary>
		public static void Destroy(Object obj) {
			if (IsNull(obj) || obj.pendingDestroy) return;
			obj.pendingDestroy = true;
			Engine.toDestroy.Add(obj);
		}

		/// <summary>
		/// Gives the name alone, while Unity's Object.ToString adds the type in brackets after it.
		/// </summary>
		public override string ToString() { return name; }
	}

	public class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal readonly bool inScene;
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }
		public int layer;
		public bool activeSelf { get; internal set; } = true;
		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		internal bool live { get { return inScene && !destroyed && activeInHierarchy; } }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components) : this(name, true) {
			foreach (Type t in components) AddComponent(t);
		}
		internal GameObject(string name, bool inScene) {
			this.name = name;
			this.inScene = inScene;
			transform = new Transform();
			transform.Attach(this);
			components.Add(transform);
			if (inScene) Engine.objects.Add(this);
		}

		public static GameObject Find(string name) {
			foreach (GameObject go in Engine.objects)
				if (go.name == name && go.live) return go;
			return null;
		}

		public Component AddComponent(Type type) {
			var c = (Component)Activator.CreateInstance(type, true);
			if (c is MonoBehaviour) Serialized(c);
			c.Attach(this);
			components.Add(c);
			if (live) c.Wake();
			return c;
		}
		/// <summary>As the engine's serializer does, public fields left null get an empty array, list or string, or a new serializable object.</summary>
		static void Serialized(Component c) {
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)) {
				Type t = f.FieldType;
				if (f.GetValue(c) != null || typeof(Object).IsAssignableFrom(t)) continue;
				if (t == typeof(string)) f.SetValue(c, string.Empty);
				else if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) || t.IsClass && t.IsDefined(typeof(SerializableAttribute), false))
					f.SetValue(c, Activator.CreateInstance(t));
			}
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type) {
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(string type) {
			foreach (Component c in components)
				if (c.GetType().Name == type && !c.destroyed) return c;
			return null;
		}

		/// <summary>
		/// Only Awake is sent here, and only when the object becomes live. Unity also sends
		/// OnEnable and OnDisable when activity changes.
		/// </summary>
		public void SetActive(bool value) {
			activeSelf = value;
			if (live) Wake();
		}

		/// <summary>Awake for each component of this object and its children that hasn't had it.</summary>
		internal void Wake() {
			if (!live) return;
			foreach (Component c in components.ToArray()) c.Wake();
			foreach (Transform t in transform.children.ToArray()) t.gameObject.Wake();
		}

		/// <summary>Calls the method of that name, public or not, on each component of this object.</summary>
		public void SendMessage(string methodName) { SendMessage(methodName, null); }
		/// <summary>
		/// A name that no component has is ignored silently, whereas Unity by default logs an error
		/// that the message has no receiver.
		/// </summary>
		public void SendMessage(string methodName, object value) {
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour && !c.destroyed) ((MonoBehaviour)c).Call(methodName, value);
		}
	}

	public class Component : Object {
		GameObject owner;
		internal bool awoken;
		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		internal void Attach(GameObject go) { owner = go; name = go.name; }
		internal virtual void Copied(GameObject go) { Attach(go); awoken = false; destroyed = false; pendingDestroy = false; }
		internal virtual void Wake() { awoken = true; }
		public Component GetComponent(Type type) { return owner.GetComponent(type); }
		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public Component GetComponent(string type) { return owner.GetComponent(type); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public sealed class Coroutine {
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal float resumeAt;
		internal int resumeFrame;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		internal override void Copied(GameObject go) { base.Copied(go); started = false; }
		internal override void Wake() {
			if (awoken) return;
			awoken = true;
			Call("Awake", null);
		}

		internal static MethodInfo Find(Type type, string name) {
			string key = type.FullName + ":" + name;
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && mi.GetParameters().Length <= 1) { m = mi; break; }
			methods[key] = m;
			return m;
		}

		internal object Call(string name, object arg) {
			MethodInfo m = Find(GetType(), name);
			if (m == null) return null;
			// An exception in the called method is rethrown to the caller, whereas Unity logs
			// exceptions thrown from its messages and carries on.
			try {
				return m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { arg });
			} catch (TargetInvocationException e) {
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}

		public Coroutine StartCoroutine(IEnumerator routine) {
			var co = new Coroutine { routine = routine, owner = this };
			if (Engine.Step(co)) Engine.coroutines.Add(co);
			return co;
		}
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value) {
			// The engine only reports a name that no method has.
			var routine = Call(methodName, value) as IEnumerator;
			return routine == null ? null : StartCoroutine(routine);
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute {
		/// <summary>
		/// The type argument is ignored, so AddComponent adds no required component, unlike Unity,
		/// which adds it alongside.
		/// </summary>
		public RequireComponent(Type type) { }
	}
}
