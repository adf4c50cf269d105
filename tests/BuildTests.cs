/*
 * Runs one full fight: a player with power 60 and an attack ball swings three times at an enemy,
 * then checks the enemy's death, the log's last line and the player's level and exp.
 */
using UnityEngine;
using Xunit;

public class BuildTests {
	[Fact]
	public void AFightEndsWithTheEnemysDeathLineAndExpInTheLog() {
		Scene.New();
		log lo = Scene.Log();
		chara hero = Scene.Player(Vector3.zero);
		hero.Power = 60;
		hero.attackball = Scene.Ball();
		chara foe = Scene.Chara("史莱姆", 1, new Vector3(0, 0, 5));
		foe.dropexp = 100;
		for (int i = 0; i < 3; i++) {
			Scene.Frames(1);
			hero.gameObject.SendMessage("AttackKai");
			// Moving the foe back after each swing cancels the knockback so every ball still
			// reaches it.
			foe.transform.position = new Vector3(0, 0, 5);
		}
		Scene.Frames(1);
		Assert.Equal(0, foe.CurrentHp);
		Assert.Equal("史莱姆死亡　经验+120", lo.GetComponent<GUIText>().text);
		Assert.Equal(2, hero.Level);
		Assert.Equal(120, hero.GetComponent<player>().exp);
	}
}
