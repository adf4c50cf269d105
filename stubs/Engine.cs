// Stand-in for the Unity engine's player loop, with Time, Input, Screen, Application, Resources and WWW.
// The example and the tests play the engine's part through Engine: they build the scene, feed touches,
// and run frames. Engine and the members marked "stand-in only" have no match in the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Object> toDestroy = new List<Object>();
		static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static float fixedTime;

		/// <summary>Empties the scene and sets time, input, screen and settings back.</summary>
		public static void Reset() {
			objects.Clear();
			coroutines.Clear();
			toDestroy.Clear();
			touching.Clear();
			fixedTime = 0;
			Time.time = 0;
			Time.frameCount = 0;
			Time.timeScale = 1;
			Input.Feed(false);
			Screen.SetResolution(1280, 720, true);
			Application.loadedLevelName = string.Empty;
			Camera.current = null;
		}

		/// <summary>An object outside the scene, as a prefab is: it wakes and runs only as a clone.</summary>
		public static GameObject Prefab(string name, params Type[] components) {
			var go = new GameObject(name, false);
			foreach (Type t in components) go.AddComponent(t);
			return go;
		}

		/// <summary>Runs frames for the given seconds of unscaled time.</summary>
		public static void Run(float seconds, float frameTime = 1 / 60f) {
			for (float t = 0; t < seconds - 1e-4f; t += frameTime) Frame(frameTime);
		}

		/// <summary>One frame: Start, fixed steps with physics, Update, coroutines, agents, LateUpdate, OnGUI, rendering.</summary>
		public static void Frame(float frameTime = 1 / 60f) {
			float dt = frameTime * Time.timeScale;
			Time.time += dt;
			Time.frameCount++;
			fixedTime += dt;
			while (fixedTime >= Time.fixedDeltaTime - 1e-5f) {
				fixedTime -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				StartAll();
				Each("FixedUpdate");
				foreach (Rigidbody b in Live<Rigidbody>()) {
					if (b.useGravity) b.velocity += new Vector3(0, -9.81f, 0) * Time.fixedDeltaTime;
					b.transform.position += b.velocity * Time.fixedDeltaTime;
				}
				Triggers();
			}
			Time.deltaTime = dt;
			StartAll();
			Each("Update");
			foreach (Coroutine co in coroutines.ToArray())
				if (co.owner.destroyed || !co.owner.gameObject.live) coroutines.Remove(co);
				else if (Time.frameCount >= co.resumeFrame && Time.time >= co.resumeAt - 1e-5f && !Step(co)) coroutines.Remove(co);
			foreach (NavMeshAgent a in Live<NavMeshAgent>()) a.Walk(dt);
			Each("LateUpdate");
			Each("OnGUI");
			foreach (Camera cam in Live<Camera>()) {
				Camera.current = cam;
				foreach (Renderer r in Live<Renderer>()) r.gameObject.SendMessage("OnWillRenderObject");
			}
			Camera.current = null;
			Flush();
		}

		static IEnumerable<T> Live<T>() where T : Component {
			return objects.Where(o => o.live).SelectMany(o => o.components).OfType<T>()
				.Where(c => !(c is Behaviour) || ((Behaviour)(Component)c).enabled).ToArray();
		}

		static void StartAll() {
			foreach (MonoBehaviour b in Live<MonoBehaviour>())
				if (!b.started && !b.destroyed) { b.started = true; b.Call("Start", null); }
		}

		static void Each(string message) {
			foreach (MonoBehaviour b in Live<MonoBehaviour>())
				if (b.started && !b.destroyed && b.enabled && b.gameObject.live) b.Call(message, null);
		}

		/// <summary>Runs a coroutine to its next yield; false once it has ended.</summary>
		internal static bool Step(Coroutine co) {
			if (!co.routine.MoveNext()) return false;
			var wait = co.routine.Current as WaitForSeconds;
			co.resumeAt = wait != null ? Time.time + wait.seconds : 0;
			co.resumeFrame = Time.frameCount + 1;
			return true;
		}

		/// <summary>Spheres overlapping where one is a trigger: OnTriggerEnter once, then OnTriggerStay each fixed step, to both.</summary>
		static void Triggers() {
			Collider[] all = Live<Collider>().ToArray();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Length; i++)
				for (int j = i + 1; j < all.Length; j++) {
					Collider a = all[i], b = all[j];
					if ((!a.isTrigger && !b.isTrigger) || a.gameObject == b.gameObject) continue;
					float r = a.worldRadius + b.worldRadius;
					if ((a.transform.position - b.transform.position).sqrMagnitude >= r * r) continue;
					now.Add((a, b));
				}
			foreach (var pair in now) {
				if (!touching.Contains(pair)) Send(pair, "OnTriggerEnter");
				Send(pair, "OnTriggerStay");
			}
			touching.Clear();
			touching.UnionWith(now);
		}

		static void Send((Collider, Collider) pair, string message) {
			if (pair.Item1.gameObject.live && pair.Item2.enabled) pair.Item1.gameObject.SendMessage(message, pair.Item2);
			if (pair.Item2.gameObject.live && pair.Item1.enabled) pair.Item2.gameObject.SendMessage(message, pair.Item1);
		}

		internal static IEnumerable<Collider> Colliders() { return Live<Collider>(); }

		/// <summary>Destroys what Destroy marked: OnDestroy, then the object is gone and compares equal to null.</summary>
		static void Flush() {
			while (toDestroy.Count > 0) {
				Object o = toDestroy[0];
				toDestroy.RemoveAt(0);
				if (o is GameObject) Remove((GameObject)o);
				else {
					var c = (Component)o;
					if (c is MonoBehaviour && c.awoken) ((MonoBehaviour)c).Call("OnDestroy", null);
					c.gameObject.components.Remove(c);
					c.destroyed = true;
				}
			}
		}

		static void Remove(GameObject go) {
			if (go.destroyed) return;
			foreach (Transform t in go.transform.children.ToArray()) Remove(t.gameObject);
			foreach (Component c in go.components.ToArray()) {
				if (c is MonoBehaviour && c.awoken) ((MonoBehaviour)c).Call("OnDestroy", null);
				c.destroyed = true;
			}
			go.transform.SetParentLocal(null);
			objects.Remove(go);
			go.destroyed = true;
		}
	}

	public static class Time {
		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime { get { return 0.02f; } }
		public static float timeScale = 1;
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	public static class Input {
		public static Touch[] touches { get; private set; } = new Touch[0];
		public static bool anyKey { get; private set; }
		public static int touchCount { get { return touches.Length; } }
		/// <summary>Stand-in only: the touches and keys of the frames to come, fed by the example or a test.</summary>
		public static void Feed(bool keyHeld, params Touch[] touchesNow) { anyKey = keyHeld; touches = touchesNow; }
		public static Touch GetTouch(int index) { return touches[index]; }
	}

	public static class Screen {
		public static int width { get; private set; } = 1280;
		public static int height { get; private set; } = 720;
		public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
	}

	public static class Application {
		/// <summary>A setting: the folder that holds the game's assets folder.</summary>
		public static string dataPath = AppContext.BaseDirectory;
		/// <summary>The scene last asked for: scenes are not rebuilt here.</summary>
		public static string loadedLevelName { get; internal set; } = string.Empty;
		public static void LoadLevel(string name) { loadedLevelName = name; }
	}

	public class TextAsset : Object {
		public string text { get; internal set; }
	}

	public static class Resources {
		/// <summary>A setting: the game's Resources folder, copied beside the game's assembly.</summary>
		public static string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		/// <summary>Text as TextAsset, images as Texture2D, a .prefab file (lines of "NAME: Component ...", the first the root, the rest its children, each followed by its "Component.member = value" lines) as a GameObject. The path ends at a NUL, as in native code.</summary>
		public static Object Load(string path, Type type) {
			int nul = path.IndexOf('\0');
			if (nul >= 0) path = path.Substring(0, nul);
			string dir = Path.Combine(folder, Path.GetDirectoryName(path) ?? string.Empty);
			string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
			if (file == null) return null;
			Object asset;
			if (!loaded.TryGetValue(file, out asset)) {
				string ext = Path.GetExtension(file).ToLowerInvariant();
				if (ext == ".png" || ext == ".jpg") asset = new Texture2D();
				else if (ext == ".prefab") asset = LoadPrefab(File.ReadAllLines(file), Path.GetFileName(path));
				else asset = new TextAsset { text = File.ReadAllText(file) };
				asset.name = Path.GetFileName(path);
				loaded[file] = asset;
			}
			return type.IsInstanceOfType(asset) ? asset : null;
		}

		static GameObject LoadPrefab(string[] lines, string name) {
			GameObject root = null, go = null;
			foreach (string line in lines) {
				if (line.Contains('=')) { SetValue(go, line.Split('=')); continue; }
				if (!line.Contains(':')) continue;
				string[] parts = line.Split(':');
				Type[] types = parts[1].Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(FindType).ToArray();
				go = Engine.Prefab(root == null ? name : parts[0].Trim(), types);
				if (root == null) root = go;
				else go.transform.SetParentLocal(root.transform);
			}
			return root;
		}

		/// <summary>A line "Component.member = value" under an object: an int, float or bool, or a Vector3 or Rect as numbers apart.</summary>
		static void SetValue(GameObject go, string[] parts) {
			string[] member = parts[0].Trim().Split('.');
			Component c = go.GetComponent(member[0]);
			FieldInfo f = c.GetType().GetField(member[1]);
			PropertyInfo p = c.GetType().GetProperty(member[1]);
			Type t = f != null ? f.FieldType : p.PropertyType;
			float[] v = t == typeof(Vector3) || t == typeof(Rect) ? parts[1].Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(n => float.Parse(n, CultureInfo.InvariantCulture)).ToArray() : null;
			object value = t == typeof(Vector3) ? new Vector3(v[0], v[1], v[2]) : t == typeof(Rect) ? new Rect(v[0], v[1], v[2], v[3]) : Convert.ChangeType(parts[1].Trim(), t, CultureInfo.InvariantCulture);
			if (f != null) f.SetValue(c, value); else p.SetValue(c, value);
		}

		static Type FindType(string name) {
			foreach (var asm in AppDomain.CurrentDomain.GetAssemblies()) {
				Type t = asm.GetType(name) ?? asm.GetType("UnityEngine." + name);
				if (t != null) return t;
			}
			throw new TypeLoadException(name);
		}
	}

	public class WaitForSeconds {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>Reads a file:// or jar:file://PATH!/assets/NAME address as the file PATH/assets/NAME.</summary>
	public class WWW : IDisposable {
		public string text { get; private set; }
		public WWW(string url) {
			string file = url.Replace("jar:file://", string.Empty).Replace("file://", string.Empty).Replace("!/assets/", "/assets/");
			text = File.Exists(file) ? File.ReadAllText(file) : string.Empty;
		}
		/// <summary>The file is read whole at once, so nothing is held.</summary>
		public void Dispose() { }
	}
}
