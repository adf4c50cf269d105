using UnityEngine;
using System;

/// <summary>
/// Every weapon's table, on "ALL_weapondata". Each stat has a base value and a step per forge level.
/// </summary>
public class weapondata : MonoBehaviour {
	[Serializable]
	public class weaponinfo {
		public string name;
		public string prefabpath;
		public string iconpath;
		public string explanation;
		public int cost;
		public int magtype;
		public int magcapa;
		public int magcapau;
		public int damage;
		public int damageu;
		public float speed;
		public float speedu;
		public float reloadtime;
		public float reloadtimeu;
		//強化に使う素材(miscdataの番号)
		public int[] sozai;
	}

	public weaponinfo[] data;

	/// <summary>
	/// The base plus the per-level step times the level; kind 0 damage, 1 speed, 2 magazine, 3 reload.
	/// </summary>
	public float GetStatusWithLevel(int level, int dataindex, int kind) {
		weaponinfo w = data[dataindex];
		switch (kind) {
			case 0:
				return w.damage + w.damageu * level;
			case 1:
				return w.speed + w.speedu * level;
			case 2:
				return w.magcapa + w.magcapau * level;
			default:
				return w.reloadtime + w.reloadtimeu * level;
		}
	}
}
