// The example plays the engine's part: it builds a small field scene (the Player, a melee enemy, the
// log and the item table), runs frames, sends the animation events that the engine's animations would
// send, and prints what happened.
using System;
using UnityEngine;

static class Program {
	static void Main() {
		var log = new GameObject("log", typeof(GUIText), typeof(log));
		var items = new GameObject("ALL_miscdata", typeof(miscdata)).GetComponent<miscdata>();
		items.data = new[] { new miscdata.miscinfo { name = "粘液", cost = 10, explain = "素材" } };

		GameObject attackball = Blow(1.5f), slimeball = Blow(5);

		// The cameras and the hand that the Player's chara reaches through "playercamera".
		new GameObject("playercamera", typeof(Camera), typeof(dashcamera));
		new GameObject("handcamera", typeof(asight));
		new GameObject("hand", typeof(Animator));
		new GameObject("aim", typeof(GUITexture));
		new GameObject("sight");

		var pl = new GameObject("Player", typeof(CharacterController), typeof(CharacterMotorZ), typeof(ImpactReceiver), typeof(chara), typeof(player));
		chara hero = pl.GetComponent<chara>();
		hero.name = "勇者";
		hero.Level = 5;
		hero.Power = 60;
		hero.attackball = attackball;
		hero.PlayerAshioto = Engine.Prefab("ashioto");
		pl.GetComponent<ImpactReceiver>().mass = 10;

		var enemy = new GameObject("slime", typeof(CharacterController), typeof(CharacterMotorZ), typeof(ImpactReceiver), typeof(Animator), typeof(NavMeshAgent), typeof(chara));
		enemy.transform.position = new Vector3(0, 0, 6);
		enemy.transform.rotation = Quaternion.Euler(0, 180, 0);
		chara slime = enemy.GetComponent<chara>();
		slime.name = "史莱姆";
		slime.attribute = 1;
		slime.initlv = 3;
		slime.dropexp = 100;
		slime.dropitemindex = new[] { 0 };
		slime.dropitemrate = new[] { 1f };
		slime.attackball = slimeball;
		var mesh = new GameObject("Mesh");
		mesh.transform.parent = enemy.transform;
		mesh.transform.localPosition = Vector3.zero;
		mesh.transform.localRotation = Quaternion.identity;
		var notice = mesh.AddComponent<SphereCollider>();
		notice.isTrigger = true;
		notice.radius = 15;
		mesh.AddComponent<MeleeEnemy>();

		float enemyswing = 1, playerswing = 0;
		bool disappeared = false;
		for (int frame = 0; frame < 60 * 30 && hero.CurrentHp > 0; frame++) {
			Engine.Frame();
			if (!enemy) break;
			// The enemy's attack animation lands its blow once a second while "attack" is set.
			enemyswing += Time.deltaTime;
			if (enemy.GetComponent<Animator>().GetBool("attack") && enemyswing > 1f) {
				enemyswing = 0;
				enemy.SendMessage("AttackKai");
			}
			// The player's input: face the enemy, walk up to it, and swing when close.
			Vector3 to = enemy.transform.position - pl.transform.position;
			to.y = 0;
			pl.transform.rotation = Quaternion.LookRotation(to);
			pl.GetComponent<CharacterMotorZ>().inputMoveDirection = to.magnitude > 5.5f ? to.normalized : Vector3.zero;
			playerswing += Time.deltaTime;
			if (to.magnitude < 6.5f && playerswing > 0.8f && slime.CurrentHp > 0) {
				playerswing = 0;
				pl.SendMessage("AttackKai");
				Console.WriteLine("{0,5:0.00}s  勇者 HP {1}  史莱姆 HP {2}", Time.time, hero.CurrentHp, slime.CurrentHp);
			}
			// The death animation ends with the Disappear event.
			if (enemy.GetComponent<Animator>().GetBool("die") && !disappeared) {
				disappeared = true;
				enemy.SendMessage("Disappear");
			}
		}

		player data = pl.GetComponent<player>();
		Console.WriteLine("log:\n" + log.GetComponent<GUIText>().text);
		Console.WriteLine("exp {0}/{1}, level {2}", data.exp, data.maxexp, hero.Level);
		Console.WriteLine("勇者 HP {0}/{1}, 史莱姆 HP {2}{3}", hero.CurrentHp, hero.MaxHp, slime.CurrentHp, enemy ? "" : " (gone)");
		foreach (miscowndata m in data.item) Console.WriteLine("item: {0} x{1}", items.data[m.dataindex].name, m.num);
	}

	/// <summary>The blow of a melee attack: a short-lived trigger sphere, owned by whoever swings.</summary>
	static GameObject Blow(float radius) {
		GameObject ball = Engine.Prefab("attackball", typeof(SphereCollider), typeof(damageball));
		ball.GetComponent<SphereCollider>().isTrigger = true;
		ball.GetComponent<SphereCollider>().radius = radius;
		ball.GetComponent<damageball>().basedamage = 5;
		return ball;
	}
}
