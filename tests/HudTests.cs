/*
 * Exercises the field HUD scripts against the scene that Hud builds: a hand with reload, gunready
 * and magicuse, a player camera with dashcamera, a hand camera with asight and lockon, three
 * buttons, two magazine indicators and a gun under the right wrist. Each test starts with
 * Scene.New, which clears saved prefs and engine state, and some set prefs before calling Hud.
 * Each test then drives the scripts through taps, animator flags, sent messages, direct field
 * writes and frame steps. It checks fields, the camera's field of view, transforms and texts.
 */
using UnityEngine;
using Xunit;

public class HudTests {
	/// <summary>The Player in the field with its hand, cameras, buttons, gun and tables.</summary>
	static player Hud() {
		var wd = Scene.Add<weapondata>("ALL_weapondata");
		wd.data = new[] {
			new weapondata.weaponinfo { name = "pistol", prefabpath = "weapon/gun", magtype = 0 },
			new weapondata.weaponinfo { name = "shotgun", prefabpath = "weapon/gun", magtype = 2 } };
		var md = Scene.Add<magicdata>("ALL_magicdata");
		md.data = new[] { new magicdata.magicinfo { prefabpath = "magic/spell", consumemp = 30 } };
		Scene.Obj("hand", typeof(Animator), typeof(AudioSource), typeof(reload), typeof(gunready), typeof(magicuse));
		Scene.Obj("playercamera", typeof(Camera), typeof(dashcamera));
		Scene.Obj("handcamera", typeof(asight), typeof(lockon));
		Scene.Button("aim", 0.9f, 0.5f);
		Scene.Button("wchange", 0.9f, 0.2f);
		Scene.Button("magicbutton", 0.9f, 0.8f);
		Scene.Obj("nowmag", typeof(GUIText), typeof(nowmagindicator));
		Scene.Obj("ownedmag", typeof(GUIText), typeof(ownedmagindi));
		GameObject wrist = Scene.Obj("tekubi_R_");
		GameObject gun = Scene.Child(wrist, "gun", typeof(changeweapon));
		// The muzzle starts with 7 rounds, which the nowmag indicator later shows.
		Scene.Child(gun, "mz", typeof(mazzleflash)).GetComponent<mazzleflash>().nowmag = 7;
		Scene.Child(gun, "magmodel");
		Scene.Child(gun, "sight").transform.position = new Vector3(0, 1, 1);
		player p = Scene.Player(Vector3.zero, true).GetComponent<player>();
		p.GetComponent<chara>().forcity = false;
		p.weapon.Add(new miscowndata { dataindex = 0 });
		p.weapon.Add(new miscowndata { dataindex = 1 });
		p.subequip = 1;
		p.ownedmag = new[] { 40, 0, 12 };
		p.nowmp = 50;
		Scene.Frames(1);
		return p;
	}

	/// <summary>
	/// Looks the object up by name on every call, so it finds whatever object carries that name at
	/// the time.
	/// </summary>
	static T On<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }

	[Fact]
	public void ATapOnAimTogglesSightModeWhichZoomsTheCameraAndBringsTheHandCameraToTheSight() {
		Scene.New();
		Hud();
		asight a = On<asight>("handcamera");
		// With targetfov 20, the camera is expected to settle at 40 after 30 frames, and at 60
		// while magic is in use. Both values are compared after rounding to one decimal place.
		a.targetfov = 20;
		Camera cam = On<Camera>("playercamera");
		Scene.Tap(On<GUITexture>("aim"), TouchPhase.Began);
		Assert.True(a.sightmode);
		Scene.Frames(30);
		Assert.Equal(40, cam.fieldOfView, 1);
		// The hand camera moves to the sight point that Hud placed at (0, 1, 1).
		Scene.Near(new Vector3(0, 1, 1), a.transform.position);
		// While nowusingmagic is set, the view widens back to 60 and the hand camera returns to
		// the origin.
		a.nowusingmagic = true;
		Scene.Frames(30);
		Assert.Equal(60, cam.fieldOfView, 1);
		Scene.Near(Vector3.zero, a.transform.position);
		a.nowusingmagic = false;
		// The reload animator flag drops sight mode within two frames. Clearing the flag brings
		// sight mode back after one frame, with no new tap.
		On<Animator>("hand").SetBool("reload", true);
		Scene.Frames(2);
		Assert.False(a.sightmode);
		On<Animator>("hand").SetBool("reload", false);
		Scene.Frames(1);
		Assert.True(a.sightmode);
		Scene.Frames(30);
		// While paused, the hand camera keeps its position across five frames.
		helper.Pause();
		Vector3 at = a.transform.position;
		Scene.Frames(5);
		Assert.Equal(at, a.transform.position);
		helper.Play();
		// changingweapon drops sight mode on the next frame. Once dief is set, a tap on aim does
		// not turn sight mode back on.
		a.changingweapon = true;
		Scene.Frames(1);
		Assert.False(a.sightmode);
		a.changingweapon = false;
		a.dief = true;
		Scene.Tap(On<GUITexture>("aim"), TouchPhase.Began);
		Assert.False(a.sightmode);
	}

	[Fact]
	public void TheDashCameraWidensWhileDashingAndMovingUnlessAimingOrPaused() {
		Scene.New();
		player p = Hud();
		dashcamera d = On<dashcamera>("playercamera");
		Camera cam = On<Camera>("playercamera");
		// With dashf set and a forward move input, movef turns on and the view widens to between
		// 63 and 70 degrees within 30 frames.
		d.dashf = true;
		p.GetComponent<CharacterMotorZ>().inputMoveDirection = Vector3.forward;
		Scene.Frames(30);
		Assert.True(d.movef);
		Assert.InRange(cam.fieldOfView, 63, 70);
		// Pausing freezes the field of view exactly.
		helper.Pause();
		float fov = cam.fieldOfView;
		Scene.Frames(5);
		Assert.Equal(fov, cam.fieldOfView);
		helper.Play();
		// Without move input, the view settles back to 60.
		p.GetComponent<CharacterMotorZ>().inputMoveDirection = Vector3.zero;
		Scene.Frames(30);
		Assert.Equal(60, cam.fieldOfView, 1);
	}

	[Fact]
	public void ATapOnWchangeSwapsTheWeaponsAndTheAnimationEventsLoadAndBindTheNewGun() {
		Scene.New();
		// These prefs are set before Hud, so the button built at (0.9, 0.2) is already at (0.5,
		// 0.5) when the first assert runs.
		PreviewLabs.PlayerPrefs.SetFloat("guiposwchange.x", 0.5f);
		PreviewLabs.PlayerPrefs.SetFloat("guiposwchange.y", 0.5f);
		player p = Hud();
		GUITexture w = On<GUITexture>("wchange");
		Assert.Equal(new Vector3(0.5f, 0.5f, 0), w.transform.position);
		gunready g = On<gunready>("hand");
		g.adc = new AudioClip();
		// A tap swaps nowequip and subequip (0 and 1) and sets the changeweapon flag. The next
		// frame clears gunuseready and marks the hand camera as changing weapon.
		Scene.Tap(w);
		Assert.Equal(1, p.nowequip);
		Assert.Equal(0, p.subequip);
		Assert.True(On<Animator>("hand").GetBool("changeweapon"));
		Scene.Frames(1);
		Assert.False(g.gunuseready);
		Assert.True(On<asight>("handcamera").changingweapon);
		// A second tap during the change leaves nowequip at 1.
		Scene.Tap(w);
		Assert.Equal(1, p.nowequip);
		// InstReady replaces the wrist's gun with a clone loaded from weapon/gun, so no object
		// named gun remains, and it moves the hand camera to the height the assert names.
		GameObject.Find("hand").SendMessage("InstReady");
		Scene.Frames(1);
		Transform gun = GameObject.Find("tekubi_R_").transform.FindChild("gun(Clone)");
		Assert.NotNull(gun);
		Assert.Null(GameObject.Find("gun"));
		Assert.Equal(new Vector3(0, 0.907084f, 0), On<Transform>("handcamera").position);
		// UseReady binds the new gun's mz to both indicators and to reload, and binds its magmodel
		// to reload. It also sets gunuseready and puts gunready.adc into the hand's AudioSource.
		GameObject.Find("hand").SendMessage("UseReady");
		mazzleflash mz = gun.FindChild("mz").GetComponent<mazzleflash>();
		Assert.Same(mz, On<nowmagindicator>("nowmag").mz);
		Assert.Same(mz, On<ownedmagindi>("ownedmag").mz);
		Assert.Same(mz, On<reload>("hand").mz);
		Assert.Same(gun.FindChild("magmodel").gameObject, On<reload>("hand").magmodel);
		Assert.True(g.gunuseready);
		Assert.Same(g.adc, On<AudioSource>("hand").clip);
		// The new gun brings its own sight: aiming zooms again and takes the hand camera to it.
		On<asight>("handcamera").targetfov = 20;
		Scene.Tap(On<GUITexture>("aim"), TouchPhase.Began);
		Scene.Frames(30);
		Assert.Equal(40, On<Camera>("playercamera").fieldOfView, 1);
		Scene.Near(gun.FindChild("sight").position, On<Transform>("handcamera").position);
	}

	[Fact]
	public void NoWeaponChangeWithoutASubWeaponOrDuringAReloadASpellDeathOrPause() {
		// Each pass builds a fresh scene and blocks the change in exactly one way: no sub weapon
		// (-1), a reload under way, a spell not ready, zero HP, or pause. In every case the tap
		// leaves nowequip at 0 and the animator flag off.
		for (int guard = 0; guard < 5; guard++) {
			Scene.New();
			player p = Hud();
			if (guard == 0) p.subequip = -1;
			if (guard == 1) On<reload>("hand").nowreloadf = true;
			if (guard == 2) On<magicuse>("hand").ready = false;
			if (guard == 3) p.GetComponent<chara>().CurrentHp = 0;
			if (guard == 4) helper.Pause();
			Scene.Tap(On<GUITexture>("wchange"));
			Assert.Equal(0, p.nowequip);
			Assert.False(On<Animator>("hand").GetBool("changeweapon"));
		}
	}

	[Fact]
	public void ATapOnTheMagicButtonCastsTheShortcutSpellWithEnoughMpAndEndShotReadiesItAgain() {
		Scene.New();
		player p = Hud();
		magicuse m = On<magicuse>("hand");
		// The first tap in the Began phase spawns the spell prefab and takes its cost of 30 MP,
		// from 50 down to 20. It also clears ready and sets magic0 and nowusingmagic.
		Scene.Tap(On<GUITexture>("magicbutton"), TouchPhase.Began);
		Assert.NotNull(GameObject.Find("spell(Clone)"));
		Assert.Equal(20, p.nowmp);
		Assert.False(m.ready);
		Assert.True(On<asight>("handcamera").nowusingmagic);
		Assert.True(On<Animator>("hand").GetBool("magic0"));
		// Until EndShot the spell is not ready, so this tap spends nothing.
		Scene.Tap(On<GUITexture>("magicbutton"), TouchPhase.Began);
		Assert.Equal(20, p.nowmp);
		GameObject.Find("hand").SendMessage("EndShot");
		Assert.True(m.ready);
		Assert.False(On<Animator>("hand").GetBool("magic0"));
		// Ready again, but 20 MP is below the cost of 30, so this tap also leaves MP at 20.
		Scene.Tap(On<GUITexture>("magicbutton"), TouchPhase.Began);
		Assert.Equal(20, p.nowmp);
	}

	[Fact]
	public void TheHpAndMagazineIndicatorsFollowThePlayerAndTheGun() {
		Scene.New();
		player p = Hud();
		chara c = p.GetComponent<chara>();
		var now = Scene.Obj("hp", typeof(GUIText), typeof(nowhpindicator)).GetComponent<GUIText>();
		var max = Scene.Obj("maxhp", typeof(GUIText), typeof(maxhpindicator)).GetComponent<GUIText>();
		Scene.Frames(1);
		// A fresh chara shows 100 out of 100.
		Assert.Equal("100", now.text);
		Assert.Equal("/100", max.text);
		// The shown HP steps toward the new value: 100 becomes 97 after one frame and 91 after two
		// more. The maximum shows /120 at once.
		c.CurrentHp = 91;
		c.MaxHp = 120;
		Scene.Frames(1);
		Assert.Equal("97", now.text);
		Assert.Equal("/120", max.text);
		Scene.Frames(2);
		Assert.Equal("91", now.text);
		// The 7 rounds set in Hud, and the reserve of 40 from ownedmag[0].
		Assert.Equal("7", On<GUIText>("nowmag").text);
		Assert.Equal("/40", On<GUIText>("ownedmag").text);
		// A change to a gun whose prefab gives its muzzle magazine type 2 shows that type's reserve.
		string shipped = Resources.folder;
		// Loading is pointed at a fresh temporary folder that holds a text prefab for weapon/gun.
		// The finally block restores the folder so later tests load as before.
		Resources.folder = System.IO.Directory.CreateTempSubdirectory().FullName;
		try {
			System.IO.Directory.CreateDirectory(Resources.folder + "/weapon");
			System.IO.File.WriteAllText(Resources.folder + "/weapon/gun.prefab", "gun: changeweapon\nmz: mazzleflash\nmazzleflash.magtype = 2\nmagmodel:\n");
			// A full change (tap, InstReady, UseReady) loads that prefab, and the indicator then
			// shows ownedmag[2], which is 12.
			Scene.Tap(On<GUITexture>("wchange"));
			Scene.Frames(1);
			GameObject.Find("hand").SendMessage("InstReady");
			Scene.Frames(1);
			GameObject.Find("hand").SendMessage("UseReady");
			Scene.Frames(1);
			Assert.Equal("/12", On<GUIText>("ownedmag").text);
		} finally { Resources.folder = shipped; }
	}

	[Fact]
	public void TheLockedEnemysBarAndNameFadeInAndOutWithTheLockOn() {
		Scene.New();
		Hud();
		lockon l = On<lockon>("handcamera");
		// Two enemies with attribute 1 sit at distances 5 and 9, and a friend with attribute 0
		// sits at distance 1. The lock goes to index 2, the nearer enemy, and passes over the
		// closer friend.
		chara near = Scene.Chara("crab", 1, new Vector3(0, 0, 5)), far = Scene.Chara("eel", 1, new Vector3(0, 0, 9));
		chara friend = Scene.Chara("dog", 0, new Vector3(0, 0, 1));
		l.charadata = new[] { friend, far, near };
		GUITexture bar = Scene.Obj("bar", typeof(GUITexture), typeof(enemyhponscreen)).GetComponent<GUITexture>();
		GUIText info = Scene.Obj("info", typeof(GUIText), typeof(enemyinfoonscreen)).GetComponent<GUIText>();
		Scene.Frames(2);
		Assert.True(l.alreadylocked);
		Assert.Equal(2, l.minindex);
		// After half a second, the bar's x scale is expected to be 0.307 × 60 / 100. Both the bar
		// and the 【Lv:1】 name are fully opaque.
		near.damaged(50, Vector3.zero, null, false);
		Engine.Run(0.5f);
		Assert.Equal(0.307f * 60 / 100, bar.transform.localScale.x, 3);
		Assert.Equal(1, bar.color.a, 2);
		Assert.Equal("【Lv:1】 crab", info.text);
		Assert.Equal(1, info.color.a, 2);
		// When the locked enemy dies, the lock moves to the other live enemy at index 1. When that
		// one dies too, the lock ends and both bar and name fade to alpha 0 within half a second.
		near.CurrentHp = 0;
		Scene.Frames(1);
		Assert.Equal(1, l.minindex);
		far.CurrentHp = 0;
		Engine.Run(0.5f);
		Assert.False(l.alreadylocked);
		Assert.Equal(0, bar.color.a, 2);
		Assert.Equal(0, info.color.a, 2);
	}

	[Fact]
	public void LockOnStaysOffWhenTheSavedSettingDisablesIt() {
		Scene.New();
		// The saved flag is set before Hud, so an enemy straight ahead still gets no lock.
		PreviewLabs.PlayerPrefs.SetBool("lockondisable", true);
		Hud();
		lockon l = On<lockon>("handcamera");
		l.charadata = new[] { Scene.Chara("crab", 1, new Vector3(0, 0, 5)) };
		Scene.Frames(2);
		Assert.False(l.alreadylocked);
	}

	[Fact]
	public void HitcrossFadesStringtracerMirrorsAndLargeandfadeGrowsFadesAndLeavesItsEndinstant() {
		Scene.New();
		GUITexture cross = Scene.Obj("cross", typeof(GUITexture), typeof(hitcross)).GetComponent<GUITexture>();
		cross.color = new Color(1, 1, 1, 1);
		GUIText src = Scene.Add<GUIText>("src");
		GUIText copy = Scene.Obj("copy", typeof(GUIText)).GetComponent<GUIText>();
		copy.gameObject.AddComponent<stringtracer>().target = src.gameObject;
		src.text = "Lv up";
		var big = Scene.Obj("big", typeof(GUITexture));
		big.transform.localScale = new Vector3(0.5f, 0.25f, 1);
		big.AddComponent<largeandfade>().endinstant = new[] { Scene.Prefab("after") };
		// Run with a 0.02-second step. After 0.1 s the expected alpha is 1 − 5 × 0.08 = 0.6. After
		// 0.3 s it is exactly 0, not below.
		Engine.Run(0.1f, 0.02f);
		Assert.Equal(1 - 5 * 0.08f, cross.color.a, 3);
		Assert.Equal("Lv up", copy.text);
		Assert.True(big.transform.localScale.x > 0.6f);
		Engine.Run(0.2f, 0.02f);
		Assert.Equal(0, cross.color.a);
		// Runs frames until largeandfade has removed its object; the endinstant prefab's clone
		// must exist by then.
		Scene.Until(() => !big);
		Assert.NotNull(GameObject.Find("after(Clone)"));
	}

	[Fact]
	public void TheMinimapScrollsWithThePlayerTheArrowTurnsWithItAndBothTakeTheirSavedSpot() {
		Scene.New();
		// These prefs come before the objects exist, so the first frame already places the map and
		// the arrow from them.
		PreviewLabs.PlayerPrefs.SetBool("config_ex", true);
		PreviewLabs.PlayerPrefs.SetFloat("guiposmapon.x", 0);
		PreviewLabs.PlayerPrefs.SetFloat("guiposmapon.y", 1);
		chara pl = Scene.Player(new Vector3(250, 0, 125));
		pl.transform.rotation = Quaternion.Euler(0, 90, 0);
		GameObject ui = Scene.Obj("ui");
		GameObject map = Scene.Child(ui, "map", typeof(Renderer), typeof(minimap));
		GameObject arrow = Scene.Child(ui, "arrow", typeof(playerarrow));
		Scene.Frames(1);
		Assert.Equal(new Vector3(-9, 5, 2.773462f), map.transform.localPosition);
		Assert.Equal(new Vector3(-9, 5, 2.606819f), arrow.transform.localPosition);
		Vector2 off = map.GetComponent<Renderer>().material.GetTextureOffset("_MainTex");
		// A Player at x 250, z 125 gives a texture offset of (0.25, 0). A yaw of 90 degrees turns
		// the arrow to 270 about z.
		Assert.Equal(0.25f, off.x, 4);
		Assert.Equal(0, off.y, 4);
		Assert.Equal(270, arrow.transform.localEulerAngles.z, 2);
	}
}
