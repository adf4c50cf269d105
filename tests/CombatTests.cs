/*
 * Exercises the chara combat rules through the Scene and Engine harness: damage scaling, who
 * becomes the target after a hit, death, rewards, healing, knockback, random movement, footsteps,
 * voices, damage balls, impacts, straight shots and trigger forwarding. Each test starts from
 * Scene.New, builds its objects and usually lets a frame run so Start setup such as initlv
 * levelling has happened before it calls methods or runs time and checks state. The expected
 * numbers are the exact results of the chosen levels, powers and time steps, so a change to a stat
 * rule moves these constants.
 */
using UnityEngine;
using Xunit;

public class CombatTests {
	/// <summary>
	/// Builds a chara named foe at pos, with 1 as Scene.Chara's second argument and initlv set to
	/// level; the levelling only shows after the first frame.
	/// </summary>
	static chara Foe(int level = 1, Vector3 pos = default(Vector3)) {
		chara c = Scene.Chara("foe", 1, pos);
		c.initlv = level;
		return c;
	}

	[Fact]
	public void DamageRulesForThePlayerHigherLevelsWeakHitsAndNullAttackers() {
		Scene.New();
		Scene.Log();
		chara pl = Scene.Player(Vector3.zero);
		// The player's level 3 matches low's level 3, while high at level 5 outranks it.
		pl.Level = 3;
		chara low = Foe(3, new Vector3(0, 0, 5)), high = Foe(5, new Vector3(0, 0, 9));
		Scene.Frames(1);
		// A raw 30 from the level-3 foe costs the standing player 19, from 100 to 81.
		pl.damaged(30, Vector3.zero, low.gameObject);
		Assert.Equal(100 - 19, pl.CurrentHp);
		// With movef set, the same raw 30 costs 20, one more than while standing: 81 to 61.
		pl.movef = true;
		pl.damaged(30, Vector3.zero, low.gameObject);
		Assert.Equal(81 - 20, pl.CurrentHp);
		// The level-3 player's 40 removes only 8 of the level-5 enemy's 152 HP.
		high.damaged(40, Vector3.zero, pl.gameObject);
		Assert.Equal(152 - 8, high.CurrentHp);
		// Even a raw 3 still costs 1 here: 144 to 143.
		high.damaged(3, Vector3.zero, pl.gameObject);
		Assert.Equal(144 - 1, high.CurrentHp);
		// Against the same-level foe with 126 HP the 40 loses 12, costing 28 and leaving 98.
		low.damaged(40, Vector3.zero, pl.gameObject);
		Assert.Equal(126 - (40 - 12), low.CurrentHp);
		// With a null attacker and the default fourth argument the hit does nothing and HP stays
		// 98.
		low.damaged(40, Vector3.zero, null);
		Assert.Equal(98, low.CurrentHp);
		// Passing false as the fourth argument lets the null-attacker hit land: 28 again, 98 to
		// 70.
		low.damaged(40, Vector3.zero, null, false);
		Assert.Equal(98 - 28, low.CurrentHp);
	}

	[Fact]
	public void AnOpposingAttackerIsTheTargetForTwoUpdatesAndReachesLinkedCharas() {
		Scene.New();
		chara pl = Scene.Player(Vector3.zero);
		chara a = Foe(), b = Foe(), c = Foe();
		// Linking b to a is what makes b take a's target below.
		a.link = new[] { b.gameObject };
		Scene.Frames(1);
		// c was made by Foe just like a, so its hit sets no target.
		a.damaged(20, Vector3.zero, c.gameObject);
		Assert.Null(a.target_chara);
		a.damaged(20, Vector3.zero, pl.gameObject);
		Assert.Same(pl.gameObject, a.target_chara);
		Assert.Same(pl.gameObject, b.target_chara);
		// The target survives one update and the second clears it.
		Scene.Frames(1);
		Assert.NotNull(a.target_chara);
		Scene.Frames(1);
		Assert.Null(a.target_chara);
	}

	[Fact]
	public void AtZeroHpTheCollidersGoOffHpIsExactlyZeroAndLaterHitsAreIgnoredUnlessNeverdead() {
		Scene.New();
		Scene.Log();
		chara pl = Scene.Player(Vector3.zero);
		chara a = Foe(), b = Foe();
		// The capsule is added only so the test can see colliders being switched off at death.
		var cap = a.gameObject.AddComponent<CapsuleCollider>();
		b.neverdead = true;
		Scene.Frames(1);
		// 1000 is far above a's HP, yet HP ends at exactly 0, not below.
		a.damaged(1000, Vector3.zero, pl.gameObject, false);
		// neverdead keeps b at 1 HP instead of 0.
		b.damaged(1000, Vector3.zero, pl.gameObject, false);
		Assert.Equal(0, a.CurrentHp);
		Assert.False(cap.enabled);
		Assert.Equal(1, b.CurrentHp);
		// A second hit on the dead a leaves HP at 0.
		a.damaged(1000, Vector3.zero, pl.gameObject, false);
		Assert.Equal(0, a.CurrentHp);
	}

	[Fact]
	public void AnEnemysDeathLogsItsExpRollsItsDropsCountsTheQuestAndLevelsThePlayer() {
		Scene.New();
		log lo = Scene.Log();
		chara pl = Scene.Player(Vector3.zero);
		player p = pl.GetComponent<player>();
		// Kills of charas named targetname count down targetnum, which starts at 2 here.
		p.nowquestf = true;
		p.qstdata.targetname = "crab";
		p.qstdata.targetnum = 2;
		chara crab = Foe(5);
		crab.name = "crab";
		// Item 4 has rate 1 and item 7 rate 0, so the single expected item is index 4.
		crab.dropitemindex = new[] { 4, 7 };
		crab.dropitemrate = new[] { 1f, 0f };
		Scene.Frames(1);
		crab.damaged(1000, Vector3.zero, pl.gameObject);
		// The level-5 crab's kill gives 50 exp, shown in the log's death line and counted once on
		// the quest.
		Assert.Equal("crab死亡　经验+50", lo.GetComponent<GUIText>().text);
		Assert.Equal(1, p.qstdata.targetnum);
		Assert.Single(p.item);
		Assert.Equal(4, p.item[0].dataindex);
		Assert.Equal(50, p.exp);
		// 50 exp is not enough for level 2, while BuildTests' 120 is.
		Assert.Equal(1, pl.Level);
		// A further CheckQuestNum takes the count to 0 and another call leaves it at 0.
		crab.CheckQuestNum();
		Assert.Equal(0, p.qstdata.targetnum);
		crab.CheckQuestNum();
		Assert.Equal(0, p.qstdata.targetnum);
		// 240 more exp, 290 in all, lifts the player two levels to 3, with maxexp now 300 and
		// MaxHp 100 plus 26.
		p.GetExp(240);
		Assert.Equal(3, pl.Level);
		Assert.Equal(300, p.maxexp);
		Assert.Equal(100 + 26, pl.MaxHp);
	}

	[Fact]
	public void InitlvLevelsAnEnemyAtStartToFullHpAndAutoHealWaitsThenHealsAThirtiethASecond() {
		Scene.New();
		chara c = Foe(5);
		c.autoheal = true;
		c.autohealbegintime = 1;
		Scene.Frames(1);
		// At level 5 the stats are 152 HP filled to max, power 18 and defense 14.
		Assert.Equal(5, c.Level);
		Assert.Equal(152, c.MaxHp);
		Assert.Equal(152, c.CurrentHp);
		Assert.Equal(18, c.Power);
		Assert.Equal(14, c.Defense);
		// Raw 34 less defense 14 costs 20: 152 to 132.
		c.damaged(34, Vector3.zero, null, false);
		Assert.Equal(132, c.CurrentHp);
		// autohealbegintime is 1, so after 0.9 s nothing has healed.
		Engine.Run(0.9f, 0.02f);
		Assert.Equal(132, c.CurrentHp);
		// By 1.1 s HP has gone from 132 to 137, and after 3 s more it is back at the 152 cap and
		// no higher.
		Engine.Run(0.2f, 0.02f);
		Assert.Equal(137, c.CurrentHp);
		Engine.Run(3, 0.02f);
		Assert.Equal(152, c.CurrentHp);
	}

	[Fact]
	public void AHitKnocksTheCharaBackAndTurnsAnUnnoticingOneTowardIt() {
		Scene.New();
		chara c = Foe();
		Scene.Frames(1);
		// The hit point lies behind the chara at the origin on -z: it is pushed to z 0.61 with x
		// still 0 and turned to 180, toward the hit.
		c.damaged(20, new Vector3(0, 3, -2), null, false);
		Engine.Run(0.5f, 0.02f);
		Assert.Equal(0, c.transform.position.x, 3);
		Assert.Equal(0.61f, c.transform.position.z, 3);
		Assert.Equal(180, c.transform.eulerAngles.y, 1);
		// Once noticef is set, a hit from -x no longer turns it and the facing stays 180.
		c.noticef = true;
		c.damaged(20, new Vector3(-5, 0, 0), null, false);
		Engine.Run(0.5f, 0.02f);
		Assert.Equal(180, c.transform.eulerAngles.y, 1);
	}

	[Fact]
	public void RandomMovementTurnsAndWalksThroughTheMotor() {
		Scene.New();
		chara c = Foe();
		c.enablerandommovement = true;
		// The chara moves only through CharacterMotorZ.inputMoveDirection, so the test reads that
		// before checking distance walked.
		c.movefrequency = 1;
		c.movetimebyonemove = 0.5f;
		Scene.Frames(3);
		Assert.NotEqual(Vector3.zero, c.GetComponent<CharacterMotorZ>().inputMoveDirection);
		Engine.Run(0.4f);
		Assert.True(c.transform.position.sqrMagnitude > 1);
		Assert.True(c.movef);
		// With noticef set but no target, random movement still feeds the motor.
		c.noticef = true;
		c.target_chara = null;
		Engine.Run(0.1f);
		Assert.NotEqual(Vector3.zero, c.GetComponent<CharacterMotorZ>().inputMoveDirection);
	}

	[Fact]
	public void ThePlayersFootstepsFollowTheDashCamera() {
		Scene.New();
		Scene.Obj("playercamera", typeof(Camera), typeof(dashcamera));
		Scene.Obj("handcamera", typeof(asight));
		Scene.Obj("hand", typeof(Animator));
		Scene.Obj("aim", typeof(GUITexture));
		chara pl = Scene.Player(Vector3.zero, true);
		pl.PlayerAshioto = Scene.Prefab("step");
		pl.player_walkstepgap = 0.6f;
		dashcamera dac = GameObject.Find("playercamera").GetComponent<dashcamera>();
		pl.GetComponent<CharacterMotorZ>().inputMoveDirection = Vector3.forward;
		// Walking spawns no step while the dash camera is not grounded, though it already reports
		// movef.
		Engine.Run(1.3f, 0.02f);
		Assert.Null(GameObject.Find("step(Clone)"));
		Assert.True(dac.movef);
		dac.grounded = true;
		// Grounded walking with player_walkstepgap 0.6 gives 2 steps in 1.2 s.
		Engine.Run(1.2f, 0.02f);
		Assert.Equal(2, Steps());
		dac.dashf = true;
		// Dashing gives 3 steps in the same 1.2 s.
		Engine.Run(1.2f, 0.02f);
		Assert.Equal(3, Steps());
		pl.GetComponent<CharacterMotorZ>().inputMoveDirection = Vector3.zero;
		Engine.Run(0.1f, 0.02f);
		// This call throws away any step spawned while stopping, so the next count starts at zero.
		Steps();
		Engine.Run(1.2f, 0.02f);
		Assert.Equal(0, Steps());
		// An input of length 0.05 is too small to give steps.
		pl.GetComponent<CharacterMotorZ>().inputMoveDirection = Vector3.forward * 0.05f;
		Engine.Run(1.2f, 0.02f);
		Assert.Equal(0, Steps());
		// The Footstep event spawns one step straight away, without movement.
		pl.gameObject.SendMessage("Footstep");
		Assert.Equal(1, Steps());
	}

	[Fact]
	public void AButtaiAtZeroHpSwapsItsShaderFadesOutAndIsDestroyed() {
		Scene.New();
		Scene.Log();
		Scene.Player(new Vector3(0, 0, -50));
		chara box = Foe();
		box.buttai = true;
		box.buttai_death_shader = new Shader();
		// r.material is the renderer's own copy; the death shader goes on it while sharedMaterial
		// keeps its null shader.
		var r = box.gameObject.AddComponent<Renderer>();
		r.sharedMaterial = new Material();
		Scene.Frames(1);
		box.damaged(1000, Vector3.zero, null, false);
		Engine.Run(0.2f, 0.02f);
		Assert.Same(box.buttai_death_shader, r.material.shader);
		Assert.Null(r.sharedMaterial.shader);
		// 0.2 s into the fade the alpha is 0.5, and by 0.42 s the box is destroyed.
		Assert.Equal(0.5f, r.material.GetColor("_Color").a, 3);
		Engine.Run(0.22f, 0.02f);
		Assert.False(box);
	}

	[Fact]
	public void VoicesPlayThroughTheVoiceplayerChildAndTheAnimationEventsReachTheChara() {
		Scene.New();
		Scene.Log();
		Scene.Player(new Vector3(0, 0, -50));
		chara c = Foe();
		// On the first frame voiceplayer becomes a child named voiceplayer, and the voices play
		// through its AudioSource.
		c.voiceplayer = Scene.Prefab("voice", typeof(AudioSource));
		c.v_damaged = new AudioClip();
		c.v_notice = new AudioClip();
		c.DeathSound = new AudioClip();
		c.swingsound = new AudioClip();
		c.gameObject.AddComponent<AudioSource>();
		Scene.Frames(1);
		AudioSource vp = c.transform.FindChild("voiceplayer").GetComponent<AudioSource>();
		c.damaged(20, Vector3.zero, null, false);
		Assert.Same(c.v_damaged, vp.clip);
		c.noticef = true;
		// With noticef set, one update switches the voice to v_notice.
		Engine.Run(0.05f);
		Assert.Same(c.v_notice, vp.clip);
		c.damaged(1000, Vector3.zero, null, false);
		Engine.Run(0.05f);
		Assert.Same(c.DeathSound, vp.clip);
		Assert.True(vp.isPlaying);
		// The swing sound plays on the chara's own AudioSource, not on the voiceplayer child.
		c.gameObject.SendMessage("AttackSwingSound");
		Assert.Same(c.swingsound, c.GetComponent<AudioSource>().clip);
		Assert.True(c.GetComponent<AudioSource>().isPlaying);
		c.melee_ready = true;
		// ResetMelee clears melee_ready.
		c.gameObject.SendMessage("ResetMelee");
		Assert.False(c.melee_ready);
	}

	[Fact]
	public void AnOwnedBallHitsTheOtherSideOnceWithOwnerPowerAndKnocksItBack() {
		Scene.New();
		chara pl = Scene.Player(Vector3.zero);
		pl.Power = 20;
		pl.attackball = Scene.Ball(1, 5);
		chara foe = Foe(1, new Vector3(0, 0, 5));
		Scene.Frames(1);
		pl.gameObject.SendMessage("AttackKai");
		damageball ball = GameObject.Find("attackball(Clone)").GetComponent<damageball>();
		Assert.Same(pl, ball.Owner);
		Engine.Frame(0.02f);
		// The expected loss is 25 - 10 = 15, leaving 85; the owner takes nothing.
		Assert.Equal(100 - (25 - 10), foe.CurrentHp);
		Assert.Equal(100, pl.CurrentHp);
		Engine.Frame(0.02f);
		Assert.True(foe.transform.position.z > 5.1f);
		// The foe is put back inside the ball to show it is not hit a second time before the ball
		// is gone.
		foe.transform.position = new Vector3(0, 0, 5);
		Engine.Run(0.2f, 0.02f);
		Assert.Equal(85, foe.CurrentHp);
		Assert.False(ball);
	}

	[Fact]
	public void AnUnownedBallHitsAnySideButItsIgnoredOneAndAStayBallHitsEveryFewFrames() {
		Scene.New();
		Scene.Log();
		chara pl = Scene.Player(Vector3.zero);
		chara foe = Foe(1, new Vector3(3, 0, 0));
		var trap = (GameObject)Object.Instantiate(Scene.Ball(5, 30), Vector3.zero, Quaternion.identity);
		damageball db = trap.GetComponent<damageball>();
		db.notownedattack = true;
		db.ignoredamage_attri = 1;
		db.neverdead = true;
		Engine.Frame(0.02f);
		// On the first frame the trap takes 19 from the player and nothing from the foe.
		Assert.Equal(100 - 19, pl.CurrentHp);
		Assert.Equal(100, foe.CurrentHp);
		db.stayf = true;
		// 0.3 s at 0.02 s is 15 frames; one hit every 3 frames gives 5 hits of 20 on the foe, 100
		// to 0, and the trap still exists afterwards.
		db.stayhitframe = 3;
		Engine.Run(0.3f, 0.02f);
		Assert.Equal(100 - 20 * 5, foe.CurrentHp);
		Assert.True(trap);
	}

	[Fact]
	public void ABallWithOwnersearchfTakesTheCharaNamedOwnername() {
		Scene.New();
		chara pl = Scene.Player(Vector3.zero);
		GameObject ball = Scene.Ball(1, 0);
		ball.GetComponent<damageball>().ownersearchf = true;
		ball.GetComponent<damageball>().ownername = "Player";
		// The copy starts 50 away, and ownersearchf still makes the chara named Player its Owner.
		var b = (GameObject)Object.Instantiate(ball, new Vector3(0, 0, 50), Quaternion.identity);
		Scene.Frames(1);
		Assert.Same(pl, b.GetComponent<damageball>().Owner);
	}

	[Fact]
	public void ImpactReceiverCapsAndFlattensThePushDividesByMassAndFadesIt() {
		Scene.New();
		chara c = Foe();
		ImpactReceiver imp = c.GetComponent<ImpactReceiver>();
		Scene.Frames(1);
		// The 600 push is capped to 200 and its y part dropped, so with the 3 in the expected
		// value the first 0.1 s frame moves x by 200/3 * 0.1, about 6.67, and y stays 0.
		imp.AddImpact(new Vector3(3, 4, 0), 600);
		Engine.Frame(0.1f);
		Assert.Equal(200 / 3f * 0.1f, c.transform.position.x, 2);
		Assert.Equal(0, c.transform.position.y, 3);
		// After 3 s the push has faded out: another second moves nothing.
		Engine.Run(3, 0.1f);
		float x = c.transform.position.x;
		Engine.Run(1, 0.1f);
		Assert.Equal(x, c.transform.position.x, 3);
		// With true the cap is skipped: the full 600 / 3 moves z by 20 in one 0.1 s frame.
		imp.AddImpact(Vector3.forward, 600, true);
		Engine.Frame(0.1f);
		Assert.Equal(600 / 3f * 0.1f, c.transform.position.z, 2);
	}

	[Fact]
	public void AStraightShotFliesToItsTargetAndStopsAtTheFirstTriggerOffLayer20() {
		Scene.New();
		var target = Scene.Obj("goal");
		target.transform.position = new Vector3(0, 0, 10);
		GameObject shot = Scene.Prefab("bolt", typeof(SphereCollider), typeof(MoveStra), typeof(HitAndDie));
		shot.GetComponent<MoveStra>().namesearchf = true;
		shot.GetComponent<MoveStra>().searchname = "goal";
		// 0.5 per frame: ten 0.02 s frames in 0.2 s bring the shot to z 5.
		shot.GetComponent<MoveStra>().speed = 0.5f;
		shot.GetComponent<HitAndDie>().diedelay = 0.5f;
		var s = (GameObject)Object.Instantiate(shot, Vector3.zero, Quaternion.identity);
		var ghost = Scene.Add<SphereCollider>("ghost");
		ghost.isTrigger = true;
		// The layer-20 trigger at z 3 is passed through, and the plain trigger at z 6 stops the
		// shot.
		ghost.gameObject.layer = 20;
		ghost.transform.position = new Vector3(0, 0, 3);
		var wall = Scene.Add<SphereCollider>("wall");
		wall.isTrigger = true;
		wall.transform.position = new Vector3(0, 0, 6);
		Engine.Run(0.2f, 0.02f);
		Assert.Equal(5, s.transform.position.z, 3);
		Engine.Run(0.2f, 0.02f);
		// On the hit MoveStra is removed, the shot stays between 5.1 and 5.6 and diedelay 0.5 then
		// destroys it.
		Assert.Null(s.GetComponent<MoveStra>());
		float z = s.transform.position.z;
		Assert.InRange(z, 5.1f, 5.6f);
		Engine.Run(0.2f, 0.02f);
		Assert.Equal(z, s.transform.position.z);
		Engine.Run(0.4f, 0.02f);
		Assert.False(s);
	}

	[Fact]
	public void BallmanBurstsWhereItStandsAndAChildHandsItsTriggersToItsParent() {
		Scene.New();
		var bm = Scene.Add<ballman>("ballman");
		bm.boom = Scene.Prefab("boom");
		bm.transform.position = new Vector3(1, 2, 3);
		// Disappear spawns boom at ballman's own position and leaves ballman in place.
		bm.gameObject.SendMessage("Disappear");
		Assert.Equal(new Vector3(1, 2, 3), GameObject.Find("boom(Clone)").transform.position);
		Assert.True(bm);
		var parent = Scene.Add<Receiver>("parent");
		// The trigger child forwards its enter event to the parent as RedirectedOnTriggerEnter.
		Scene.Child(parent.gameObject, "sensor", typeof(SendColliderInfoToParent), typeof(SphereCollider)).GetComponent<SphereCollider>().isTrigger = true;
		var other = Scene.Add<SphereCollider>("other");
		Engine.Frame(0.02f);
		Assert.Same(other, parent.got);
	}

	/// <summary>
	/// Keeps the last collider passed to RedirectedOnTriggerEnter so the test can check what the
	/// child forwarded.
	/// </summary>
	class Receiver : MonoBehaviour {
		public Collider got;
		void RedirectedOnTriggerEnter(Collider c) { got = c; }
	}

	/// <summary>The footsteps spawned since the last call.</summary>
	static int Steps() {
		int n = 0;
		// Each clone found is renamed, so Find reaches the next one and no step is counted twice
		// across calls.
		for (GameObject go; (go = GameObject.Find("step(Clone)")) != null; n++) go.name = "counted";
		return n;
	}
}
