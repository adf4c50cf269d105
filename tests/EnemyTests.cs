/*
 * Tests behaviour the enemy types share: noticing, chasing, attacking, dropping targets, dying and
 * paralysis, plus kaniman's ranges and shell. Target reads the public target field by reflection,
 * so one loop checks MeleeEnemy, ChasingEnemy, leviathan and hollow alike. Enemies come from
 * Scene.Enemy with a position, a facing and sometimes a last number; Scene.Root gives their chara
 * and Scene.Anim their animator.
 */
using UnityEngine;
using Xunit;

public class EnemyTests {
	/// <summary>
	/// Reflection reads target from any type that declares a public field of that name; a type
	/// without one would throw on GetValue.
	/// </summary>
	static GameObject Target(Component e) { return (GameObject)e.GetType().GetField("target").GetValue(e); }

	[Fact]
	public void AnEnemyThatSwitchesToANewAttackerDropsTheChaseWhenThatOneDies() {
		foreach (System.Type t in new[] { typeof(MeleeEnemy), typeof(ChasingEnemy), typeof(leviathan), typeof(hollow) }) {
			Scene.New();
			chara pl = Scene.Player(Vector3.zero);
			chara other = Scene.Chara("other", 0, new Vector3(30, 0, 0));
			Component e = Scene.Enemy(t, new Vector3(0, 0, 30), 180, 1);
			chara c = Scene.Root(e);
			Scene.Frames(1);
			// A zero-damage hit is enough to make the player the target.
			c.damaged(0, c.transform.position, pl.gameObject);
			Scene.Frames(1);
			Assert.Same(pl.gameObject, Target(e));
			// Keep hitting from other until the enemy switches to it, which can take several hits
			// and frames.
			Scene.Until(() => { c.damaged(0, c.transform.position, other.gameObject); return Target(e) == other.gameObject; });
			other.CurrentHp = 0;
			Scene.Frames(1);
			// Killing the new target clears target rather than falling back to the player.
			Assert.Null(Target(e));
		}
	}

	[Fact]
	public void MeleeEnemyNoticesAnOpponentInItsTriggerChasesItAndAttacksWhenFacingItCloserThan10() {
		Scene.New();
		chara pl = Scene.Player(Vector3.zero);
		MeleeEnemy e = Scene.Enemy<MeleeEnemy>(new Vector3(0, 0, 14), 180, 20);
		Scene.Frames(2);
		Assert.Same(pl.gameObject, e.target);
		// Noticing switches the SphereCollider off, and no attack starts at a distance of 14.
		Assert.True(Scene.Root(e).noticef);
		Assert.False(e.GetComponent<SphereCollider>().enabled);
		Assert.False(Scene.Anim(e).GetBool("attack"));
		Engine.Run(2);
		Assert.True(Scene.Anim(e).GetBool("attack"));
		float z = e.transform.position.z;
		// It stops 9 to 10 from the player, inside its range of 10, and then stays put.
		Assert.InRange(z, 9, 10);
		Engine.Run(0.5f);
		Assert.Equal(z, e.transform.position.z);
	}

	[Fact]
	public void MeleeEnemyAttackFlagLastsATenthOfASecond() {
		Scene.New();
		Scene.Player(Vector3.zero);
		MeleeEnemy e = Scene.Enemy<MeleeEnemy>(new Vector3(0, 0, 5), 180, 20);
		Scene.Frames(2);
		Assert.True(Scene.Anim(e).GetBool("attack"));
		// Turning the parent away and freezing rotation keeps it from facing the player, so the
		// attack flag has to drop by itself within 0.12 s.
		e.transform.parent.rotation = Quaternion.Euler(0, 90, 0);
		Scene.Root(e).noticerotatespeed = 0;
		Engine.Run(0.12f);
		Assert.False(Scene.Anim(e).GetBool("attack"));
	}

	[Fact]
	public void MeleeEnemyIgnoresAnOpponentBehindCoverSameSideAndTheDead() {
		Scene.New();
		chara pl = Scene.Player(Vector3.zero);
		var wall = Scene.Add<SphereCollider>("wall");
		wall.transform.position = new Vector3(0, 0, 4);
		wall.radius = 1.5f;
		MeleeEnemy e = Scene.Enemy<MeleeEnemy>(new Vector3(0, 0, 8), 180, 20);
		Scene.Frames(2);
		Assert.Null(e.target);
		Object.Destroy(wall.gameObject);
		// With the wall gone, attribute 1 puts the player on the enemy's side; then a dead player
		// is ignored too.
		pl.attribute = 1;
		Scene.Frames(2);
		Assert.Null(e.target);
		pl.attribute = 0;
		pl.CurrentHp = 0;
		Scene.Frames(2);
		Assert.Null(e.target);
	}

	[Fact]
	public void MeleeEnemyDropsItsTargetWhenItDiesOrWhenTheEnemySwitchesSides() {
		Scene.New();
		chara pl = Scene.Player(Vector3.zero);
		MeleeEnemy e = Scene.Enemy<MeleeEnemy>(new Vector3(0, 0, 14), 180, 20);
		Scene.Frames(2);
		Assert.Same(pl.gameObject, e.target);
		// Killing the player clears target and noticef, reviving lets it be noticed again, and
		// changing the enemy's own attribute drops it.
		pl.damaged(1000, Vector3.zero, Scene.Root(e).gameObject);
		Scene.Frames(1);
		Assert.Null(e.target);
		Assert.False(Scene.Root(e).noticef);
		pl.CurrentHp = 100;
		Scene.Frames(2);
		Assert.Same(pl.gameObject, e.target);
		Scene.Root(e).attribute = 2;
		Scene.Frames(1);
		Assert.Null(e.target);
	}

	[Fact]
	public void AnEnemyAtZeroHpDiesAndOnceDisappearedShrinksAndIsDestroyed() {
		Scene.New();
		Scene.Player(Vector3.zero);
		MeleeEnemy e = Scene.Enemy<MeleeEnemy>(new Vector3(0, 0, 30), 180);
		chara c = Scene.Root(e);
		Scene.Frames(1);
		c.CurrentHp = 0;
		// The die flag is set, but scale stays 1 until Disappear.
		Scene.Frames(5);
		Assert.True(Scene.Anim(e).GetBool("die"));
		Assert.Equal(1f, c.transform.localScale.x);
		c.gameObject.SendMessage("Disappear");
		// After Disappear the chara shrinks for 47 frames to about 0.1 and is destroyed on the
		// next.
		Scene.Frames(47);
		Assert.True(c);
		Assert.InRange(c.transform.localScale.x, 0.1f, 0.11f);
		Scene.Frames(1);
		Assert.False(c);
	}

	[Fact]
	public void ParalysisFreezesAnEnemysBehaviourAnimatorAndInput() {
		Scene.New();
		Scene.Player(Vector3.zero);
		MeleeEnemy e = Scene.Enemy<MeleeEnemy>(new Vector3(0, 0, 14), 180, 20);
		chara c = Scene.Root(e);
		// Paralysis zeroes animator speed and motor input and blocks noticing; clearing it brings
		// back speed 1 and the target.
		c.nowparalysis = true;
		c.GetComponent<CharacterMotorZ>().inputMoveDirection = Vector3.forward;
		Scene.Frames(3);
		Assert.Null(e.target);
		Assert.Equal(0, Scene.Anim(e).speed);
		Assert.Equal(Vector3.zero, c.GetComponent<CharacterMotorZ>().inputMoveDirection);
		c.nowparalysis = false;
		Scene.Frames(2);
		Assert.NotNull(e.target);
		Assert.Equal(1, Scene.Anim(e).speed);
	}

	[Fact]
	public void ChasingEnemyChasesTheCharaThatHitItAndAttacksWithin5() {
		Scene.New();
		chara pl = Scene.Player(Vector3.zero);
		ChasingEnemy e = Scene.Enemy<ChasingEnemy>(new Vector3(0, 0, 10), 180);
		Scene.Frames(1);
		Assert.Null(e.target);
		Scene.Root(e).damaged(20, Vector3.zero, pl.gameObject);
		Scene.Frames(1);
		Assert.Same(pl.gameObject, e.target);
		Assert.False(Scene.Anim(e).GetBool("attack"));
		Engine.Run(2);
		Assert.True(Scene.Anim(e).GetBool("attack"));
		// ChasingEnemy attacks from 4 to 5 away.
		Assert.InRange(e.transform.position.z, 4, 5);
		pl.CurrentHp = 0;
		Scene.Frames(1);
		Assert.Null(e.target);
	}

	[Fact]
	public void KanimanAttacksCloseWithin30AndFiresWithin60() {
		Scene.New();
		chara pl = Scene.Player(Vector3.zero);
		kaniman e = Scene.Enemy<kaniman>(new Vector3(0, 0, 50), 180, 60);
		NavMeshAgent nav = Scene.Root(e).GetComponent<NavMeshAgent>();
		// Speed 0 keeps kaniman 50 away, where it fires but never starts a close attack.
		nav.speed = 0;
		bool fired = false;
		for (int i = 0; i < 600 && !fired; i++) {
			Scene.Frames(1);
			fired = Scene.Anim(e).GetBool("fire");
			Assert.False(Scene.Anim(e).GetBool("attack"));
		}
		Assert.True(fired);
		// The Player steps aside: the agent turns the crab as it walks, so it fires again from range.
		Engine.Run(0.2f);
		pl.transform.position = new Vector3(40, 0, 50);
		nav.speed = 1;
		Scene.Until(() => Scene.Anim(e).GetBool("fire"));
		// The fire comes from 30 to 60 away and the close attack from just inside 30.
		Assert.InRange((pl.transform.position - e.transform.position).magnitude, 30, 60);
		Scene.Until(() => Scene.Anim(e).GetBool("attack"));
		Assert.InRange((pl.transform.position - e.transform.position).magnitude, 29, 30);
	}

	[Fact]
	public void KanimansShotLaunchesAShellThatPassesItsSideAndBurstsOnTheOtherIntoItsBoom() {
		Scene.New();
		chara pl = Scene.Player(new Vector3(0, 0, -6));
		// kanishot is added through Scene.Chara's extra type argument.
		chara k = Scene.Chara("kaniman", 1, Vector3.zero, typeof(kanishot));
		k.transform.rotation = Quaternion.Euler(0, 180, 0);
		chara friend = Scene.Chara("friend", 1, new Vector3(0, 0, -3));
		GameObject boom = Scene.Ball(1, 7);
		boom.GetComponent<damageball>().enabletime = 1;
		GameObject shell = Scene.Prefab("shell", typeof(SphereCollider), typeof(Rigidbody), typeof(firecannonshot));
		shell.GetComponent<SphereCollider>().isTrigger = true;
		shell.GetComponent<firecannonshot>().boom = boom;
		shell.GetComponent<firecannonshot>().forspeed = 10;
		shell.GetComponent<firecannonshot>().uppower = 2;
		kanishot ks = k.GetComponent<kanishot>();
		ks.fire = shell;
		ks.shotplace = Scene.Child(k.gameObject, "shotplace").transform;
		Scene.Frames(1);
		k.gameObject.SendMessage("Shot");
		GameObject flying = GameObject.Find("shell(Clone)");
		// forspeed 10 along the chara's 180 facing plus uppower 2 give the velocity (0, 2, -10).
		Assert.Equal(new Vector3(0, 2, -10), flying.GetComponent<Rigidbody>().velocity);
		Engine.Run(0.6f);
		Assert.False(flying);
		// The shell passes friend, made with the same Scene.Chara argument 1, and bursts beyond it
		// into a ball owned by the kaniman that hurts the player.
		Assert.Equal(100, friend.CurrentHp);
		damageball burst = GameObject.Find("attackball(Clone)").GetComponent<damageball>();
		Assert.Same(k, burst.Owner);
		Assert.True(pl.CurrentHp < 100);
	}
}
