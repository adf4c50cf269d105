using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The player's own data, beside its chara on "Player": experience, money, mp, weapons, items, magic,
/// ammunition, story progress and the current quest.
/// </summary>
public class player : MonoBehaviour {
	public int exp;
	public int maxexp = 100;
	public int money;
	public int nowmp;

	//装備中の武器(weaponの番号)　サブ武器がなければ-1
	public int nowequip;
	public int subequip = -1;

	public List<miscowndata> weapon = new List<miscowndata>();
	public List<miscowndata> item = new List<miscowndata>();

	public int[] shortcutmagic = new int[1];
	public int choisemagic;

	//弾種ごとの所持弾数
	public int[] ownedmag = new int[3];

	public int mainprogress;

	public bool nowquestf;
	public nowquestdata qstdata = new nowquestdata();
	public bool targetareaf;
	public bool forcity;

	//達成したクエストの番号
	public List<int> huntsubdoneindex = new List<int>();
	public List<int> collsubdoneindex = new List<int>();
	public List<int> defsubdoneindex = new List<int>();

	/// <summary>
	/// Adds the exp; each time it reaches maxexp the Player's chara levels up, which raises maxexp.
	/// </summary>
	public void GetExp(int num) {
		exp += num;
		chara ca = GetComponent<chara>();
		while (exp >= maxexp) {
			ca.LevelUp();
		}
	}

	/// <summary>
	/// One more of the item: its row grows, or a new row is added.
	/// </summary>
	public void GetItem(int dataindex) {
		int row = ItemSearch(dataindex);
		if (row != -1) {
			item[row].num++;
		} else {
			miscowndata m = new miscowndata();
			m.dataindex = dataindex;
			m.num = 1;
			item.Add(m);
		}
	}

	/// <summary>
	/// The row that holds the item, -1 where none does.
	/// </summary>
	public int ItemSearch(int dataindex) {
		return item.FindIndex(m => m.dataindex == dataindex);
	}

	/// <summary>
	/// Takes num of the row's item; the row goes when none are left.
	/// </summary>
	public void RemoveItem(int row, int num) {
		item[row].num -= num;
		if (item[row].num <= 0) {
			item.RemoveAt(row);
		}
	}

	/// <summary>
	/// Looks for the target area, an object named "area" and its number; targetareaf tells whether it
	/// was found.
	/// </summary>
	public void SearchTargetArea(int area) {
		targetareaf = GameObject.Find("area" + area) != null;
	}
}
