/*
 * Exercises two bosses, Rockman and theo, by building small scenes with the Scene helpers and
 * advancing Engine by frames or seconds. Each test then checks arm and laser poses, colliders,
 * sounds, spawned clones and player HP at set moments. Each test calls Scene.New before Rock or
 * Theo assembles the boss's parts. Scene.Until's result is compared as a time at one decimal
 * place, so an expected 2 accepts 1.95 to 2.05.
 */
using UnityEngine;
using Xunit;

public class BossTests {
	/// <summary>
	/// The body is yawed 180 degrees so that later checks can see it swing to 140 or 220 and come
	/// back. Both arm colliders start off so that a press can be seen turning one on. armreachROTA
	/// of 20 is the tilt a pressed arm reaches.
	/// </summary>
	static Rockman Rock() {
		GameObject body = Scene.Obj("body");
		body.transform.rotation = Quaternion.Euler(0, 180, 0);
		Rockman r = Scene.Child(body, "brain", typeof(Rockman)).GetComponent<Rockman>();
		r.armR = Scene.Child(body, "armR", typeof(SphereCollider), typeof(AudioSource));
		r.armL = Scene.Child(body, "armL", typeof(SphereCollider), typeof(AudioSource));
		r.armR.GetComponent<SphereCollider>().enabled = r.armL.GetComponent<SphereCollider>().enabled = false;
		r.shockR = Scene.Add<AudioSource>("shockR");
		r.shockL = Scene.Add<AudioSource>("shockL");
		r.ShotAudio = Scene.Add<AudioSource>("shotaudio");
		r.headshot = Scene.Prefab("headshot");
		r.headshotplace = Scene.Child(body, "headshotplace").transform;
		r.headshotplace.localPosition = new Vector3(0, 5, 0);
		r.armreachROTA = 20;
		r.actionready = false;
		return r;
	}

	[Fact]
	public void RockmanWaitsTwoSecondsThenPicksItsNextActionAtRandom() {
		Scene.New();
		Rockman r = Rock();
		r.nowaction = 0;
		// actionready must come 1.95 to 2.05 s in. One frame later it must be cleared again, and
		// the chosen action must lie in 0..4, both ends included.
		Assert.Equal(2, Scene.Until(() => r.actionready), 1);
		Scene.Frames(1);
		Assert.False(r.actionready);
		Assert.InRange(r.nowaction, 0, 4);
	}

	[Fact]
	public void RockmanPressesOneArmWhileTheBodySwingsTowardItThenTurnsBoth() {
		// Action 1 presses the right arm and action 2 the left. The body turns 40 degrees toward
		// that arm: from 180 to 140 for the right, to 220 for the left.
		foreach (int action in new[] { 1, 2 }) {
			Scene.New();
			Rockman r = Rock();
			r.nowaction = action;
			GameObject arm = action == 1 ? r.armR : r.armL;
			Transform body = r.transform.parent;
			Scene.Frames(4);
			Assert.True(arm.GetComponent<SphereCollider>().enabled);
			Assert.True(arm.GetComponent<AudioSource>().isPlaying);
			// Precision 2 means the tilt must round to 20.00, so it must lie within 0.005 degrees
			// of 20.
			Assert.Equal(20, arm.transform.localEulerAngles.x, 2);
			Scene.Frames(1);
			Assert.True((action == 1 ? r.shockR : r.shockL).isPlaying);
			Scene.Frames(10);
			Assert.Equal(action == 1 ? 140 : 220, body.eulerAngles.y, 2);
			// After the arm is held for a second, four frames lower it and switch its collider
			// off. Eight more frames bring the body back to 180, and actionready follows 0.6 to
			// 0.9 s later.
			Engine.Run(1);
			Scene.Frames(4);
			Assert.False(arm.GetComponent<SphereCollider>().enabled);
			Assert.Equal(0, arm.transform.localEulerAngles.x, 2);
			Scene.Frames(8);
			Assert.Equal(180, body.eulerAngles.y, 2);
			Assert.InRange(Scene.Until(() => r.actionready), 0.6f, 0.9f);
			// Two trap shots after the press: the arms slide 1000 steps out and back to their start.
			for (int shot = 0; shot < 2; shot++) {
				r.actionready = false;
				r.nowaction = 3;
				Scene.Until(() => r.actionready, 60);
				Scene.Near(Vector3.zero, r.armR.transform.position, 0.001f);
				Scene.Near(Vector3.zero, r.armL.transform.position, 0.001f);
			}
		}
	}

	[Fact]
	public void RockmanSlidesBothArmsOutFiresTheHeadShotAndSlidesThemBack() {
		Scene.New();
		Rockman r = Rock();
		r.nowaction = 3;
		// With shotarmmovespeed 1, each frame moves the arms one unit, so 11 frames put both at
		// world z 11.
		r.shotarmmovespeed = 1;
		Scene.Frames(11);
		Assert.Equal(11, r.armR.transform.position.z, 2);
		Assert.Equal(11, r.armL.transform.position.z, 2);
		Assert.Equal(0.5f, Scene.Until(() => r.ShotAudio.isPlaying), 1);
		// Vector3 equality goes through the stub's tolerant Equals, so the clone must lie within
		// about 1e-5 of (0, 5, 0). That is headshotplace's local offset, which the body's yaw
		// leaves unchanged.
		Assert.Equal(new Vector3(0, 5, 0), GameObject.Find("headshot(Clone)").transform.position);
		Scene.Until(() => r.actionready);
		Assert.Equal(0, r.armR.transform.position.z, 2);
		Assert.Equal(180, r.transform.parent.eulerAngles.y, 2);
	}

	[Fact]
	public void RockmanPressesBothArmsAtOnceWithTheBodyStill() {
		Scene.New();
		Rockman r = Rock();
		// Action 4 presses both arms together. After five frames both are tilted 20 and both shock
		// sounds play, yet ten frames later the body yaw is still 180, and 1.2 s later both arms
		// are level again.
		r.nowaction = 4;
		Scene.Frames(5);
		Assert.True(r.armR.GetComponent<SphereCollider>().enabled && r.armL.GetComponent<SphereCollider>().enabled);
		Assert.Equal(20, r.armR.transform.localEulerAngles.x, 2);
		Assert.Equal(20, r.armL.transform.localEulerAngles.x, 2);
		Assert.True(r.shockR.isPlaying && r.shockL.isPlaying);
		Scene.Frames(10);
		Assert.Equal(180, r.transform.parent.eulerAngles.y, 2);
		Engine.Run(1.2f);
		Assert.Equal(0, r.armL.transform.localEulerAngles.x, 2);
		Assert.Equal(0, r.armR.transform.localEulerAngles.x, 2);
	}

	static theo Theo(out chara pl) {
		// The player stands 20 units down -z from the boss at the origin. The laser starts with
		// zero x scale so that its growth to 0.1 can be measured.
		pl = Scene.Player(new Vector3(0, 0, -20));
		chara boss = Scene.Chara("theo", 1, Vector3.zero);
		theo t = Scene.Child(boss.gameObject, "brain", typeof(theo)).GetComponent<theo>();
		t.shotplace = Scene.Child(boss.gameObject, "shotplace").transform;
		t.shotplace.localPosition = new Vector3(0, 3, 0);
		t.shot = Scene.Prefab("shot", typeof(SphereCollider), typeof(cannon));
		t.shot.GetComponent<SphereCollider>().isTrigger = true;
		t.thc = Scene.Child(boss.gameObject, "charge", typeof(theo_charge), typeof(AudioSource), typeof(ParticleSystem)).GetComponent<theo_charge>();
		t.thc.th = t;
		t.thc.laser = Scene.Child(boss.gameObject, "laser", typeof(AudioSource));
		t.thc.laser.transform.localScale = new Vector3(0, 1, 0);
		t.thc.hit = t.thc.laser.AddComponent<CapsuleCollider>();
		t.thc.hit.enabled = false;
		return t;
	}

	[Fact]
	public void TheoFiresACannonFromItsShotplaceAtThePlayerFor85() {
		Scene.New(3);
		chara pl;
		theo t = Theo(out pl);
		GameObject shot = null;
		// At 0.02 s a frame, the search gives up after 2000 frames, or 40 s. If no shot has
		// appeared by then, shot stays null and the next line throws.
		for (int i = 0; i < 2000 && shot == null; i++) {
			Engine.Frame(0.02f);
			shot = GameObject.Find("shot(Clone)");
		}
		Assert.Equal(new Vector3(0, 3, 0), shot.transform.position);
		Engine.Run(1.2f, 0.02f);
		// Worked value: 100 - (int)((85 - 10) / 1.05) = 100 - (int)71.43 = 29 HP left.
		Assert.Equal(100 - (int)((85 - 10) / 1.05f), pl.CurrentHp);
	}

	[Fact]
	public void TheoChargesItsLaserSweepsItAcrossItsArcAndEnds() {
		Scene.New(5);
		chara pl;
		theo t = Theo(out pl);
		Transform laser = t.thc.laser.transform;
		while (!t.thc.hit.enabled) Engine.Frame(0.02f);
		// The sweep starts at yaw 278 or 82 and covers 140 degrees, toward 138 or 222
		// respectively.
		float from = laser.localEulerAngles.y, to = from > 180 ? 138 : 222;
		Assert.Contains(from, new[] { 278f, 82f });
		Assert.Equal(90, laser.localEulerAngles.x, 2);
		Engine.Run(1.98f, 0.02f);
		Assert.Equal(from, laser.localEulerAngles.y, 2);
		Assert.False(t.thc.laser.GetComponent<AudioSource>().isPlaying);
		Engine.Run(0.5f, 0.02f);
		Assert.True(t.thc.laser.GetComponent<AudioSource>().isPlaying);
		Assert.Equal(0.1f, laser.localScale.x, 3);
		// At 2.48 s after the collider came on, for a start of 278 the yaw is expected at 278 +
		// (138 - 278) / 140 * 0.33 * 24 = 278 - 7.92 = 270.08, checked to one decimal.
		Assert.Equal(from + (to - from) / 140 * 0.33f * 24, laser.localEulerAngles.y, 1);
		// The loop allows up to 1000 frames, 20 s, for the collider to go off. By then the laser
		// must have shrunk below 0.001 in x and turned to within 10 degrees of the far end.
		for (int i = 0; i < 1000 && t.thc.hit.enabled; i++) Engine.Frame(0.02f);
		Assert.False(t.thc.hit.enabled);
		Assert.True(laser.localScale.x < 0.001f);
		Assert.True(from > 180 ? laser.localEulerAngles.y < 148 : laser.localEulerAngles.y > 212);
		Assert.False(t.thc.laser.GetComponent<AudioSource>().isPlaying);
	}
}
