/*
 * Tests the leviathan, levia_sphere, umiushi and hollow enemies; Scene.Enemy builds each one,
 * Scene.Root gives its chara and Scene.Anim its animator. Shot makes the trigger cannon prefab
 * that the firing tests share. The expected cannon hit on the player is (int)((30 - 10) / 1.05),
 * 19.
 */
using UnityEngine;
using Xunit;

public class Enemy2Tests {
	static GameObject Shot() {
		GameObject shot = Scene.Prefab("shot", typeof(SphereCollider), typeof(cannon));
		shot.GetComponent<SphereCollider>().isTrigger = true;
		return shot;
	}

	[Fact]
	public void LeviathanNoticesWhatHitItWalksStraightAtItInClearSightAndPathsAroundCover() {
		Scene.New();
		chara pl = Scene.Player(Vector3.zero);
		leviathan e = Scene.Enemy<leviathan>(new Vector3(0, 0, 30), 170, 1);
		Scene.Frames(2);
		// The leviathan starts with no target and takes one only from the chara that hits it.
		Assert.Null(e.target);
		Scene.Root(e).damaged(20, Vector3.zero, pl.gameObject);
		Scene.Frames(1);
		Assert.Same(pl.gameObject, e.target);
		Scene.Frames(1);
		Assert.Equal(180, e.transform.eulerAngles.y, 1);
		// In clear sight it faces 180 and feeds the motor a straight -z move toward the player at
		// the origin.
		Assert.Equal(-1, Scene.Root(e).GetComponent<CharacterMotorZ>().inputMoveDirection.z, 3);
		var wall = Scene.Add<SphereCollider>("wall");
		wall.transform.position = new Vector3(0, 0, 15);
		wall.radius = 3;
		Scene.Frames(1);
		// A radius-3 wall in between stops motor input and hands the path to the NavMeshAgent,
		// whose destination is the player at the origin.
		Assert.Equal(Vector3.zero, Scene.Root(e).GetComponent<CharacterMotorZ>().inputMoveDirection);
		Assert.Equal(Vector3.zero, Scene.Root(e).GetComponent<NavMeshAgent>().destination);
		Object.Destroy(wall.gameObject);
		Engine.Run(6);
		Assert.True(Scene.Anim(e).GetBool("attack"));
		// A dead target is dropped.
		pl.CurrentHp = 0;
		Scene.Frames(1);
		Assert.Null(e.target);
	}

	[Fact]
	public void LeviaSphereFiresACannonAtItsTargetEveryShotcountPlusOneStepsWithItsCharasSideAndPower() {
		Scene.New();
		chara pl = Scene.Player(Vector3.zero);
		chara levia = Scene.Chara("leviathan", 1, new Vector3(0, 0, 10));
		levia.Power = 30;
		var ls = Scene.Child(levia.gameObject, "sphere", typeof(levia_sphere)).GetComponent<levia_sphere>();
		ls.character = levia;
		ls.target = pl.gameObject;
		ls.shot = Shot();
		ls.shotcount = 10;
		// shotcount 10: no shot in the first 10 frames and one on the 11th, shotcount plus one.
		Engine.Run(0.2f, 0.02f);
		Assert.Null(GameObject.Find("shot(Clone)"));
		Engine.Frame(0.02f);
		Assert.NotNull(GameObject.Find("shot(Clone)"));
		ls.shotcount = 1000;
		Engine.Run(1, 0.02f);
		// The shot uses the leviathan's power 30: 20 / 1.05 truncates to 19, and the leviathan's
		// own chara is not hit.
		Assert.Equal(100 - (int)((30 - 10) / 1.05f), pl.CurrentHp);
		Assert.Equal(100, levia.CurrentHp);
	}

	[Fact]
	public void UmiushiTurnsTowardWhatHitItAndCowers() {
		Scene.New();
		chara pl = Scene.Player(new Vector3(10, 0, 10));
		umiushi e = Scene.Enemy<umiushi>(Vector3.zero, 0);
		Scene.Root(e).noticerotatespeed = 5;
		Scene.Frames(1);
		Scene.Root(e).damaged(20, pl.transform.position, pl.gameObject);
		Scene.Frames(1);
		Assert.True(Scene.Anim(e).GetBool("obie"));
		Scene.Frames(20);
		// The player at (10, 0, 10) lies at 45 degrees from the origin, and noticerotatespeed 5
		// reaches it within 20 frames.
		Assert.Equal(45, e.transform.eulerAngles.y, 1);
		Scene.Root(e).CurrentHp = 0;
		Scene.Frames(1);
		Assert.True(Scene.Anim(e).GetBool("die"));
	}

	[Fact]
	public void HollowShootsOrClosesInEachCycleAndItsEventsFireTheCannonAndTheShockwave() {
		Scene.New();
		chara pl = Scene.Player(Vector3.zero);
		hollow h = Scene.Enemy<hollow>(new Vector3(0, 0, 20), 90);
		chara hc = Scene.Root(h);
		hc.Power = 6;
		var ua = hc.gameObject.AddComponent<hollow_uniqueattack>();
		ua.shot = Shot();
		ua.shotplace = Scene.Child(hc.gameObject, "shotplace");
		ua.shotplace.transform.localPosition = new Vector3(0, 2, 0);
		GameObject wave = Scene.Prefab("wave", typeof(SphereCollider), typeof(shockwave));
		wave.GetComponent<SphereCollider>().isTrigger = true;
		wave.GetComponent<SphereCollider>().radius = 3;
		ua.shockwave = wave;
		Scene.Frames(1);
		hc.damaged(20, Vector3.zero, pl.gameObject);
		bool shot = false, close = false;
		// Up to 3000 frames until both a ranged attack1 and a close attack0 or attack2 show; every
		// close attack must start within 13 of the player.
		for (int i = 0; i < 3000 && !(shot && close); i++) {
			Scene.Frames(1);
			shot |= Scene.Anim(h).GetBool("attack1");
			if (Scene.Anim(h).GetBool("attack2") || Scene.Anim(h).GetBool("attack0")) {
				close = true;
				Assert.True(h.transform.position.sqrMagnitude < 13 * 13);
			}
		}
		Assert.True(shot && close);
		hc.transform.position = new Vector3(0, 0, 20);
		hc.gameObject.SendMessage("Shot");
		cannon c = GameObject.Find("shot(Clone)").GetComponent<cannon>();
		// The Shot event spawns the cannon at shotplace, 2 above the hollow.
		Assert.Equal(new Vector3(0, 2, 20), c.transform.position);
		Engine.Run(1.5f);
		Assert.Equal(100 - (int)((30 - 10) / 1.05f), pl.CurrentHp);
		hc.transform.position = new Vector3(0, 0, 5);
		hc.transform.rotation = Quaternion.Euler(0, 180, 0);
		hc.gameObject.SendMessage("shock");
		Assert.Same(hc.gameObject, GameObject.Find("wave(Clone)").GetComponent<shockwave>().user);
		// The shock event lands the wave at the origin, 5 in front of the hollow at z 5 facing
		// 180, with the hollow as its user.
		Assert.Equal(Vector3.zero, GameObject.Find("wave(Clone)").transform.position);
		int hp = pl.CurrentHp;
		Scene.Frames(3);
		// With power 6 the wave costs the player exactly 1 within three frames.
		Assert.Equal(hp - 1, pl.CurrentHp);
	}
}
