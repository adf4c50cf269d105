/*
 * Tests scroll_vert's item, sale, weapon, shop, sell, forge and quest modes. Screen builds the
 * named texts and buttons, the item and weapon tables, and a Player. List adds a 640 × 600 list
 * with the chosen mode flags set. Row, Press, Text and Alpha touch a row, tap a button and read
 * the results. Every test builds its own screen, so saved progress and the tables start from what
 * Screen sets.
 */
using UnityEngine;
using Xunit;

public class MenuTests {
	/// <summary>
	/// Each name becomes its own GUIText object.
	/// </summary>
	static readonly string[] texts = { "item_exp", "item_expback", "sell_ownvalue", "sell_value", "sell_num", "weap_exp", "weap_name", "weap_bkind",
		"weap_damage", "weap_speed", "weap_mag", "weap_reload", "enforcecount", "weap1_name", "weap2_name", "mon_ld", "needsozai", "fire_up_txt",
		"rensya_up_txt", "tama_up_txt", "reload_up_txt", "kyokahaba", "kyokalv", "questname", "target", "targetlv", "region", "gold", "exp", "hostname" };
	/// <summary>
	/// Screen lays these out two per row, at x 0.8 and 0.95, with y starting at 0.05 and rising
	/// 0.085 per row. For example, index 5 sits at (0.95, 0.22).
	/// </summary>
	static readonly string[] buttons = { "item_sort", "item_trush", "sell_plusmax", "sell_plus", "sell_minus", "rotensell_sell", "forgebuy_buy",
		"forgesell_sell", "equipb", "weap1back", "weap2back", "magtypeicon", "wepicon", "fire_up", "rensya_up", "tama_up", "reload_up",
		"fire_up_icon", "rensya_up_icon", "tama_up_icon", "reload_up_icon" };

	/// <summary>A shop or menu screen: every text and button that scroll_vert looks up, the tables, and the Player.</summary>
	static player Screen(int progress = 0) {
		Scene.New();
		PreviewLabs.PlayerPrefs.SetInt("progress10", progress);
		foreach (string t in texts) Scene.Add<GUIText>(t);
		for (int i = 0; i < buttons.Length; i++) Scene.Button(buttons[i], i % 2 == 0 ? 0.8f : 0.95f, 0.05f + 0.085f * (i / 2));
		Scene.Add<miscdata>("ALL_miscdata").data = new[] {
			new miscdata.miscinfo { name = "铁矿", cost = 10, explain = "坚硬_的矿石" },
			new miscdata.miscinfo { name = "药草", cost = 40, explain = "回复" },
			new miscdata.miscinfo { name = "宝石", cost = 100, explain = "闪亮" } };
		// Only the pistol has per-level increments (the fields ending in u) and materials, and the
		// weapon and forge tests work those out.
		Scene.Add<weapondata>("ALL_weapondata").data = new[] {
			new weapondata.weaponinfo { name = "pistol", cost = 300, magtype = 0, magcapa = 12, magcapau = 2, damage = 10, damageu = 3, speed = 6,
				speedu = -0.5f, reloadtime = 2, reloadtimeu = -0.1f, sozai = new[] { 0, 1, 2, 0, 1 }, explanation = "小型_手枪", iconpath = "icon/pistol" },
			new weapondata.weaponinfo { name = "rifle", cost = 1000, magtype = 1, magcapa = 5, damage = 40, speed = 2, reloadtime = 3, explanation = "", iconpath = "" },
			new weapondata.weaponinfo { name = "shotgun", cost = 600, magtype = 2, magcapa = 8, damage = 25, speed = 1.5f, reloadtime = 2.5f, explanation = "", iconpath = "" } };
		return Scene.Player(Vector3.zero).GetComponent<player>();
	}

	/// <summary>
	/// Each mode name must match a public bool field of scroll_vert. The field is set by reflection
	/// before the first frame runs the list.
	/// </summary>
	static scroll_vert List(params string[] modes) {
		var sv = Scene.Obj("list", typeof(AudioSource)).AddComponent<scroll_vert>();
		sv.length = 640;
		sv.height = 600;
		foreach (string m in modes) typeof(scroll_vert).GetField(m).SetValue(sv, true);
		Scene.Frames(1);
		return sv;
	}

	/// <summary>
	/// Row i is touched at x 100 and y = 720 − 60 − 105·i, so row 0 is at 660 and row 1 at 555.
	/// </summary>
	static void Row(int i) { Scene.Touch(new Vector2(100, 720 - 60 - 105 * i)); }
	static void Press(string button) { Scene.Tap(GameObject.Find(button).GetComponent<GUITexture>()); }
	static string Text(string name) { return GameObject.Find(name).GetComponent<GUIText>().text; }
	static float Alpha(string name) { return GameObject.Find(name).GetComponent<GUITexture>().color.a; }

	[Fact]
	public void TheItemListNamesAndSortsTheItemsExplainsATappedOneAndTrashesIt() {
		player p = Screen();
		p.item.Add(new miscowndata { dataindex = 2, num = 3, sortkey = 1 });
		p.item.Add(new miscowndata { dataindex = 0, num = 5 });
		scroll_vert sv = List("FORITEMLIST");
		// Names come padded with full-width spaces. The gem, added first, lists first.
		Assert.Equal(new[] { "宝石　　　　　　　　", "铁矿　　　　　　　　" }, sv.name);
		// The trash button is dimmed to 0.4 with no row chosen and to 0.5 once one is.
		Assert.Equal(0.4f, Alpha("item_trush"), 3);
		Row(1);
		// Row 1 is the iron ore, and each underscore in its text becomes a line break.
		Assert.Equal("坚硬\n的矿石", Text("item_exp"));
		Assert.Equal(0.5f, Alpha("item_trush"), 3);
		// Sorting reorders p.item itself, putting data index 0 first.
		Press("item_sort");
		Assert.Equal(0, p.item[0].dataindex);
		Assert.StartsWith("铁矿", sv.name[0]);
		// Trash removes the chosen item. The text becomes a single space and the choice resets to
		// -1.
		Press("item_trush");
		Assert.Single(p.item);
		Assert.Equal(new[] { "宝石　　　　　　　　" }, sv.name);
		Assert.Equal(" ", Text("item_exp"));
		Assert.Equal(-1, sv.nowchoise);
	}

	[Fact]
	public void TheItemSaleCountsWrapBetweenZeroAndTheNumberHeldAndSellingPaysAndEmptiesTheRow() {
		player p = Screen();
		p.item.Add(new miscowndata { dataindex = 1, num = 3 });
		scroll_vert sv = List("FORITEMLIST", "FORITEMSELL");
		// In sale mode the name is padded to a shorter width.
		Assert.Equal("药草　　　　　　", sv.name[0]);
		Row(0);
		// With 3 held, four presses count 1, 2, 3 and then wrap to 0. Two minus presses go from 0
		// to 3, then to 2.
		for (int i = 0; i < 4; i++) Press("sell_plus");
		Scene.Frames(1);
		Assert.Equal("0", Text("sell_num"));
		Press("sell_minus");
		Press("sell_minus");
		Scene.Frames(1);
		Assert.Equal("2", Text("sell_num"));
		// Two herbs at 40 each come to 80.
		Assert.Equal("80 G", Text("sell_value"));
		Press("rotensell_sell");
		Assert.Equal(80, p.money);
		Assert.Equal(1, p.item[0].num);
		// plusmax picks the one herb left, which sells for 40 (120 in all). The emptied row goes
		// away and the choice resets.
		Press("sell_plusmax");
		Press("rotensell_sell");
		Assert.Equal(120, p.money);
		Assert.Empty(p.item);
		Assert.Equal(-1, sv.nowchoise);
		Scene.Frames(1);
		Assert.Equal("120 G", Text("sell_ownvalue"));
	}

	[Fact]
	public void TheWeaponListShowsUpgradedStatsAndEquipsASlotButNeverOneWeaponInBoth() {
		player p = Screen();
		p.weapon.Add(new miscowndata { dataindex = 0, lv_fire = 2, lv_speed = 2, lv_mag = 1, lv_reload = 5 });
		p.weapon.Add(new miscowndata { dataindex = 2 });
		List("FORWEAPONLIST");
		Row(0);
		Assert.Equal("pistol", Text("weap_name"));
		// Upgraded values: damage 10 + 2·3 = 16, magazine 12 + 1·2 = 14, reload 2 + 5·(−0.1) =
		// 1.5. The enforce count is the sum of the levels, 2 + 2 + 1 + 5 = 10.
		Assert.Equal("16", Text("weap_damage"));
		Assert.Equal("12.0", Text("weap_speed"));
		Assert.Equal("14", Text("weap_mag"));
		Assert.Equal("1.5", Text("weap_reload"));
		Assert.Equal("小型\n手枪", Text("weap_exp"));
		Assert.Equal("子弾    轻弾", Text("weap_bkind"));
		Scene.Frames(1);
		Assert.Equal("強化:10", Text("enforcecount"));
		// With slot 2 chosen, the pistol, already in slot 1 as nowequip 0, is refused, and
		// subequip stays -1.
		Press("weap2back");
		Press("equipb");
		Assert.Equal(-1, p.subequip);
		Row(0);
		Row(1);
		Press("equipb");
		Assert.Equal(1, p.subequip);
		// Equipping the chosen shotgun in slot 1 would put it in both slots, so nowequip stays 0.
		Press("weap1back");
		Press("equipb");
		Assert.Equal(0, p.nowequip);
		Scene.Frames(1);
		Assert.Equal("装备1pistol", Text("weap1_name"));
		Assert.Equal("装备2shotgun", Text("weap2_name"));
	}

	[Fact]
	public void TheWeaponShopStocksUpToTheFirstLockedWeaponAndSellsWhatThePlayerCanPay() {
		player p = Screen(3);
		p.money = 500;
		var sv = Scene.Obj("list", typeof(AudioSource)).AddComponent<scroll_vert>();
		sv.FORWEAPONLIST = sv.FORWEAPONBUY = true;
		sv.length = 640;
		sv.height = 600;
		// Each stock entry pairs a weapon index with the progress that unlocks it: pistol at 0,
		// shotgun at 2, rifle at 5. At progress 3 the list stops before the rifle.
		sv.soldweaponindex = new[] { 0, 2, 1 };
		sv.soldweaponprog = new[] { 0, 2, 5 };
		Scene.Frames(1);
		Assert.Equal(new[] { "pistol              ", "shotgun             " }, sv.name);
		// The shotgun costs 600 against 500 money, so buy is dimmed and does nothing.
		Row(1);
		Assert.Equal(0.4f, Alpha("forgebuy_buy"), 3);
		Press("forgebuy_buy");
		Assert.Empty(p.weapon);
		Row(0);
		Scene.Frames(1);
		Assert.Equal("300 G", Text("sell_value"));
		Assert.Equal(0.5f, Alpha("forgebuy_buy"), 3);
		// The pistol at 300 leaves 200, and the new weapon starts at level 0 with num 12, its
		// magcapa.
		Press("forgebuy_buy");
		Assert.Equal(200, p.money);
		Assert.Equal(0, p.weapon[0].dataindex);
		Assert.Equal(12, p.weapon[0].num);
		Assert.Equal(0, p.weapon[0].lv_fire);
	}

	[Fact]
	public void AWeaponThatIsNeitherEquippedSellsForHalfAndTheEquipIndicesAboveItMoveDown() {
		player p = Screen();
		// Held weapons by table index are pistol, shotgun, rifle. nowequip 2 is the rifle and
		// subequip 0 is the pistol.
		foreach (int d in new[] { 0, 2, 1 }) p.weapon.Add(new miscowndata { dataindex = d });
		p.nowequip = 2;
		p.subequip = 0;
		scroll_vert sv = List("FORWEAPONLIST", "FORWEAPONSALE");
		Row(0);
		// Row 0 is equipped, so selling it does nothing.
		Press("forgesell_sell");
		Assert.Equal(3, p.weapon.Count);
		Row(0);
		// Row 1, the shotgun, sells for half of 600, that is 300. Removing list index 1 moves
		// nowequip from 2 to 1, while subequip 0, below it, stays.
		Row(1);
		Scene.Frames(1);
		Assert.Equal("300 G", Text("sell_value"));
		Press("forgesell_sell");
		Assert.Equal(300, p.money);
		Assert.Equal(new[] { 0, 1 }, p.weapon.ConvertAll(w => w.dataindex));
		Assert.Equal(1, p.nowequip);
		Assert.Equal(0, p.subequip);
		Assert.Equal(2, sv.name.Length);
	}

	[Fact]
	public void TheForgeShowsCostAndMaterialsAndForgingRaisesTheLevelChargesAndTakesTheMaterials() {
		player p = Screen();
		p.money = 1000;
		p.weapon.Add(new miscowndata { dataindex = 0, lv_fire = 2 });
		p.item.Add(new miscowndata { dataindex = 0, num = 2 });
		p.item.Add(new miscowndata { dataindex = 1, num = 3 });
		List("FORWEAPONLIST", "FORWEAPONFORGE");
		Row(0);
		// Forging fire at lv_fire 2 costs 450 and needs iron 2 (2 held) and herb 1 (3 held). It
		// raises damage from 10 + 2·3 = 16 to 19.
		Press("fire_up");
		Scene.Frames(1);
		Assert.Equal("450 G", Text("sell_value"));
		Assert.Equal("铁矿 2/2\n药草 1/3\n", Text("needsozai"));
		Assert.Equal("强化后：16->19", Text("kyokahaba"));
		Assert.Equal(0.5f, Alpha("forgesell_sell"), 3);
		// Forging sets lv_fire to 3 and takes 450 (1000 down to 550). It removes the iron ore, now
		// at zero, and takes the herbs from 3 to 2.
		Press("forgesell_sell");
		Assert.Equal(3, p.weapon[0].lv_fire);
		Assert.Equal(550, p.money);
		Assert.Single(p.item);
		Assert.Equal(2, p.item[0].num);
		Scene.Frames(1);
		Assert.Equal(0.4f, Alpha("forgesell_sell"), 3);
		// At level 5 forging changes nothing and the text falls back to its label. A new fire_up
		// then asks for a weapon choice.
		p.weapon[0].lv_fire = 5;
		Press("forgesell_sell");
		Assert.Equal(5, p.weapon[0].lv_fire);
		Assert.Equal("强化材料", Text("kyokahaba"));
		Press("fire_up");
		Assert.Equal("强化对象/选择武器", Text("needsozai"));
	}

	[Fact]
	public void QuestBoardsListUnlockedQuestsUpToTheFirstLockedOneAndATapFillsOrClearsTheDetails() {
		// Each board gets a fresh Screen at progress 3 and the same four quests.
		foreach (string board in new[] { "FORQUESTHUNT", "FORQUESTCOLL", "FORQUESTDEF" }) {
			player p = Screen(3);
			var quests = new[] {
				new questinfo { questname = "q0", targetname = "crab", targetnum = 5, enemylv = 7, regionname = "港口", reward = 300, explane = "a_b", hostname = "host" },
				new questinfo { questname = "q1", unlockprogress = 2 }, new questinfo { questname = "q2", unlockprogress = 5 }, new questinfo { questname = "q3" } };
			GameObject all = Scene.Obj("ALL_quest");
			all.AddComponent<questdata_hunt>().data.AddRange(quests);
			all.AddComponent<questdata_coll>().data.AddRange(quests);
			all.AddComponent<questdata_defend>().data.AddRange(quests);
			p.huntsubdoneindex.Add(0);
			scroll_vert sv = List("FORQUESTLIST", board);
			Assert.Equal(new[] { "q0", "q1" }, sv.name);
			Row(0);
			Assert.Equal("-q0-", Text("questname"));
			// Only the target text differs per board: a count with 只, a count with 个, or the bare
			// name.
			Assert.Equal(board == "FORQUESTHUNT" ? "crab 5只" : board == "FORQUESTCOLL" ? "crab 5个" : "crab", Text("target"));
			Assert.Equal("大约7Lv", Text("targetlv"));
			Assert.Equal("港口", Text("region"));
			Assert.Equal("300 G", Text("gold"));
			Assert.Equal("a\nb", Text("exp"));
			Assert.Equal("・委托人 host", Text("hostname"));
			// Touching the chosen row again clears the details, leaving only the host label's
			// prefix.
			Row(0);
			Assert.Equal(string.Empty, Text("questname"));
			Assert.Equal("・委托人 ", Text("hostname"));
		}
	}
}
