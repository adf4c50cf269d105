// Builds the named objects that the scripts look up, and plays the engine's part for the tests.
using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Scene {
	public static void New(int seed = 1) {
		Engine.Reset();
		PreviewLabs.PlayerPrefs.DeleteAll();
		UnityEngine.Random.InitState(seed);
	}

	public static GameObject Obj(string name, params Type[] types) { return new GameObject(name, types); }
	public static T Add<T>(string name) where T : Component { return Obj(name, typeof(T)).GetComponent<T>(); }

	public static GameObject Child(GameObject parent, string name, params Type[] types) {
		var go = Obj(name);
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		foreach (Type t in types) go.AddComponent(t);
		return go;
	}

	/// <summary>A chara root as the enemies and the Player carry it.</summary>
	public static chara Chara(string name, int attribute, Vector3 pos, params Type[] more) {
		var go = Obj(name, typeof(CharacterController), typeof(CharacterMotorZ), typeof(ImpactReceiver), typeof(Animator), typeof(NavMeshAgent));
		go.transform.position = pos;
		foreach (Type t in more) go.AddComponent(t);
		chara c = go.AddComponent<chara>();
		c.name = name;
		c.attribute = attribute;
		return c;
	}

	/// <summary>The Player, in the city (no footsteps, no cameras) unless field is set.</summary>
	public static chara Player(Vector3 pos, bool field = false) {
		chara c = Chara("Player", 0, pos, typeof(player));
		c.forcity = !field;
		return c;
	}

	public static log Log() { return Obj("log", typeof(GUIText), typeof(log)).GetComponent<log>(); }

	/// <summary>An enemy root with its behaviour on the child "Mesh", and a notice trigger of the given radius.</summary>
	public static T Enemy<T>(Vector3 pos, float yaw, float notice = 0) where T : Component { return (T)Enemy(typeof(T), pos, yaw, notice); }

	public static Component Enemy(Type type, Vector3 pos, float yaw, float notice = 0) {
		chara c = Chara("enemy", 1, pos);
		c.transform.rotation = Quaternion.Euler(0, yaw, 0);
		GameObject mesh = Child(c.gameObject, "Mesh");
		if (notice > 0) {
			var sc = mesh.AddComponent<SphereCollider>();
			sc.isTrigger = true;
			sc.radius = notice;
		}
		return mesh.AddComponent(type);
	}

	/// <summary>The chara and Animator on the root of an enemy whose behaviour sits on a child.</summary>
	public static chara Root(Component behaviour) { return behaviour.transform.parent.GetComponent<chara>(); }
	public static Animator Anim(Component behaviour) { return behaviour.transform.parent.GetComponent<Animator>(); }

	public static GameObject Prefab(string name, params Type[] types) { return Engine.Prefab(name, types); }

	/// <summary>A melee blow: a trigger sphere with a damageball.</summary>
	public static GameObject Ball(float radius = 1, int basedamage = 0) {
		GameObject b = Prefab("attackball", typeof(SphereCollider), typeof(damageball));
		b.GetComponent<SphereCollider>().isTrigger = true;
		b.GetComponent<SphereCollider>().radius = radius;
		b.GetComponent<damageball>().basedamage = basedamage;
		return b;
	}

	public static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f) {
		Assert.True((expected - actual).magnitude < tolerance, expected + " vs " + actual);
	}

	public static void Frames(int n) { for (int i = 0; i < n; i++) Engine.Frame(); }

	/// <summary>Runs frames until the condition holds after one, at most max seconds; the seconds it took.</summary>
	public static float Until(Func<bool> condition, float max = 30, float frameTime = 1 / 60f) {
		float start = Time.time;
		while (!condition()) {
			Assert.True(Time.time - start < max, "timed out");
			Engine.Frame(frameTime);
		}
		return Time.time - start;
	}

	/// <summary>A GUI button of 40 pixels around the screen point (x, y), given as fractions of the screen.</summary>
	public static GUITexture Button(string name, float x, float y) {
		var b = Add<GUITexture>(name);
		b.transform.position = new Vector3(x, y, 0);
		b.pixelInset = new Rect(-20, -20, 40, 40);
		return b;
	}

	/// <summary>One frame with a touch at the screen point of the button, in the given phase.</summary>
	public static void Tap(GUITexture button, TouchPhase phase = TouchPhase.Ended) {
		Vector3 p = button.transform.position;
		Touch(new Vector2(p.x * Screen.width, p.y * Screen.height), phase);
	}

	public static void Touch(Vector2 point, TouchPhase phase = TouchPhase.Ended) {
		Input.Feed(false, new Touch { position = point, phase = phase });
		Engine.Frame();
		Input.Feed(false);
	}
}
