// Stand-in for the Unity engine's built-in components that the game's scripts call: GUI elements,
// Animator, audio, particles, camera, renderer and material, plain sphere physics and straight-line
// navigation. Nothing is drawn or played; each keeps the state that the scripts set and read.
using System.Collections.Generic;

namespace UnityEngine {
	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class Font : Object { }
	public class GUISkin : Object { }
	public class Shader : Object { }
	public class AudioClip : Object { }

	[System.Serializable]
	public class GUIStyleState {
		public Color textColor;
	}

	[System.Serializable]
	public class GUIStyle {
		public int fontSize;
		public Font font;
		public GUIStyleState normal = new GUIStyleState();
	}

	/// <summary>Immediate-mode GUI calls made from OnGUI; they draw nothing.</summary>
	public static class GUI {
		public static GUISkin skin;
		public static Color color = Color.white;
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical) { return scrollPosition; }
		public static void EndScrollView() { }
		public static void DrawTexture(Rect position, Texture image) { }
		public static void Label(Rect position, string text, GUIStyle style) { }
	}

	public class GUITexture : Behaviour {
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;
		/// <summary>Whether the screen point lies in transform.position (as a fraction of the screen) plus pixelInset.</summary>
		public bool HitTest(Vector3 screenPosition) {
			Vector3 p = transform.position;
			return new Rect(p.x * Screen.width + pixelInset.x, p.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height).Contains(screenPosition);
		}
	}

	public class GUIText : Behaviour {
		public string text = string.Empty;
		public Color color = Color.white;
	}

	public struct AnimatorStateInfo {
		internal string state;
		public bool IsName(string name) { return state == name; }
	}

	public class Animator : Behaviour {
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		string state = string.Empty;
		public float speed = 1;
		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { bool b; return bools.TryGetValue(name, out b) && b; }
		/// <summary>Enters the named state, as an animation would.</summary>
		public void Play(string stateName) { state = stateName; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { state = state }; }
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class ParticleSystem : Component {
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class Camera : Behaviour {
		public float fieldOfView = 60;
		/// <summary>The camera rendering now, set while OnWillRenderObject is sent.</summary>
		public static Camera current { get; internal set; }
	}

	public class Material : Object {
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, Vector3> vectors = new Dictionary<string, Vector3>();
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		public Shader shader;
		public Material() { }
		public Material(Material source) {
			shader = source.shader;
			colors = new Dictionary<string, Color>(source.colors);
			vectors = new Dictionary<string, Vector3>(source.vectors);
			offsets = new Dictionary<string, Vector2>(source.offsets);
		}
		/// <summary>A colour never set reads white.</summary>
		public Color GetColor(string name) { Color c; return colors.TryGetValue(name, out c) ? c : Color.white; }
		public void SetColor(string name, Color value) { colors[name] = value; }
		public Vector3 GetVector(string name) { Vector3 v; vectors.TryGetValue(name, out v); return v; }
		public void SetVector(string name, Vector3 value) { vectors[name] = value; }
		public Vector2 GetTextureOffset(string name) { Vector2 v; offsets.TryGetValue(name, out v); return v; }
		public void SetTextureOffset(string name, Vector2 value) { offsets[name] = value; }
	}

	public class Renderer : Component {
		Material own;
		public Material sharedMaterial;
		/// <summary>This renderer's own copy of its shared material, made on first use.</summary>
		public Material material {
			get {
				if (own == null) own = sharedMaterial == null ? new Material() : new Material(sharedMaterial);
				return own;
			}
		}
	}

	public class Collider : Behaviour {
		public bool isTrigger;
		public float radius = 0.5f;
		internal float worldRadius {
			get {
				Vector3 s = transform.lossyScale;
				return radius * System.Math.Max(System.Math.Abs(s.x), System.Math.Max(System.Math.Abs(s.y), System.Math.Abs(s.z)));
			}
		}
	}
	public class SphereCollider : Collider { }
	public class CapsuleCollider : Collider { }
	public class CharacterController : Collider {
		public void Move(Vector3 motion) { transform.position += motion; }
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
		public bool useGravity = true;
	}

	public struct RaycastHit {
		public Collider collider;
		public Vector3 point;
		public float distance;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics {
		/// <summary>The nearest collider sphere on the ray within maxDistance on the mask's layers; a sphere holding the origin isn't hit.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) {
			hitInfo = new RaycastHit();
			Vector3 d = direction.normalized;
			float best = maxDistance;
			foreach (Collider c in Engine.Colliders()) {
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Vector3 o = origin - c.transform.position;
				float r = c.worldRadius, b = Vector3.Dot(o, d), q = o.sqrMagnitude - r * r;
				if (q <= 0 || b > 0 || b * b < q) continue;
				float t = -b - (float)System.Math.Sqrt(b * b - q);
				if (t > best) continue;
				best = t;
				hitInfo = new RaycastHit { collider = c, distance = t, point = origin + d * t };
			}
			return hitInfo.collider != null;
		}
	}

	public struct NavMeshHit {
		public Vector3 position;
	}

	/// <summary>The whole world is walkable.</summary>
	public static class NavMesh {
		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask) {
			hit = new NavMeshHit { position = sourcePosition };
			return true;
		}
	}

	/// <summary>Walks straight toward its destination at its speed while enabled and not stopped, turning
	/// its object about y toward the way it walks at angularSpeed degrees a second.</summary>
	public class NavMeshAgent : Behaviour {
		public float speed = 3.5f, angularSpeed = 120;
		bool stopped, hasDestination;
		public Vector3 destination { get; private set; }
		public bool SetDestination(Vector3 target) { destination = target; hasDestination = true; return true; }
		public void Stop(bool stopUpdates) { stopped = true; }
		public void Resume() { stopped = false; }
		internal void Walk(float dt) {
			if (stopped || !hasDestination) return;
			Vector3 to = destination - transform.position, flat = new Vector3(to.x, 0, to.z);
			if (speed > 0 && flat.sqrMagnitude > 1e-6f)
				transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(flat), angularSpeed * dt);
			transform.position += to.magnitude <= speed * dt ? to : to.normalized * speed * dt;
		}
	}
}
