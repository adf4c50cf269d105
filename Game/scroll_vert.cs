/*
 * Runs a touch-driven vertical scrolling list whose job depends on inspector flags: item
 * inventory, item selling, weapon buying, weapon selling, weapon forging, weapon equipping, one of
 * three quest lists, or a plain menu that spawns a prefab per row. Start reads the flags, finds
 * the scene objects it needs by name, and fills the name array through one of the formname
 * methods. Each frame, Update turns touch drags into scrollPosition, a short tap into a row choice
 * in nowchoise, and button taps into changes to player money, items, weapons or equipment. OnGUI
 * draws name inside a scroll view at scrollPosition, so Update and OnGUI must share the same row
 * geometry.
 */
using UnityEngine;

//縦スクロール用のスクリプトです
public class scroll_vert : MonoBehaviour {
	//機能選択用変数
	public bool FORQUESTLIST;
	/// <summary>
	/// These flags pick the mode. Start checks FORITEMLIST first, then FORWEAPONLIST, then
	/// FORQUESTLIST, so a list flag wins over the other two. The sub-flags are read only inside
	/// their list's branch. With no list flag set, a tapped row instantiates its prefab from
	/// instant.
	/// </summary>
	public bool FORQUESTHUNT;
	public bool FORQUESTCOLL;
	public bool FORQUESTDEF;
	public bool FORITEMLIST;
	public bool FORITEMSELL;
	public bool FORWEAPONLIST;
	public bool FORWEAPONBUY;
	public bool FORWEAPONSALE;
	public bool FORWEAPONFORGE;
	
	public bool pushandbackchange; //色を反転させるときはチェック 名前と背景の色を逆にします
	
	public Texture back; //背景
	public Texture changeback; //選択時の背景
	
	GameObject sortb; //並び替えオブジェクト
	GameObject trushb; //捨てるオブジェクト
	GameObject questdata; //委託データ
	GameObject saleb;
	GameObject minus;
	GameObject plus;
	GameObject sellnum;
	GameObject plusmax;
	GUIText expback; //本文テキスト
	GUIText ownmoney; //所持金
	GameObject sellvalue;
	/// <summary>
	/// Count the item-sell buttons set. Plus, minus and max keep it between 0 and the chosen item's
	/// num. Choosing a new row or completing a sale resets it to 0.
	/// </summary>
	int nowsellnum = 0;
	
	GUIText damage;
	GUIText speed;
	GUIText mag;
	GUIText reload;
	GUIText mon_tracer;
	
	/// <summary>
	/// In buy mode the inspector fills this with the data index of each weapon on sale. In sale,
	/// forge and equip modes Start replaces it with the dataindex of each owned weapon, so row i
	/// always maps to WEAPDATA.data[soldweaponindex[i]].
	/// </summary>
	public int[] soldweaponindex; //売っている武器番号
	/// <summary>
	/// Parallel to soldweaponindex: the progress value each sale weapon needs. formnameforfl stops
	/// the list at the first entry above the current progress.
	/// </summary>
	public int[] soldweaponprog; //売っている武器の解禁進行度
	
	GUITexture fireup; //射撃速度強化での表示用
	GUITexture rensyaup;
	GUITexture tamaup;
	GUITexture reloadup;
	
	GUITexture fireupic;
	GUITexture rensyaupic;
	GUITexture tamaupic;
	GUITexture reloadupic;
	
	GUIText fireuptx;
	GUIText rensyauptx;
	GUIText tamauptx;
	GUIText reloaduptx;
	
	GUIText forge_nowkyokalv;
	GUIText forge_nowkyokahaba;
	
	GUITexture buyb; //購入ボックス
	GUITexture magtypeicon; //弾種アイコン
	GUITexture weaponicon; //武器アイコン
	
	GUIText weaponname; //武器名
	GUIText magtypechar; //弾種文字
	GUIText enforcelv; //強化レベル
	
	GUIText wep1_tx;
	GUIText wep2_tx;
	GUITexture wep1_back;
	GUITexture wep2_back;
	GUITexture equipb;
	public Texture equipedicon;
	
	public Color fontcolornormal;
	public Color fontcolorpushed;
	
	public Texture icon_sozai; //素材アイコン
	public Texture icon_kankin; //貨金アイコン
	
	public int beginx; //始点x
	public int beginy; //始点y
	public int length; //表示長さ
	public int height; //表示高さ
	/// <summary>
	/// Holds one display string per row. Every loop in Update and OnGUI uses its length as the row
	/// count, so it must stay in step with pl.item, pl.weapon or the quest data, depending on the
	/// mode.
	/// </summary>
	public string[] name; //項目名格納配列
	public int fontsize = 45; //列挙内容フォントサイズ
	public int haba = 102; //アイテム同士の間隔
	/// <summary>
	/// Prefabs by row index, used only when no list flag is set. A null entry makes that row do
	/// nothing when tapped.
	/// </summary>
	public GameObject[] instant; //肥大用プレハブ
	public Font font; //表示フォント
	
	
	public GUIStyle gstyle;
	
	public GUISkin skin;
	
	player	pl;
	miscdata msc;
	
	GameObject itemexp;
	
	weapondata WEAPDATA;
	
	/// <summary>
	/// Vertical touch delta from the last Moved touch. When no drag happens in a frame, Update
	/// eases it toward 0 and keeps adding it to the scroll, which gives inertia.
	/// </summary>
	float lastmove;
	/// <summary>
	/// Set during a frame in which a drag moved the list. It is cleared at the end of each Update,
	/// so inertia only applies to frames with no drag.
	/// </summary>
	bool movef;
	/// <summary>
	/// Seconds spent dragging in the current touch. A release only counts as a row tap while this
	/// is under 0.1. It returns to 0 only in a frame with no touches.
	/// </summary>
	float count;
	/// <summary>
	/// Written by drags and inertia in Update, then passed to GUI.BeginScrollView in OnGUI.
	/// BeginScrollView returns it, possibly clamped. Row hit tests in Update add its y so taps line
	/// up with scrolled rows.
	/// </summary>
	Vector2 scrollPosition;
	
	/// <summary>
	/// Index of the chosen row, or -1 for none. Depending on the mode, it also indexes pl.item,
	/// pl.weapon, soldweaponindex or the quest data, so anything that removes rows must reset it or
	/// move it.
	/// </summary>
	public int nowchoise = -1;
	/// <summary>
	/// Equip slot chosen in the plain weapon list: 0, 1, or -1 for none. Tapping a slot's backdrop
	/// toggles it.
	/// </summary>
	int nowchoise_slot = -1;
	/// <summary>
	/// Stat chosen for forging: 0 fire, 1 rate, 2 magazine, 3 reload, or -1 for none.
	/// SwitchForgeTarget sets it and also draws from it.
	/// </summary>
	int nowchoiseforge = -1;
	public Texture2D checkedqst;
	public Texture2D checkedqst2;
	
	/// <summary>
	/// When true, input and drawing also run while Time.timeScale is 0. When false, both stop
	/// during a pause.
	/// </summary>
	public bool timestopmove = true;
	
	/// <summary>
	/// Copies each owned item's name from miscdata into name, using the same index as pl.item. Each
	/// name is padded with full-width spaces to 10 characters, or 8 when selling, so the count or
	/// price added in OnGUI lines up. Longer names are left as they are. name must already hold at
	/// least pl.item.Count entries.
	/// </summary>
	void formnameforil () { //アイテムの配置を格納
		for (int i=0; i<pl.item.Count; i++) {
			name[i] = msc.data[pl.item[i].dataindex].name;
			int weepchar = name[i].Length;
			int charmax = 10;
			if (FORITEMSELL) {
				charmax = 8;
			}
			// Pad count is charmax minus the name length. For example, a 6-character name in the
			// inventory gets 4 spaces, and a 12-character name gets none because the loop bound is
			// negative.
			for (int l=0; l<charmax-weepchar; l++) {
				name[i] += "　";
			}
		}
	}
	
	/// <summary>
	/// Sizes name to the leading run of hunt quests whose unlockprogress does not exceed the saved
	/// progress. If the list is empty, name keeps its previous array. For example, with unlock
	/// values {0,0,5,1} and progress 2, the loop stops at i=2, so two rows are shown even though
	/// the fourth quest is also unlocked.
	/// </summary>
	void formnameforqst_hunt () {
		int unlockpro = savedata.GetProgress(10);
		int lastdt = this.questdata.GetComponent<questdata_hunt>().data.Count;
		for (int i=0; i<lastdt; i++) {
			if (unlockpro < this.questdata.GetComponent<questdata_hunt>().data[i].unlockprogress) {
				name = new string[i];
				break;
			}
			else {
				if (i == lastdt-1) {
					name = new string[i+1];
				}
			}
		}
		// Fills the rows by index, so row i always matches data[i]. The tap handler in Update
		// depends on this.
		for (int i=0; i<name.Length; i++) {
			name[i] = this.questdata.GetComponent<questdata_hunt>().data[i].questname;
		}
		
	}
	
	/// <summary>
	/// Same prefix rule and filling as the hunt version, applied to the collection quest component.
	/// </summary>
	void formnameforqst_coll () {
		int unlockpro = savedata.GetProgress(10);
		int lastdt = this.questdata.GetComponent<questdata_coll>().data.Count;
		for (int i=0; i<lastdt; i++) {
			if (unlockpro < this.questdata.GetComponent<questdata_coll>().data[i].unlockprogress) {
				name = new string[i];
				break;
			}
			else {
				if (i == lastdt-1) {
					name = new string[i+1];
				}
			}
		}
		for (int i=0; i<name.Length; i++) {
			name[i] = this.questdata.GetComponent<questdata_coll>().data[i].questname;
		}
		
	}
	
	/// <summary>
	/// Same prefix rule and filling as the hunt version, applied to the defend quest component.
	/// </summary>
	void formnameforqst_def () {
		int unlockpro = savedata.GetProgress(10);
		int lastdt = this.questdata.GetComponent<questdata_defend>().data.Count;
		for (int i=0; i<lastdt; i++) {
			if (unlockpro < this.questdata.GetComponent<questdata_defend>().data[i].unlockprogress) {
				name = new string[i];
				break;
			}
			else {
				if (i == lastdt-1) {
					name = new string[i+1];
				}
			}
		}
		for (int i=0; i<name.Length; i++) {
			name[i] = this.questdata.GetComponent<questdata_defend>().data[i].questname;
		}
		
	}
	
	/// <summary>
	/// Builds the shop rows. The first loop sizes name to the leading run of entries whose
	/// soldweaponprog does not exceed the saved progress. The second fills that many rows and stops
	/// at the same point. Names are padded with ASCII spaces to 20 characters so the price added in
	/// OnGUI lines up.
	/// </summary>
	void formnameforfl () { //武器商店の配置を格納
		int unlockpro = savedata.GetProgress(10);
		for (int i=0; i<soldweaponindex.Length; i++) {
			if (soldweaponprog[i] > unlockpro) {
				name = new string[i];
				break;
			}
			else {
				if (i == soldweaponindex.Length-1) {
					name = new string[i+1];
				}
			}
		}
		// The break here matches the first loop's cut-off, so i never passes the length name was
		// given.
		for (int i=0; i<soldweaponindex.Length; i++) {
			if (soldweaponprog[i] > unlockpro) {
				break;
			}
			name[i] = WEAPDATA.data[soldweaponindex[i]].name;
			int weepchar = name[i].Length;
			int charmax = 20; 
			for (int l=0; l<charmax-weepchar; l++) {
				name[i] += " ";
			}
		}
		
	}
	
	/// <summary>
	/// Builds one row per owned weapon, in pl.weapon order, padded to 20 characters. It is used by
	/// the sale, forge and equip modes.
	/// </summary>
	void formnameforfl_sell () { //武器商店の配置を格納
		
		name = new string[pl.weapon.Count];
		for (int i=0; i<pl.weapon.Count; i++) {
			name[i] = WEAPDATA.data[pl.weapon[i].dataindex].name;
			int weepchar = name[i].Length;
			int charmax = 20; 
			for (int l=0; l<charmax-weepchar; l++) {
				name[i] += " ";
			}
		}
		
	}
	
	// Use this for initialization
	void Start () {
		// Scales the inspector font size by screen width against 1280. For example, 45 at width
		// 1920 gives 86400/1280 = 67.5, which is cast to 67.
		gstyle.fontSize = (int)(fontsize*Screen.width/1280.0f);
		gstyle.font = font; //表示フォント設定
		
		gstyle.normal.textColor = fontcolornormal;
		
		// Item modes find their buttons and price labels by scene name. Buttons start dimmed at
		// the grey colour used throughout to mean inactive, and the 0.5 grey means active. The
		// rows are built only after pl and msc are looked up, because formnameforil reads both.
		if (FORITEMLIST) {
			if (!FORITEMSELL) {
				sortb = GameObject.Find("item_sort");
				trushb = GameObject.Find("item_trush");
				trushb.GetComponent<GUITexture>().color = new Color(0.2f, 0.2f, 0.2f, 0.4f);
			}
			else {
				expback = GameObject.Find("item_expback").GetComponent<GUIText>();
				ownmoney = GameObject.Find("sell_ownvalue").GetComponent<GUIText>();
				ownmoney.text = "0 G";
				sellvalue = GameObject.Find("sell_value");
				sellvalue.GetComponent<GUIText>().text = "0 G";
				plusmax = GameObject.Find("sell_plusmax");
				sellnum = GameObject.Find("sell_num");
				sellnum.GetComponent<GUIText>().text = "" + nowsellnum;
				plus = GameObject.Find("sell_plus");
				minus = GameObject.Find("sell_minus");
				saleb = GameObject.Find("rotensell_sell");
				saleb.GetComponent<GUITexture>().color = new Color(0.2f, 0.2f, 0.2f, 0.4f);
			}
			itemexp = GameObject.Find("item_exp");
			
			// Clearing here runs on the inspector-set array, which is then replaced by a new one
			// sized to the current list.
			System.Array.Clear(name, 0 , name.Length);
			pl = GameObject.Find ("Player").GetComponent<player>();
			name = new string[pl.item.Count];
			msc = GameObject.Find("ALL_miscdata").GetComponent<miscdata>();
			formnameforil();
		}
		else if (FORWEAPONLIST) {
			System.Array.Clear(name, 0 , name.Length);
			WEAPDATA = GameObject.Find("ALL_weapondata").GetComponent<weapondata>();
			pl = GameObject.Find ("Player").GetComponent<player>();
			if (!FORWEAPONFORGE) {
				itemexp = GameObject.Find("weap_exp");
			}
			else {
				mon_tracer = GameObject.Find("mon_ld").GetComponent<GUIText>();
				msc = GameObject.Find("ALL_miscdata").GetComponent<miscdata>();
				itemexp = GameObject.Find("needsozai");
				fireup = GameObject.Find("fire_up").GetComponent<GUITexture>();
				rensyaup = GameObject.Find("rensya_up").GetComponent<GUITexture>();
				tamaup = GameObject.Find("tama_up").GetComponent<GUITexture>();
				reloadup = GameObject.Find("reload_up").GetComponent<GUITexture>();
				
				fireupic = GameObject.Find("fire_up_icon").GetComponent<GUITexture>();
				rensyaupic = GameObject.Find("rensya_up_icon").GetComponent<GUITexture>();
				tamaupic = GameObject.Find("tama_up_icon").GetComponent<GUITexture>();
				reloadupic = GameObject.Find("reload_up_icon").GetComponent<GUITexture>();
				
				fireuptx = GameObject.Find("fire_up_txt").GetComponent<GUIText>();
				rensyauptx = GameObject.Find("rensya_up_txt").GetComponent<GUIText>();
				tamauptx = GameObject.Find("tama_up_txt").GetComponent<GUIText>();
				reloaduptx = GameObject.Find("reload_up_txt").GetComponent<GUIText>();
				
			}
			// Buy, sale and forge all show the player's money and a price. Update rewrites both
			// every frame.
			if (FORWEAPONBUY || FORWEAPONSALE || FORWEAPONFORGE) {
				
				ownmoney = GameObject.Find("sell_ownvalue").GetComponent<GUIText>();
				ownmoney.text = "0 G";
				sellvalue = GameObject.Find("sell_value");
				sellvalue.GetComponent<GUIText>().text = "0 G";
			}
			
			magtypeicon = GameObject.Find("magtypeicon").GetComponent<GUITexture>();
			weaponicon = GameObject.Find("wepicon").GetComponent<GUITexture>();
			
			weaponname = GameObject.Find("weap_name").GetComponent<GUIText>();
			magtypechar = GameObject.Find("weap_bkind").GetComponent<GUIText>();
			damage = GameObject.Find("weap_damage").GetComponent<GUIText>();
			speed = GameObject.Find("weap_speed").GetComponent<GUIText>();
			mag = GameObject.Find("weap_mag").GetComponent<GUIText>();
			this.reload = GameObject.Find("weap_reload").GetComponent<GUIText>();
			weaponname.text = " ";
			damage.text = " ";
			speed.text = " ";
			mag.text = " ";
			this.reload.text = " ";
			// An alpha of 0 hides the ammo-type icon until a weapon is chosen. The tap handler
			// sets the alpha to 0.5 with a colour per magtype.
			magtypeicon.color = new Color (0, 0.47f, 1, 0.00f);
			magtypechar.text = "子弹";
			itemexp.GetComponent<GUIText>().text = " ";
			weaponicon.texture = null;
			
			if (FORWEAPONBUY) {
				buyb = GameObject.Find("forgebuy_buy").GetComponent<GUITexture>();
				buyb.GetComponent<GUITexture>().color = new Color(0.2f, 0.2f, 0.2f, 0.4f);
				formnameforfl();
				
			}
			else if (FORWEAPONSALE) {
				saleb = GameObject.Find("forgesell_sell");
				enforcelv = GameObject.Find("enforcecount").GetComponent<GUIText>();
				saleb.GetComponent<GUITexture>().color = new Color(0.2f, 0.2f, 0.2f, 0.4f);
				enforcelv.text = "強化:";
				formnameforfl_sell ();
				// Rebuilds soldweaponindex from owned weapons so the detail code, which reads
				// soldweaponindex[i], describes the owned weapon in row i.
				soldweaponindex = new int[pl.weapon.Count];
				for (int i=0; i<pl.weapon.Count; i++) {
					soldweaponindex[i] = pl.weapon[i].dataindex;
				}
				enforcelv.text = " ";
			}
			else if (FORWEAPONFORGE) {
				forge_nowkyokahaba = GameObject.Find("kyokahaba").GetComponent<GUIText>();
				forge_nowkyokalv = GameObject.Find("kyokalv").GetComponent<GUIText>();
				saleb = GameObject.Find("forgesell_sell");
				enforcelv = GameObject.Find("enforcecount").GetComponent<GUIText>();
				enforcelv.text = "強化:";
				formnameforfl_sell ();
				soldweaponindex = new int[pl.weapon.Count];
				for (int i=0; i<pl.weapon.Count; i++) {
					soldweaponindex[i] = pl.weapon[i].dataindex;
				}
			}
			else {
				equipb = GameObject.Find("equipb").GetComponent<GUITexture>();
				equipb.GetComponent<GUITexture>().color = new Color(0.2f, 0.2f, 0.2f, 0.4f);
				wep1_back = GameObject.Find("weap1back").GetComponent<GUITexture>();
				wep2_back = GameObject.Find("weap2back").GetComponent<GUITexture>();
				wep1_tx = GameObject.Find("weap1_name").GetComponent<GUIText>();
				wep2_tx = GameObject.Find("weap2_name").GetComponent<GUIText>();
				enforcelv = GameObject.Find("enforcecount").GetComponent<GUIText>();
				enforcelv.text = "強化:";
				formnameforfl_sell ();
				soldweaponindex = new int[pl.weapon.Count];
				for (int i=0; i<pl.weapon.Count; i++) {
					soldweaponindex[i] = pl.weapon[i].dataindex;
				}
			}
		}
		else if (FORQUESTLIST) {
			pl = GameObject.Find ("Player").GetComponent<player>();
			if (FORQUESTHUNT) {
				this.questdata = GameObject.Find("ALL_quest");
				formnameforqst_hunt();
				GameObject.Find("questname").GetComponent<GUIText>().text = string.Empty;
				GameObject.Find("target").GetComponent<GUIText>().text = string.Empty;
				GameObject.Find("targetlv").GetComponent<GUIText>().text = string.Empty;
				GameObject.Find("region").GetComponent<GUIText>().text = string.Empty;
				GameObject.Find("gold").GetComponent<GUIText>().text = string.Empty;
				GameObject.Find("exp").GetComponent<GUIText>().text = string.Empty;
				GameObject.Find("hostname").GetComponent<GUIText>().text = "委托人 ";
			}
			else if (FORQUESTCOLL) {
				this.questdata = GameObject.Find("ALL_quest");
				formnameforqst_coll();
				GameObject.Find("questname").GetComponent<GUIText>().text = string.Empty;
				GameObject.Find("target").GetComponent<GUIText>().text = string.Empty;
				GameObject.Find("targetlv").GetComponent<GUIText>().text = string.Empty;
				GameObject.Find("region").GetComponent<GUIText>().text = string.Empty;
				GameObject.Find("gold").GetComponent<GUIText>().text = string.Empty;
				GameObject.Find("exp").GetComponent<GUIText>().text = string.Empty;
				GameObject.Find("hostname").GetComponent<GUIText>().text = "委托人";
			}
			else if (FORQUESTDEF) {
				this.questdata = GameObject.Find("ALL_quest");
				formnameforqst_def();
				GameObject.Find("questname").GetComponent<GUIText>().text = string.Empty;
				GameObject.Find("target").GetComponent<GUIText>().text = string.Empty;
				GameObject.Find("targetlv").GetComponent<GUIText>().text = string.Empty;
				GameObject.Find("region").GetComponent<GUIText>().text = string.Empty;
				GameObject.Find("gold").GetComponent<GUIText>().text = string.Empty;
				GameObject.Find("exp").GetComponent<GUIText>().text = string.Empty;
				GameObject.Find("hostname").GetComponent<GUIText>().text = "委托人 ";
			}
		}
		
	}
	
	/// <summary>
	/// Deletes the chosen item from the inventory and removes its row by shifting later names up
	/// one place and shrinking the array. It requires nowchoise to be a valid row, and leaves it at
	/// -1.
	/// </summary>
	void RemoveItem () {
		pl.item.RemoveAt(nowchoise); //指定アイテムを削除
		for (int i=nowchoise; i<name.Length-1; i++) { //リストを上から詰める
			name[i] = name[i+1];
		}
		itemexp.GetComponent<GUIText>().text = " "; //説明文もリセット
		System.Array.Resize(ref name, name.Length-1); //表示用配列のサイズを修正
		nowchoise = -1; //選択対象を解除
	}
	
	/// <summary>
	/// Deletes the chosen owned weapon and its row, then blanks the detail panel. soldweaponindex
	/// is shifted before pl.weapon.RemoveAt, so the loop bound still uses the old count. The array
	/// keeps its length.
	/// </summary>
	void RemoveWeapon() {
		for (int i=nowchoise; i<pl.weapon.Count-1; i++) { //リストを上から詰める
			soldweaponindex[i] = soldweaponindex[i+1];
		}
		// Equip indices point into pl.weapon. Any index after the removed one moves down by one so
		// it still names the same weapon. For example, removing index 1 while nowequip is 3 makes
		// it 2.
		if (pl.nowequip > nowchoise) {
			pl.nowequip--;
		}
		if (pl.subequip > nowchoise) {
			pl.subequip--;
		}
		pl.weapon.RemoveAt(nowchoise); //指定アイテムを削除
		for (int i=nowchoise; i<name.Length-1; i++) { //リストを上から詰める
			name[i] = name[i+1];
		}
		itemexp.GetComponent<GUIText>().text = " "; //説明文もリセット
		System.Array.Resize(ref name, name.Length-1); //表示用配列のサイズを修正
		nowchoise = -1; //選択対象を解除
		weaponname.text = " ";
		saleb.GetComponent<GUITexture>().color = new Color(0.2f, 0.2f, 0.2f, 0.4f);
		damage.text = " ";
		speed.text = " ";
		mag.text = " ";
		this.reload.text = " ";
		magtypeicon.color = new Color (0, 0.47f, 1, 0.00f);
		magtypechar.text = "子弹";
		itemexp.GetComponent<GUIText>().text = " ";
		weaponicon.texture = null;
	}
	
	/// <summary>
	/// Forge-mode frame step. It reads taps on the four stat panels to set nowchoiseforge, then
	/// draws the chosen stat's material list, price, level and before-and-after value. If money and
	/// materials allow, it lights the forge button and applies an upgrade on release. The button is
	/// dimmed at the start of each frame and lit again only when all checks pass.
	/// </summary>
	void SwitchForgeTarget () {
		saleb.GetComponent<GUITexture>().color = new Color(0.2f, 0.2f, 0.2f, 0.4f);
		
		// Only the first touch is read, and only while a weapon row is chosen. Releasing on a
		// panel selects that stat, and releasing on the selected panel again clears it. With no
		// weapon chosen, the stat choice is dropped.
		if (Input.touchCount > 0 && nowchoise != -1) {
			Touch ploch = Input.GetTouch(0);
			if(fireup.HitTest(ploch.position)){
				if (ploch.phase == TouchPhase.Ended) {
					if (nowchoiseforge != 0) {
						nowchoiseforge = 0;
					}
					else {
						nowchoiseforge = -1;
					}
				}
			}
			else if(rensyaup.HitTest(ploch.position)){
				if (ploch.phase == TouchPhase.Ended) {
					if (nowchoiseforge != 1) {
						nowchoiseforge = 1;
					}
					else {
						nowchoiseforge = -1;
					}
				}
			}
			// Unlike the first two panels, these two are tested with separate ifs rather than
			// else-if. A touch inside overlapping panels could therefore set more than one of them
			// in the same frame, and the last one wins.
			if(tamaup.HitTest(ploch.position)){
				if (ploch.phase == TouchPhase.Ended) {
					if (nowchoiseforge != 2) {
						nowchoiseforge = 2;
					}
					else {
						nowchoiseforge = -1;
					}
				}
			}
			if(reloadup.HitTest(ploch.position)){
				if (ploch.phase == TouchPhase.Ended) {
					if (nowchoiseforge != 3) {
						nowchoiseforge = 3;
					}
					else {
						nowchoiseforge = -1;
					}
				}
			}
		}
		else if (nowchoise == -1) {
			// Clearing the stat choice whenever no weapon is chosen keeps the switch below from
			// indexing pl.weapon with -1.
			nowchoiseforge = -1;
		}

		
		// Case -1 resets the forge panel to idle. Cases 0 to 3 share one pattern, each using its
		// own level field: list the materials, check money and materials, handle the forge tap,
		// then show the price and preview. Each stat is capped at level 5.
		switch (nowchoiseforge) {
			case -1:
				mon_tracer.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
				fireup.texture = back;
				rensyaup.texture = back;
				reloadup.texture = back;
				tamaup.texture = back;
				forge_nowkyokalv.text = string.Empty;
				forge_nowkyokahaba.text = string.Empty;
				sellvalue.GetComponent<GUIText>().text = "0 G";
				saleb.GetComponent<GUITexture>().color = new Color(0.2f, 0.2f, 0.2f, 0.4f);
				fireuptx.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
				rensyauptx.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
				reloaduptx.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
				tamauptx.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
				sellvalue.GetComponent<GUIText>().text = "0 G";
				fireupic.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
				rensyaupic.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
				reloadupic.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
				tamaupic.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
				itemexp.GetComponent<GUIText>().text = "强化对象/选择武器";
				break;
			case 0:
				mon_tracer.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
				// This label is shown only while the stat can still be raised, and is hidden at
				// level 5.
				if (pl.weapon[nowchoise].lv_fire >= 5) {
					mon_tracer.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
				}
				itemexp.GetComponent<GUIText>().text = "无";
				// Lists sozai[0] to sozai[lv-1], with the need for slot i being lv minus i. At
				// level 0 or 5 the loop does not run and the placeholder text stays. For example,
				// at level 2 it shows "sozai[0] 2/have" and "sozai[1] 1/have", with 0 shown for
				// items not owned.
				for (int i=0; i<(pl.weapon[nowchoise].lv_fire<5?pl.weapon[nowchoise].lv_fire:0); i++) {
					if (i == 0) itemexp.GetComponent<GUIText>().text = string.Empty;
					//素材があるとき
					if (pl.ItemSearch(WEAPDATA.data[pl.weapon[nowchoise].dataindex].sozai[i]) != -1) {
						itemexp.GetComponent<GUIText>().text += 
							msc.data[WEAPDATA.data[pl.weapon[nowchoise].dataindex].sozai[i]].name + 
							" " + (pl.weapon[nowchoise].lv_fire - (i)).ToString() + "/" + 
							pl.item[pl.ItemSearch(WEAPDATA.data[pl.weapon[nowchoise].dataindex].sozai[i])].num.ToString() + "\n";
					}
					//素材がないとき
					else {
						itemexp.GetComponent<GUIText>().text += 
							msc.data[WEAPDATA.data[pl.weapon[nowchoise].dataindex].sozai[i]].name + 
							" " + (pl.weapon[nowchoise].lv_fire - (i)).ToString() + "/0\n";
					}
				}
				bool enoughsozai;
				enoughsozai = true;
				// The price for the next level is (lv+1) times half the weapon cost, using integer
				// division. For example, a cost of 301 at level 2 gives 3 × 150 = 450.
				if ((pl.weapon[nowchoise].lv_fire + 1) * (WEAPDATA.data[pl.weapon[nowchoise].dataindex].cost / 2) <= pl.money && pl.weapon[nowchoise].lv_fire < 5) {
					// The same needs the list above shows. Any missing item, or a count below lv
					// minus i, blocks the upgrade.
					for (int i=0; i<(pl.weapon[nowchoise].lv_fire); i++) {
						if (pl.ItemSearch(WEAPDATA.data[pl.weapon[nowchoise].dataindex].sozai[i]) != -1) {
							if (pl.weapon[nowchoise].lv_fire-(i) > pl.item[pl.ItemSearch(WEAPDATA.data[pl.weapon[nowchoise].dataindex].sozai[i])].num) {
								enoughsozai = false;
								break;
							}
						} else {
							enoughsozai = false;
							break;
						}
					}
					if (enoughsozai) {
						saleb.GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
						if (Input.touchCount > 0) {
							Touch touch = Input.GetTouch(0);
							if(saleb.GetComponent<GUITexture>().HitTest(touch.position)){
								if(touch.phase == TouchPhase.Ended){
									GetComponent<AudioSource>().Play();
									// The level goes up before the charge, so lv times half the
									// cost here equals the (lv+1) price that was checked. The
									// level-2 example again charges 450.
									pl.weapon[nowchoise].lv_fire++;
									pl.money -= pl.weapon[nowchoise].lv_fire * (WEAPDATA.data[pl.weapon[nowchoise].dataindex].cost / 2);
									// Consumes the needs of the previous level. After going from 2
									// to 3, it removes 2 of sozai[0] and 1 of sozai[1], the
									// amounts checked before the level changed.
									for (int i=0; i<(pl.weapon[nowchoise].lv_fire-1); i++) {
										pl.RemoveItem(pl.ItemSearch(WEAPDATA.data[pl.weapon[nowchoise].dataindex].sozai[i]), pl.weapon[nowchoise].lv_fire-(i+1));
									}
								}
							}
						}
					}
				}
				fireup.texture = changeback;
				rensyaup.texture = back;
				reloadup.texture = back;
				tamaup.texture = back;
				// Below the cap, this shows the next price and the GetStatusWithLevel value at the
				// current and next level. At the cap, only the level is shown. The fire preview is
				// truncated to an int.
				if (pl.weapon[nowchoise].lv_fire < 5) {
					sellvalue.GetComponent<GUIText>().text = ((pl.weapon[nowchoise].lv_fire + 1) * (WEAPDATA.data[pl.weapon[nowchoise].dataindex].cost / 2)) + " G";
					
					forge_nowkyokalv.text = "強化Lv:" + pl.weapon[nowchoise].lv_fire.ToString();
					forge_nowkyokahaba.text = "强化后：" + ( (int)WEAPDATA.GetStatusWithLevel(pl.weapon[nowchoise].lv_fire, pl.weapon[nowchoise].dataindex, 0)).ToString() + "->" + ( (int)WEAPDATA.GetStatusWithLevel(pl.weapon[nowchoise].lv_fire + 1, pl.weapon[nowchoise].dataindex, 0)).ToString();
					fireuptx.color = new Color(0.0f, 0.0f, 0.0f, 1.0f);
					rensyauptx.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
					reloaduptx.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
					tamauptx.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
					fireupic.color = new Color(0.0f, 0.0f, 0.0f, 0.5f);
					rensyaupic.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
					reloadupic.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
					tamaupic.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
				}
				else {
					forge_nowkyokalv.text = "強化Lv:" + pl.weapon[nowchoise].lv_fire.ToString();
					forge_nowkyokahaba.text = "强化材料";
					fireuptx.color = new Color(0.0f, 0.0f, 0.0f, 1.0f);
					rensyauptx.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
					reloaduptx.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
					tamauptx.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
					fireupic.color = new Color(0.0f, 0.0f, 0.0f, 0.5f);
					rensyaupic.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
					reloadupic.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
					tamaupic.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
				}
				break;
			case 1:
				mon_tracer.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
				if (pl.weapon[nowchoise].lv_speed >= 5) {
					mon_tracer.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
				}
				itemexp.GetComponent<GUIText>().text = "无";
				for (int i=0; i<(pl.weapon[nowchoise].lv_speed<5?pl.weapon[nowchoise].lv_speed:0); i++) {
					if (i == 0) itemexp.GetComponent<GUIText>().text = string.Empty;
					//素材があるとき
					if (pl.ItemSearch(WEAPDATA.data[pl.weapon[nowchoise].dataindex].sozai[i]) != -1) {
						itemexp.GetComponent<GUIText>().text += 
							msc.data[WEAPDATA.data[pl.weapon[nowchoise].dataindex].sozai[i]].name + 
							" " + (pl.weapon[nowchoise].lv_speed - (i)).ToString() + "/" + 
							pl.item[pl.ItemSearch(WEAPDATA.data[pl.weapon[nowchoise].dataindex].sozai[i])].num.ToString() + "\n";
					}
					//素材がないとき
					else {
						itemexp.GetComponent<GUIText>().text += 
							msc.data[WEAPDATA.data[pl.weapon[nowchoise].dataindex].sozai[i]].name + 
							" " + (pl.weapon[nowchoise].lv_speed - (i)).ToString() + "/0\n";
					}
				}
				enoughsozai = true;
				if ((pl.weapon[nowchoise].lv_speed + 1) * (WEAPDATA.data[pl.weapon[nowchoise].dataindex].cost / 2) <= pl.money && pl.weapon[nowchoise].lv_speed < 5) {
					for (int i=0; i<(pl.weapon[nowchoise].lv_speed); i++) {
						if (pl.ItemSearch(WEAPDATA.data[pl.weapon[nowchoise].dataindex].sozai[i]) != -1) {
							if (pl.weapon[nowchoise].lv_speed-(i) > pl.item[pl.ItemSearch(WEAPDATA.data[pl.weapon[nowchoise].dataindex].sozai[i])].num) {
								enoughsozai = false;
								break;
							}
						} else {
							enoughsozai = false;
							break;
						}
					}
					if (enoughsozai) {
						saleb.GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
						if (Input.touchCount > 0) {
							Touch touch = Input.GetTouch(0);
							if(saleb.GetComponent<GUITexture>().HitTest(touch.position)){
								if(touch.phase == TouchPhase.Ended){
									GetComponent<AudioSource>().Play();
									pl.weapon[nowchoise].lv_speed++;
									pl.money -= pl.weapon[nowchoise].lv_speed * (WEAPDATA.data[pl.weapon[nowchoise].dataindex].cost / 2);
									for (int i=0; i<(pl.weapon[nowchoise].lv_speed-1); i++) {
										pl.RemoveItem(pl.ItemSearch(WEAPDATA.data[pl.weapon[nowchoise].dataindex].sozai[i]), pl.weapon[nowchoise].lv_speed-(i+1));
									}
								}
							}
						}
					}
				}
				if (pl.weapon[nowchoise].lv_speed < 5) {
					sellvalue.GetComponent<GUIText>().text = ((pl.weapon[nowchoise].lv_speed + 1) * (WEAPDATA.data[pl.weapon[nowchoise].dataindex].cost / 2)) + " G";
					
					forge_nowkyokalv.text = "強化Lv:" + pl.weapon[nowchoise].lv_speed.ToString();
					// Fire rate is shown as 60 divided by the speed stat, to one decimal place,
					// matching the rate shown in the other modes.
					forge_nowkyokahaba.text = "强化后：" + (60 / WEAPDATA.GetStatusWithLevel(pl.weapon[nowchoise].lv_speed, pl.weapon[nowchoise].dataindex, 1)).ToString("0.0") + "->" + (60 / WEAPDATA.GetStatusWithLevel(pl.weapon[nowchoise].lv_speed+1, pl.weapon[nowchoise].dataindex, 1)).ToString("0.0");
					fireup.texture = back;
					rensyaup.texture = changeback;
					reloadup.texture = back;
					tamaup.texture = back;
					fireuptx.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
					rensyauptx.color = new Color(0.0f, 0.0f, 0.0f, 1.0f);
					reloaduptx.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
					tamauptx.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
					fireupic.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
					rensyaupic.color = new Color(0.0f, 0.0f, 0.0f, 0.5f);
					reloadupic.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
					tamaupic.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
				}
				else {
					forge_nowkyokalv.text = "強化Lv:" + pl.weapon[nowchoise].lv_speed.ToString();
					forge_nowkyokahaba.text = "强化材料";
					fireup.texture = back;
					rensyaup.texture = changeback;
					reloadup.texture = back;
					tamaup.texture = back;
					fireuptx.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
					rensyauptx.color = new Color(0.0f, 0.0f, 0.0f, 1.0f);
					reloaduptx.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
					tamauptx.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
					fireupic.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
					rensyaupic.color = new Color(0.0f, 0.0f, 0.0f, 0.5f);
					reloadupic.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
					tamaupic.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
				}
				break;
			// Magazine follows the same steps as case 0, using lv_mag and stat id 2, with the
			// values truncated to int.
			case 2:
				mon_tracer.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
				if (pl.weapon[nowchoise].lv_mag >= 5) {
					mon_tracer.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
				}
				itemexp.GetComponent<GUIText>().text = "无";
				for (int i=0; i<(pl.weapon[nowchoise].lv_mag<5?pl.weapon[nowchoise].lv_mag:0); i++) {
					if (i == 0) itemexp.GetComponent<GUIText>().text = string.Empty;
					//素材があるとき
					if (pl.ItemSearch(WEAPDATA.data[pl.weapon[nowchoise].dataindex].sozai[i]) != -1) {
						itemexp.GetComponent<GUIText>().text += 
							msc.data[WEAPDATA.data[pl.weapon[nowchoise].dataindex].sozai[i]].name + 
							" " + (pl.weapon[nowchoise].lv_mag - (i)).ToString() + "/" + 
							pl.item[pl.ItemSearch(WEAPDATA.data[pl.weapon[nowchoise].dataindex].sozai[i])].num.ToString() + "\n";
					}
					//素材がないとき
					else {
						itemexp.GetComponent<GUIText>().text += 
							msc.data[WEAPDATA.data[pl.weapon[nowchoise].dataindex].sozai[i]].name + 
							" " + (pl.weapon[nowchoise].lv_mag - (i)).ToString() + "/0\n";
					}
				}
				enoughsozai = true;
				if ((pl.weapon[nowchoise].lv_mag + 1) * (WEAPDATA.data[pl.weapon[nowchoise].dataindex].cost / 2) <= pl.money && pl.weapon[nowchoise].lv_mag < 5) {
					for (int i=0; i<(pl.weapon[nowchoise].lv_mag); i++) {
						if (pl.ItemSearch(WEAPDATA.data[pl.weapon[nowchoise].dataindex].sozai[i]) != -1) {
							if (pl.weapon[nowchoise].lv_mag-(i) > pl.item[pl.ItemSearch(WEAPDATA.data[pl.weapon[nowchoise].dataindex].sozai[i])].num) {
								enoughsozai = false;
								break;
							}
						} else {
							enoughsozai = false;
							break;
						}
					}
					if (enoughsozai) {
						saleb.GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
						if (Input.touchCount > 0) {
							Touch touch = Input.GetTouch(0);
							if(saleb.GetComponent<GUITexture>().HitTest(touch.position)){
								if(touch.phase == TouchPhase.Ended){
									pl.weapon[nowchoise].lv_mag++;
									GetComponent<AudioSource>().Play();
									pl.money -= pl.weapon[nowchoise].lv_mag * (WEAPDATA.data[pl.weapon[nowchoise].dataindex].cost / 2);
									for (int i=0; i<(pl.weapon[nowchoise].lv_mag-1); i++) {
										pl.RemoveItem(pl.ItemSearch(WEAPDATA.data[pl.weapon[nowchoise].dataindex].sozai[i]), pl.weapon[nowchoise].lv_mag-(i+1));
									}
								}
							}
						}
					}
				}
				if (pl.weapon[nowchoise].lv_mag < 5) {
					sellvalue.GetComponent<GUIText>().text = ((pl.weapon[nowchoise].lv_mag + 1) * (WEAPDATA.data[pl.weapon[nowchoise].dataindex].cost / 2)) + " G";
					
					forge_nowkyokalv.text = "強化Lv:" + pl.weapon[nowchoise].lv_mag.ToString();
					forge_nowkyokahaba.text = "強化后:" + ( (int)WEAPDATA.GetStatusWithLevel(pl.weapon[nowchoise].lv_mag, pl.weapon[nowchoise].dataindex, 2)).ToString() + "->" + ( (int)WEAPDATA.GetStatusWithLevel(pl.weapon[nowchoise].lv_mag+1, pl.weapon[nowchoise].dataindex, 2)).ToString();
					fireup.texture = back;
					rensyaup.texture = back;
					reloadup.texture = back;
					tamaup.texture = changeback;
					fireuptx.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
					rensyauptx.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
					reloaduptx.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
					tamauptx.color = new Color(0.0f, 0.0f, 0.0f, 1.0f);
					fireupic.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
					rensyaupic.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
					reloadupic.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
					tamaupic.color = new Color(0.0f, 0.0f, 0.0f, 0.5f);
				}
				else {
					forge_nowkyokalv.text = "強化Lv:" + pl.weapon[nowchoise].lv_mag.ToString();
					forge_nowkyokahaba.text = "强化材料";
					fireup.texture = back;
					rensyaup.texture = back;
					reloadup.texture = back;
					tamaup.texture = changeback;
					fireuptx.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
					rensyauptx.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
					reloaduptx.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
					tamauptx.color = new Color(0.0f, 0.0f, 0.0f, 1.0f);
					fireupic.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
					rensyaupic.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
					reloadupic.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
					tamaupic.color = new Color(0.0f, 0.0f, 0.0f, 0.5f);
				}
				break;
			case 3:
				mon_tracer.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
				if (pl.weapon[nowchoise].lv_reload >= 5) {
					mon_tracer.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
				}
				itemexp.GetComponent<GUIText>().text = "无";
				for (int i=0; i<(pl.weapon[nowchoise].lv_reload<5?pl.weapon[nowchoise].lv_reload:0); i++) {
					if (i == 0) itemexp.GetComponent<GUIText>().text = string.Empty;
					//素材があるとき
					if (pl.ItemSearch(WEAPDATA.data[pl.weapon[nowchoise].dataindex].sozai[i]) != -1) {
						itemexp.GetComponent<GUIText>().text += 
							msc.data[WEAPDATA.data[pl.weapon[nowchoise].dataindex].sozai[i]].name + 
							" " + (pl.weapon[nowchoise].lv_reload - (i)).ToString() + "/" + 
							pl.item[pl.ItemSearch(WEAPDATA.data[pl.weapon[nowchoise].dataindex].sozai[i])].num.ToString() + "\n";
					}
					//素材がないとき
					else {
						itemexp.GetComponent<GUIText>().text += 
							msc.data[WEAPDATA.data[pl.weapon[nowchoise].dataindex].sozai[i]].name + 
							" " + (pl.weapon[nowchoise].lv_reload - (i)).ToString() + "/0\n";
					}
				}
				enoughsozai = true;
				if ((pl.weapon[nowchoise].lv_reload + 1) * (WEAPDATA.data[pl.weapon[nowchoise].dataindex].cost / 2) <= pl.money && pl.weapon[nowchoise].lv_reload < 5) {
					for (int i=0; i<(pl.weapon[nowchoise].lv_reload); i++) {
						if (pl.ItemSearch(WEAPDATA.data[pl.weapon[nowchoise].dataindex].sozai[i]) != -1) {
							if (pl.weapon[nowchoise].lv_reload-(i) > pl.item[pl.ItemSearch(WEAPDATA.data[pl.weapon[nowchoise].dataindex].sozai[i])].num) {
								enoughsozai = false;
								break;
							}
						} else {
							enoughsozai = false;
							break;
						}
					}
					if (enoughsozai) {
						saleb.GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
						if (Input.touchCount > 0) {
							Touch touch = Input.GetTouch(0);
							if(saleb.GetComponent<GUITexture>().HitTest(touch.position)){
								if(touch.phase == TouchPhase.Ended){
									pl.weapon[nowchoise].lv_reload++;
									GetComponent<AudioSource>().Play();
									pl.money -= pl.weapon[nowchoise].lv_reload * (WEAPDATA.data[pl.weapon[nowchoise].dataindex].cost / 2);
									for (int i=0; i<(pl.weapon[nowchoise].lv_reload-1); i++) {
										pl.RemoveItem(pl.ItemSearch(WEAPDATA.data[pl.weapon[nowchoise].dataindex].sozai[i]), pl.weapon[nowchoise].lv_reload-(i+1));
									}
								}
							}
						}
					}
				}
				if (pl.weapon[nowchoise].lv_reload < 5) {
					sellvalue.GetComponent<GUIText>().text = ((pl.weapon[nowchoise].lv_reload + 1) * (WEAPDATA.data[pl.weapon[nowchoise].dataindex].cost / 2)) + " G";
					
					forge_nowkyokalv.text = "強化Lv:" + (pl.weapon[nowchoise].lv_reload).ToString();
					// Reload is previewed as the raw GetStatusWithLevel values, without rounding
					// or formatting.
					forge_nowkyokahaba.text = "強化後:" + WEAPDATA.GetStatusWithLevel(pl.weapon[nowchoise].lv_reload, pl.weapon[nowchoise].dataindex, 3).ToString() + "->" + WEAPDATA.GetStatusWithLevel(pl.weapon[nowchoise].lv_reload+1, pl.weapon[nowchoise].dataindex, 3).ToString();
					fireup.texture = back;
					rensyaup.texture = back;
					reloadup.texture = changeback;
					tamaup.texture = back;
					fireuptx.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
					rensyauptx.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
					reloaduptx.color = new Color(0.0f, 0.0f, 0.0f, 1.0f);
					tamauptx.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
					fireupic.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
					rensyaupic.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
					reloadupic.color = new Color(0.0f, 0.0f, 0.0f, 0.5f);
					tamaupic.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
				}
				else {
					forge_nowkyokalv.text = "強化Lv:" + pl.weapon[nowchoise].lv_reload.ToString();
					forge_nowkyokahaba.text = "强化材料";
					fireup.texture = back;
					rensyaup.texture = back;
					reloadup.texture = changeback;
					tamaup.texture = back;
					fireuptx.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
					rensyauptx.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
					reloaduptx.color = new Color(0.0f, 0.0f, 0.0f, 1.0f);
					tamauptx.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
					fireupic.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
					rensyaupic.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
					reloadupic.color = new Color(0.0f, 0.0f, 0.0f, 0.5f);
					tamaupic.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
				}
				break;
			default:
				break;
		}
		
		// After any upgrade this frame, refreshes the four stat labels from base plus per-level
		// bonus times the current levels. These are the same formulas the row tap uses for owned
		// weapons.
		if (nowchoiseforge != -1) {
			damage.text = "" + (WEAPDATA.data[pl.weapon[nowchoise].dataindex].damage + WEAPDATA.data[pl.weapon[nowchoise].dataindex].damageu * pl.weapon[nowchoise].lv_fire);
			speed.text = "" + (60 / (WEAPDATA.data[pl.weapon[nowchoise].dataindex].speed + WEAPDATA.data[pl.weapon[nowchoise].dataindex].speedu * pl.weapon[nowchoise].lv_speed)).ToString("0.0");
			mag.text = "" + (WEAPDATA.data[pl.weapon[nowchoise].dataindex].magcapa + WEAPDATA.data[pl.weapon[nowchoise].dataindex].magcapau * pl.weapon[nowchoise].lv_mag);
			this.reload.text = "" + (WEAPDATA.data[pl.weapon[nowchoise].dataindex].reloadtime + WEAPDATA.data[pl.weapon[nowchoise].dataindex].reloadtimeu * pl.weapon[nowchoise].lv_reload).ToString("0.0");
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Frame order: first the forge panel, then per-mode labels and button colours, then touch
		// handling for drags, buttons and row taps, and last the scroll inertia. The touch part is
		// skipped while time is stopped, unless timestopmove is set.
		if (FORWEAPONFORGE) {
			SwitchForgeTarget();
		}
		if (FORWEAPONSALE) {
			// Sale mode lights the sell button only while a weapon in neither slot is chosen, as
			// the sale below requires.
			if (nowchoise != -1 && nowchoise != pl.nowequip && nowchoise != pl.subequip) {
				saleb.GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
			}
			else {
				saleb.GetComponent<GUITexture>().color = new Color(0.2f, 0.2f, 0.2f, 0.4f);
			}
		}
		// Sell labels are rebuilt every frame from the current choice, so the price follows
		// nowsellnum at once. The price is the item cost times the count, for example 30 × 4 = 120
		// G.
		if (FORITEMSELL) {
			expback.text = itemexp.GetComponent<GUIText>().text;
			sellnum.GetComponent<GUIText>().text = "" + nowsellnum;
			if (nowchoise != -1) {
				sellvalue.GetComponent<GUIText>().text = "" + (msc.data[pl.item[nowchoise].dataindex].cost * nowsellnum) + " G";
			}else {
				sellvalue.GetComponent<GUIText>().text = "0 G";
			}
			ownmoney.text = pl.money + " G";
		}
		else if (FORWEAPONLIST) {
			if (FORWEAPONBUY) {
				if (nowchoise != -1) {
					sellvalue.GetComponent<GUIText>().text = "" + WEAPDATA.data[soldweaponindex[nowchoise]].cost + " G";
				}else {
					sellvalue.GetComponent<GUIText>().text = "0 G";
				}
				ownmoney.text = pl.money + " G";
			}
			else if (FORWEAPONSALE) {
				if (nowchoise != -1) {
					// The level shown is the sum of the four stat levels. For example, fire 2,
					// rate 1, magazine 0 and reload 3 show 6.
					enforcelv.text = "強化:" + (pl.weapon[nowchoise].lv_fire + pl.weapon[nowchoise].lv_mag + pl.weapon[nowchoise].lv_reload + pl.weapon[nowchoise].lv_speed).ToString();
					sellvalue.GetComponent<GUIText>().text = "" + (WEAPDATA.data[pl.weapon[nowchoise].dataindex].cost/2) + " G";
				}
				else {
					enforcelv.text = " ";
					sellvalue.GetComponent<GUIText>().text = "0 G";
				}
				ownmoney.text = pl.money + " G";
				
			}
			else if (FORWEAPONFORGE) {
				ownmoney.text = pl.money + " G";
				if (nowchoise != -1) {
					enforcelv.text = "強化:" + (pl.weapon[nowchoise].lv_fire + pl.weapon[nowchoise].lv_mag + pl.weapon[nowchoise].lv_reload + pl.weapon[nowchoise].lv_speed).ToString();
				}
				else {
					enforcelv.text = " ";
				}
			}
			else {
				if (nowchoise != -1 && nowchoise_slot != -1) {
					equipb.GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
				}
				else {
					equipb.GetComponent<GUITexture>().color = new Color(0.2f, 0.2f, 0.2f, 0.4f);
				}
				if (nowchoise != -1) {
					enforcelv.text = "強化:" + (pl.weapon[nowchoise].lv_fire + pl.weapon[nowchoise].lv_mag + pl.weapon[nowchoise].lv_reload + pl.weapon[nowchoise].lv_speed).ToString();
				}
				else {
					enforcelv.text = " ";
				}
				// Slot 1 always reads pl.weapon[pl.nowequip], so nowequip must be a valid index in
				// this mode. subequip may be -1, which shows an empty slot.
				wep1_tx.text = "装备1" + WEAPDATA.data[pl.weapon[pl.nowequip].dataindex].name;
				if (pl.subequip != -1) {
					wep2_tx.text = "装备2" + WEAPDATA.data[pl.weapon[pl.subequip].dataindex].name;
				}
				else {
					wep2_tx.text = "装备2 无";
				}
				
				// Inverts the chosen slot's backdrop and text the same way OnGUI inverts a chosen
				// row.
				if (nowchoise_slot == 0) {
					wep1_tx.color = new Color(0.0f, 0.0f, 0.0f, 1.0f);
					wep1_back.texture = changeback;
					wep1_back.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
					wep2_tx.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
					wep2_back.texture = back;
					wep2_back.color = new Color(0.0f, 0.0f, 0.0f, 0.44313725490196078431372549019608f);
				}
				else if (nowchoise_slot == 1) {
					wep1_tx.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
					wep1_back.texture = back;
					wep1_back.color = new Color(0.0f, 0.0f, 0.0f, 0.44313725490196078431372549019608f);
					wep2_tx.color = new Color(0.0f, 0.0f, 0.0f, 1.0f);
					wep2_back.texture = changeback;
					wep2_back.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
				}
				else {
					wep1_tx.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
					wep1_back.texture = back;
					wep1_back.color = new Color(0.0f, 0.0f, 0.0f, 0.44313725490196078431372549019608f);
					wep2_tx.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
					wep2_back.texture = back;
					wep2_back.color = new Color(0.0f, 0.0f, 0.0f, 0.44313725490196078431372549019608f);
				}
			}
		}
		
		// Input is ignored while Time.timeScale is 0, unless timestopmove is set. OnGUI uses the
		// same gate.
		if (timestopmove || Time.timeScale > 0) {
			
			for (int i=0; Input.touchCount>i; i++) {
			
				Touch touch = Input.GetTouch(i);
				// A drag counts only inside the list's box. The y values are measured from the top
				// of the screen because touch y starts at the bottom. Adding deltaPosition.y moves
				// the content with the finger.
				if (touch.position.x > helper.GetRightPosX(beginx)) {
					if (touch.position.x < helper.GetRightPosX(length + beginx)) {
						if (Screen.height - touch.position.y > helper.GetRightPosY(beginy)) {
							if (Screen.height - touch.position.y < helper.GetRightPosY(beginy + height)) {
								// Only Moved touches scroll and add to count, so a still finger
								// never turns a tap into a drag.
								if (touch.phase == TouchPhase.Moved) {
									lastmove = touch.deltaPosition.y;
									scrollPosition.y += touch.deltaPosition.y;
									movef = true;
									count += Time.deltaTime;
								}
							}
						}
					}
				}
				//並び替えボタン　アイテム売却画面では働かない
				if (FORITEMLIST && !FORITEMSELL && sortb.GetComponent<GUITexture>().HitTest(touch.position)) {
					if (touch.phase == TouchPhase.Ended) {
						GetComponent<AudioSource>().Play();
						// Sorting reorders pl.item in place, so the selection follows its item and
						// name has to be rebuilt at once to keep rows matched to items.
						miscowndata chosen = nowchoise != -1 ? pl.item[nowchoise] : null;
						pl.item.Sort();
						nowchoise = pl.item.IndexOf(chosen);
						formnameforil();
					}
				}
				//項目操作ボタン　選択時のみ反応
				if (FORITEMLIST && nowchoise != -1) {
					if (!FORITEMSELL) {
						if (trushb.GetComponent<GUITexture>().HitTest(touch.position)) {
							if (touch.phase == TouchPhase.Ended) {
								GetComponent<AudioSource>().Play();
								trushb.GetComponent<GUITexture>().color = new Color(0.2f, 0.2f, 0.2f, 0.4f);
								RemoveItem ();
							}
						}
					}
					else {
						// Plus counts up to the stack size and then wraps to 0. For example, with
						// num 3 it goes 0, 1, 2, 3, 0.
						if(plus.GetComponent<GUITexture>().HitTest(touch.position)){
							if (touch.phase == TouchPhase.Ended) {
								if (pl.item[nowchoise].num > nowsellnum) {
									nowsellnum++;
								}
								else {
									nowsellnum = 0;
								}
							}
						}
						if(plusmax.GetComponent<GUITexture>().HitTest(touch.position)){
							if (touch.phase == TouchPhase.Ended) {
								nowsellnum = pl.item[nowchoise].num;
							}
						}
						// Minus mirrors plus, wrapping from 0 back to the full stack.
						if(minus.GetComponent<GUITexture>().HitTest(touch.position)){
							if (touch.phase == TouchPhase.Ended) {
								if (0 < nowsellnum) {
									nowsellnum--;
								}
								else {
									nowsellnum = pl.item[nowchoise].num;
								}
							}
						}
						// Selling pays cost times count and lowers the stack. An emptied stack is
						// removed through RemoveItem, which also clears nowchoise. The count then
						// returns to 0, so the same sale is not repeated on the next touch.
						if(saleb.GetComponent<GUITexture>().HitTest(touch.position)){
							if (touch.phase == TouchPhase.Ended) {
								pl.money+=msc.data[pl.item[nowchoise].dataindex].cost*nowsellnum;
								pl.item[nowchoise].num -= nowsellnum;
								GetComponent<AudioSource>().Play();
								if (pl.item[nowchoise].num <= 0) {
									RemoveItem ();
								}
								nowsellnum = 0;
							}
						}
					}
				}
				else if (!FORWEAPONBUY && !FORWEAPONSALE && !FORWEAPONFORGE) {
					if (FORWEAPONLIST) {
						// Equip mode: releasing on a slot backdrop selects that slot, and
						// releasing on it again clears the selection.
						if(wep1_back.HitTest(touch.position)){
							if (touch.phase == TouchPhase.Ended) {
								if (nowchoise_slot != 0) {
									nowchoise_slot = 0;
								}
								else {
									nowchoise_slot = -1;
								}
							}
						}
						else if(wep2_back.HitTest(touch.position)){
							if (touch.phase == TouchPhase.Ended) {
								if (nowchoise_slot != 1) {
									nowchoise_slot = 1;
								}
								else {
									nowchoise_slot = -1;
								}
							}
						}
						
						// Slot 0 takes the chosen weapon as main unless it is already the sub
						// weapon. Otherwise it becomes the sub weapon unless it is the main one.
						// This keeps the two slots from holding the same index.
						if(nowchoise != -1 && nowchoise_slot != -1 && equipb.GetComponent<GUITexture>().HitTest(touch.position)){
							if (touch.phase == TouchPhase.Ended) {
								if (nowchoise_slot == 0 && pl.subequip != nowchoise) {
									pl.nowequip = nowchoise;
									GetComponent<AudioSource>().Play();
									nowchoise_slot = -1;
								}
								else if (pl.nowequip != nowchoise) {
									pl.subequip = nowchoise;
									GetComponent<AudioSource>().Play();
									nowchoise_slot = -1;
								}
							}
						}
					}
				}
			}
		
			// The buy and sale buttons are tested on the first touch only, once per frame. This
			// runs outside the per-touch loop above.
			if (Input.touchCount > 0) {
				Touch touch = Input.GetTouch(0);
				if (FORWEAPONBUY && nowchoise != -1) {
					if (buyb.HitTest(touch.position) && touch.phase == TouchPhase.Ended
						&& pl.money >= WEAPDATA.data[soldweaponindex[nowchoise]].cost) {
						GetComponent<AudioSource>().Play();
						pl.money -= WEAPDATA.data[soldweaponindex[nowchoise]].cost;
						// The new weapon starts at level 0 in every stat, with num set to the base
						// magazine size. It is added to the end, so existing indices stay valid,
						// and the choice is then cleared.
						pl.weapon.Add (new miscowndata());
						pl.weapon[pl.weapon.Count-1].dataindex = soldweaponindex[nowchoise];
						pl.weapon[pl.weapon.Count-1].lv_mag = 0;
						pl.weapon[pl.weapon.Count-1].lv_fire = 0;
						pl.weapon[pl.weapon.Count-1].lv_reload = 0;
						pl.weapon[pl.weapon.Count-1].lv_speed = 0;
						pl.weapon[pl.weapon.Count-1].num = WEAPDATA.data[soldweaponindex[nowchoise]].magcapa;
						nowchoise = -1;
						
						weaponname.text = " ";
						buyb.GetComponent<GUITexture>().color = new Color(0.2f, 0.2f, 0.2f, 0.4f);
						damage.text = " ";
						speed.text = " ";
						mag.text = " ";
						this.reload.text = " ";
						magtypeicon.color = new Color (0, 0.47f, 1, 0.00f);
						magtypechar.text = "子弹";
						itemexp.GetComponent<GUIText>().text = " ";
						weaponicon.texture = null;
					}
				}
				else if (FORWEAPONSALE && nowchoise != -1) {
					// The sale pays half the cost, rounded down, and is refused for either
					// equipped weapon. The same rule lights the sell button in the sale block
					// above.
					if (saleb.GetComponent<GUITexture>().HitTest(touch.position) && touch.phase == TouchPhase.Ended
						&& pl.nowequip != nowchoise && pl.subequip != nowchoise) {
						GetComponent<AudioSource>().Play();
						pl.money += WEAPDATA.data[pl.weapon[nowchoise].dataindex].cost/2;
						RemoveWeapon ();
					}
				}
			
				//スクロール中でないときの処理
				if (count < 0.1f && touch.phase == TouchPhase.Ended) {
					if (helper.GetRightPosX(beginx+20) <= touch.position.x) {
						if (touch.position.x <= helper.GetRightPosX(beginx+20+length)) {
							if (helper.GetRightPosY (beginy+10) <= Screen.height-touch.position.y) {
								if (Screen.height-touch.position.y <= helper.GetRightPosY(10 + beginy+height) ) {
									for (int i=0; i<name.Length; i++) {
										// Row i covers the band from beginy + (haba+3)·i + 10 to
										// the start of the next row, in scrolled content
										// coordinates. With haba 102 each row is 105 units tall,
										// and the first match ends the search.
										if (helper.GetRightPosY(beginy) + helper.GetRightPosY(haba+3)*i + helper.GetRightPosY (10) <= Screen.height-touch.position.y + scrollPosition.y) {
											if (Screen.height-touch.position.y + scrollPosition.y < helper.GetRightPosY(beginy) + helper.GetRightPosY (haba+3)*(i+1) + helper.GetRightPosY(10)) {
												//アイテム・武器・クエスト一覧以外ではプレハブを生成
												if (!FORITEMLIST && !FORWEAPONLIST && !FORQUESTLIST) {
													if (instant[i]!=null) {
														Instantiate(instant[i]);
													}
												}
												else if (FORQUESTLIST) {
													// A new quest row fills the detail labels from the
													// same data index as the row. Tapping the chosen row
													// again clears them. The quest kinds differ only in
													// the target line.
													if (nowchoise != i) {
														if (FORQUESTHUNT) {
															questdata_hunt one_qstdata = this.questdata.GetComponent<questdata_hunt>();
															GameObject.Find("questname").GetComponent<GUIText>().text = "-" + one_qstdata.data[i].questname + "-";
															GameObject.Find("target").GetComponent<GUIText>().text = one_qstdata.data[i].targetname + " " + one_qstdata.data[i].targetnum.ToString() + "只";
															GameObject.Find("targetlv").GetComponent<GUIText>().text = "大约" +one_qstdata.data[i].enemylv + "Lv";
															GameObject.Find("region").GetComponent<GUIText>().text = one_qstdata.data[i].regionname;
															GameObject.Find("gold").GetComponent<GUIText>().text = one_qstdata.data[i].reward.ToString() + " G";
															GameObject.Find("exp").GetComponent<GUIText>().text = one_qstdata.data[i].explane.Replace("_","\n");
															GameObject.Find("hostname").GetComponent<GUIText>().text = "・委托人 " + one_qstdata.data[i].hostname;
														}
														else if (FORQUESTCOLL) {
															questdata_coll one_qstdata = this.questdata.GetComponent<questdata_coll>();
															GameObject.Find("questname").GetComponent<GUIText>().text = "-" + one_qstdata.data[i].questname + "-";
															GameObject.Find("target").GetComponent<GUIText>().text = one_qstdata.data[i].targetname + " " + one_qstdata.data[i].targetnum.ToString() + "个";
															GameObject.Find("targetlv").GetComponent<GUIText>().text = "大约" + one_qstdata.data[i].enemylv + "Lv";
															GameObject.Find("region").GetComponent<GUIText>().text = one_qstdata.data[i].regionname;
															GameObject.Find("gold").GetComponent<GUIText>().text = one_qstdata.data[i].reward.ToString() + " G";
															GameObject.Find("exp").GetComponent<GUIText>().text = one_qstdata.data[i].explane.Replace("_","\n");
															GameObject.Find("hostname").GetComponent<GUIText>().text = "・委托人 " + one_qstdata.data[i].hostname;
														}
														else if (FORQUESTDEF) {
															questdata_defend one_qstdata = this.questdata.GetComponent<questdata_defend>();
															GameObject.Find("questname").GetComponent<GUIText>().text = "-" + one_qstdata.data[i].questname + "-";
															GameObject.Find("target").GetComponent<GUIText>().text = one_qstdata.data[i].targetname;
															GameObject.Find("targetlv").GetComponent<GUIText>().text = "大约" + one_qstdata.data[i].enemylv + "Lv";
															GameObject.Find("region").GetComponent<GUIText>().text = one_qstdata.data[i].regionname;
															GameObject.Find("gold").GetComponent<GUIText>().text = one_qstdata.data[i].reward.ToString() + " G";
															GameObject.Find("exp").GetComponent<GUIText>().text = one_qstdata.data[i].explane.Replace("_","\n");
															GameObject.Find("hostname").GetComponent<GUIText>().text = "・委托人 " + one_qstdata.data[i].hostname;
														}
													}
													else {
														GameObject.Find("questname").GetComponent<GUIText>().text = string.Empty;
														GameObject.Find("target").GetComponent<GUIText>().text = string.Empty;
														GameObject.Find("targetlv").GetComponent<GUIText>().text = string.Empty;
														GameObject.Find("region").GetComponent<GUIText>().text = string.Empty;
														GameObject.Find("gold").GetComponent<GUIText>().text = string.Empty;
														GameObject.Find("exp").GetComponent<GUIText>().text = string.Empty;
														GameObject.Find("hostname").GetComponent<GUIText>().text = "・委托人 ";
													}
												}
												
												// Item and weapon rows first clear the description,
												// except in forge mode, where SwitchForgeTarget owns
												// that label. Then, for a newly chosen row, they
												// show its details.
												if (FORITEMLIST || FORWEAPONLIST) {
													if (!FORWEAPONFORGE) 
														itemexp.GetComponent<GUIText>().text = " ";
													if (nowchoise != i) { //今回選択したものがこれまでのものと違ったとき
														//説明文を置き換え
														if (!FORWEAPONLIST) {
															itemexp.GetComponent<GUIText>().text = msc.data[pl.item[i].dataindex].explain.Replace("_","\n");
														}
														else {
															if (!FORWEAPONFORGE)
																itemexp.GetComponent<GUIText>().text = WEAPDATA.data[soldweaponindex[i]].explanation.Replace("_","\n");
															
															weaponicon.texture = Resources.Load(WEAPDATA.data[soldweaponindex[i]].iconpath) as Texture;
															weaponname.text = "" + WEAPDATA.data[soldweaponindex[i]].name;
															// Buy mode shows the sale weapon's base stats. The
															// other weapon modes add each stat's per-level bonus
															// times the owned weapon's level, for example damage
															// + damageu × lv_fire.
															if (FORWEAPONBUY) {
																damage.text = "" + WEAPDATA.data[soldweaponindex[i]].damage;
																speed.text = "" + (60 / WEAPDATA.data[soldweaponindex[i]].speed).ToString("0.0");
																mag.text = "" + WEAPDATA.data[soldweaponindex[i]].magcapa;
																this.reload.text = "" + WEAPDATA.data[soldweaponindex[i]].reloadtime.ToString("0.0");
															}
															else {
																damage.text = "" + (WEAPDATA.data[pl.weapon[i].dataindex].damage + WEAPDATA.data[pl.weapon[i].dataindex].damageu * pl.weapon[i].lv_fire);
																speed.text = "" + (60 / (WEAPDATA.data[pl.weapon[i].dataindex].speed + WEAPDATA.data[pl.weapon[i].dataindex].speedu * pl.weapon[i].lv_speed)).ToString("0.0");
																mag.text = "" + (WEAPDATA.data[pl.weapon[i].dataindex].magcapa + WEAPDATA.data[pl.weapon[i].dataindex].magcapau * pl.weapon[i].lv_mag);
																this.reload.text = "" + (WEAPDATA.data[pl.weapon[i].dataindex].reloadtime + WEAPDATA.data[pl.weapon[i].dataindex].reloadtimeu * pl.weapon[i].lv_reload).ToString("0.0");
															}
															// magtype 0 and 1 each have their own colour, and
															// any other value falls into the third style.
															if (WEAPDATA.data[soldweaponindex[i]].magtype==0) {
																magtypeicon.color = new Color (0, 0.47f, 1, 0.50f);
																magtypechar.text = "子弾    轻弾";
															}
															else if (WEAPDATA.data[soldweaponindex[i]].magtype==1) {
																magtypeicon.color = new Color (1.00f, 0.21f, 0.21f, 0.50f);
																magtypechar.text = "子弾    重弾";
															}
															else {
																magtypeicon.color = new Color (0.29f, 1, 0.25f, 0.50f);
																magtypechar.text = "子弾    散弾";
															}
														}
														
														//ボタンをアクティブに変更
														if (!FORWEAPONLIST) {
															if (!FORITEMSELL) {
																trushb.GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
															}
															else {
																saleb.GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
															}
														}
														else {
															// The buy button is lit only if the player can pay
															// the listed cost at the moment of the tap. Update's
															// buy check tests money again before charging.
															if (FORWEAPONBUY) {
																if (pl.money >= WEAPDATA.data[soldweaponindex[i]].cost) {
																	buyb.GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
																}
																else {
																	buyb.GetComponent<GUITexture>().color = new Color(0.2f, 0.2f, 0.2f, 0.4f);
																}
															}
															else if (FORWEAPONSALE) {
																if (nowchoise != pl.nowequip && nowchoise != pl.subequip) {
																	saleb.GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
																}
																else {
																	saleb.GetComponent<GUITexture>().color = new Color(0.2f, 0.2f, 0.2f, 0.4f);
																}
															}
															else if (!FORWEAPONFORGE) {
																if (nowchoise_slot != -1 && nowchoise != -1) {
																	if (nowchoise_slot == 0 && nowchoise != pl.nowequip && nowchoise != pl.subequip) {
																		equipb.GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
																	}
																	else {
																		equipb.GetComponent<GUITexture>().color = new Color(0.2f, 0.2f, 0.2f, 0.4f);
																	}
																}
																else {
																	equipb.GetComponent<GUITexture>().color = new Color(0.2f, 0.2f, 0.2f, 0.4f);
																}
															}
														}
													}
													else {
														// Tapping the chosen row again dims the mode's
														// action button and blanks the weapon panel.
														// nowchoise is set to -1 below.
														if (!FORWEAPONLIST) {
															if (!FORITEMSELL) {
																trushb.GetComponent<GUITexture>().color = new Color(0.2f, 0.2f, 0.2f, 0.4f);
															}
															else {
																saleb.GetComponent<GUITexture>().color = new Color(0.2f, 0.2f, 0.2f, 0.4f);
															}
														}
														else {
															if (FORWEAPONBUY) {
																weaponname.text = " ";
																buyb.GetComponent<GUITexture>().color = new Color(0.2f, 0.2f, 0.2f, 0.4f);
																damage.text = " ";
																speed.text = " ";
																mag.text = " ";
																this.reload.text = " ";
																magtypeicon.color = new Color (0, 0.47f, 1, 0.00f);
																magtypechar.text = "子弾";
																itemexp.GetComponent<GUIText>().text = " ";
																weaponicon.texture = null;
															}
															else if (FORWEAPONSALE) {
																weaponname.text = " ";
																saleb.GetComponent<GUITexture>().color = new Color(0.2f, 0.2f, 0.2f, 0.4f);
																damage.text = " ";
																speed.text = " ";
																mag.text = " ";
																this.reload.text = " ";
																magtypeicon.color = new Color (0, 0.47f, 1, 0.00f);
																magtypechar.text = "子弾";
																itemexp.GetComponent<GUIText>().text = " ";
																weaponicon.texture = null;
															}
															else if (FORWEAPONFORGE) {
																weaponname.text = " ";
																damage.text = " ";
																speed.text = " ";
																mag.text = " ";
																this.reload.text = " ";
																magtypeicon.color = new Color (0, 0.47f, 1, 0.00f);
																magtypechar.text = "子弾";
																weaponicon.texture = null;
															}
															else {
																weaponname.text = " ";
																equipb.GetComponent<GUITexture>().color = new Color(0.2f, 0.2f, 0.2f, 0.4f);
																damage.text = " ";
																speed.text = " ";
																mag.text = " ";
																this.reload.text = " ";
																magtypeicon.color = new Color (0, 0.47f, 1, 0.00f);
																magtypechar.text = "子弾";
																itemexp.GetComponent<GUIText>().text = " ";
																weaponicon.texture = null;
															}
														}
													}
												}
												// A tap selects a new row or clears the current one.
												// Sell mode also resets the count so it never goes
												// past a different item's stack.
												if (nowchoise != i) {
													nowchoise = i;
													if (FORITEMSELL) {
														nowsellnum = 0;
													}
												}
												else {
													nowchoise = -1;
												}
												break;
											}
										}
									}
								}
							}
						}
					}
				}
			}
			else {
				// With no touches, the drag timer resets, so the next touch can count as a tap.
				count = 0;
			}
			
			// SmoothStep with t 0.2 moves lastmove a fixed share toward 0 each frame. A flick
			// therefore keeps scrolling, slower each frame, until it stops.
			if (!movef) {
				lastmove = Mathf.SmoothStep(lastmove, 0, 0.2f);
				scrollPosition.y += lastmove;
			}
			movef = false;
		}
	}
	
	//ボタン類を設置
	void OnGUI () {
		// Draws each row inside one scroll view, using the geometry Update tests against. A chosen
		// row is shown inverted only when pushandbackchange is set. Each mode adds its own text:
		// count, price, check mark or equip icon.
		if (timestopmove || Time.timeScale > 0) {
			GUI.skin = skin;
			
			// The content height is (haba+3) × rows + 40, but never less than the view height. For
			// example, with haba 102, 3 rows and height 600, it gives max(355, 600) = 600, so
			// nothing scrolls. The vertical scrollbar is always shown.
			scrollPosition = GUI.BeginScrollView(new Rect(helper.GetRightPosX(beginx), helper.GetRightPosY(beginy), helper.GetRightPosX(length), helper.GetRightPosY(height)), scrollPosition, new Rect(helper.GetRightPosX(10), helper.GetRightPosY(10), helper.GetRightPosX(length-20), 
					helper.GetRightPosY(haba+3)*name.Length+helper.GetRightPosY(40) < helper.GetRightPosY(height)?
						 helper.GetRightPosY(height)
						: helper.GetRightPosY(haba+3)*name.Length + helper.GetRightPosY(40)), false, true); //見えているエリアを設定
			
			
			// Every row starts at (haba+3) × i + 10 in content space, the same formula Update uses
			// for hit tests.
			for (int i=0; i<name.Length; i++) {
				if (!FORITEMLIST && !FORWEAPONLIST) { //アイテムと武器以外の処理
					// A row is drawn inverted only when inversion is enabled and it is the chosen
					// row. Otherwise it uses the normal background and text colour.
					if (!pushandbackchange || nowchoise != i) {
						gstyle.normal.textColor = fontcolornormal;
						if (back != null)
							GUI.DrawTexture(new Rect(helper.GetRightPosX(20), helper.GetRightPosY(haba+3)*i+helper.GetRightPosY(10), helper.GetRightPosX(640), helper.GetRightPosY(haba)), back);
						
						if (FORQUESTLIST) {
							// Quest rows get a check mark when their index is in the player's done
							// list for that quest kind.
							if ((FORQUESTHUNT && pl.huntsubdoneindex.IndexOf(i) != -1)
								|| (FORQUESTDEF && pl.defsubdoneindex.IndexOf(i) != -1)
								|| (FORQUESTCOLL && pl.collsubdoneindex.IndexOf(i) != -1)) {
								GUI.DrawTexture(new Rect(helper.GetRightPosX(10), helper.GetRightPosY(haba+3)*i+helper.GetRightPosY(8), helper.GetRightPosX(40), helper.GetRightPosY(50)), checkedqst);
							}
						}
						
						// The label's vertical offset scales with row height: 32 at the default
						// haba of 102, and 16 at a haba of 51.
						GUI.Label(new Rect(helper.GetRightPosX(30), helper.GetRightPosY(haba+3)*i+helper.GetRightPosY((int)(32*(haba/102.0f))), helper.GetRightPosX(630), helper.GetRightPosY(haba)), name[i], gstyle);
					}
					else { //反転させる用
						gstyle.normal.textColor = fontcolorpushed;
						if (changeback != null)
							GUI.DrawTexture(new Rect(helper.GetRightPosX(20), helper.GetRightPosY(haba+3)*i+helper.GetRightPosY(10), helper.GetRightPosX(640), helper.GetRightPosY(haba)), changeback);
						if (FORQUESTLIST) {
							if ((FORQUESTHUNT && pl.huntsubdoneindex.IndexOf(i) != -1)
								|| (FORQUESTDEF && pl.defsubdoneindex.IndexOf(i) != -1)
								|| (FORQUESTCOLL && pl.collsubdoneindex.IndexOf(i) != -1)) {
								GUI.DrawTexture(new Rect(helper.GetRightPosX(10), helper.GetRightPosY(haba+3)*i+helper.GetRightPosY(8), helper.GetRightPosX(40), helper.GetRightPosY(50)), checkedqst2);
							}
						}
						
						GUI.Label(new Rect(helper.GetRightPosX(30), helper.GetRightPosY(haba+3)*i+helper.GetRightPosY((int)(32*(haba/102.0f))), helper.GetRightPosX(630), helper.GetRightPosY(haba)), name[i], gstyle);
					}
				}
				else if(FORITEMLIST) { // アイテムの処理
					if (!pushandbackchange || nowchoise != i) {
						gstyle.normal.textColor = fontcolornormal;
						// GUI.color is reset before each normal item row because the inverted
						// branch tints the icon black.
						GUI.color = new Color(1,1,1,1);
						
						if (back != null)
							GUI.DrawTexture(new Rect(helper.GetRightPosX(20), helper.GetRightPosY(haba+3)*i+helper.GetRightPosY(10), helper.GetRightPosX(640), helper.GetRightPosY(haba)), back);
						if (!FORITEMSELL)
							GUI.Label(new Rect(helper.GetRightPosX(70), helper.GetRightPosY(haba+3)*i+helper.GetRightPosY((int)(32*(haba/102.0f))), helper.GetRightPosX(630), helper.GetRightPosY(haba)), name[i]+"x"+pl.item[i].num, gstyle);
						else
							GUI.Label(new Rect(helper.GetRightPosX(70), helper.GetRightPosY(haba+3)*i+helper.GetRightPosY((int)(32*(haba/102.0f))), helper.GetRightPosX(630), helper.GetRightPosY(haba)), name[i]+"x"+pl.item[i].num+" "+msc.data[pl.item[i].dataindex].cost + "G", gstyle);
						// An item with sortkey 0 gets one icon, and every other sortkey gets the
						// second icon.
						if (pl.item[i].sortkey == 0)
							GUI.DrawTexture(new Rect(helper.GetRightPosX(20), helper.GetRightPosY(haba+3)*i+helper.GetRightPosY(20), helper.GetRightPosX(35), helper.GetRightPosY(35)), icon_sozai);
						else
							GUI.DrawTexture(new Rect(helper.GetRightPosX(20), helper.GetRightPosY(haba+3)*i+helper.GetRightPosY(20), helper.GetRightPosX(35), helper.GetRightPosY(35)), icon_kankin);
						
					}
					else { //反転させる用
						gstyle.normal.textColor = fontcolorpushed;
						if (changeback != null)
							GUI.DrawTexture(new Rect(helper.GetRightPosX(20), helper.GetRightPosY(haba+3)*i+helper.GetRightPosY(10), helper.GetRightPosX(640), helper.GetRightPosY(haba)), changeback);
						if (!FORITEMSELL)
							GUI.Label(new Rect(helper.GetRightPosX(70), helper.GetRightPosY(haba+3)*i+helper.GetRightPosY((int)(32*(haba/102.0f))), helper.GetRightPosX(630), helper.GetRightPosY(haba)), name[i]+"x"+pl.item[i].num, gstyle);
						else
							GUI.Label(new Rect(helper.GetRightPosX(70), helper.GetRightPosY(haba+3)*i+helper.GetRightPosY((int)(32*(haba/102.0f))), helper.GetRightPosX(630), helper.GetRightPosY(haba)), name[i]+"x"+pl.item[i].num+" "+msc.data[pl.item[i].dataindex].cost + "G", gstyle);
						
						// The icon on a chosen item row is tinted black to match the inverted
						// colours. The tint is undone right after.
						GUI.color = new Color(0,0,0,1);
						if (pl.item[i].sortkey == 0)
							GUI.DrawTexture(new Rect(helper.GetRightPosX(20), helper.GetRightPosY(haba+3)*i+helper.GetRightPosY(20), helper.GetRightPosX(35), helper.GetRightPosY(35)), icon_sozai);
						else
							GUI.DrawTexture(new Rect(helper.GetRightPosX(20), helper.GetRightPosY(haba+3)*i+helper.GetRightPosY(20), helper.GetRightPosX(35), helper.GetRightPosY(35)), icon_kankin);
						GUI.color = new Color(1,1,1,1);
					}
				}
				else { //武器の処理
					if (FORWEAPONBUY) {
						if (!pushandbackchange || nowchoise != i) {
							gstyle.normal.textColor = fontcolornormal;
							if (back != null)
								GUI.DrawTexture(new Rect(helper.GetRightPosX(20), helper.GetRightPosY(haba+3)*i+helper.GetRightPosY(10), helper.GetRightPosX(640), helper.GetRightPosY(haba)), back);
							
							// Buy rows show the full price after the padded name.
							GUI.Label(new Rect(helper.GetRightPosX(30), helper.GetRightPosY(haba+3)*i+helper.GetRightPosY((int)(32*(haba/102.0f))), helper.GetRightPosX(630), helper.GetRightPosY(haba)), name[i]+WEAPDATA.data[soldweaponindex[i]].cost+"G", gstyle);
						}
						else { //反転させる用
							gstyle.normal.textColor = fontcolorpushed;
							if (changeback != null)
								GUI.DrawTexture(new Rect(helper.GetRightPosX(20), helper.GetRightPosY(haba+3)*i+helper.GetRightPosY(10), helper.GetRightPosX(640), helper.GetRightPosY(haba)), changeback);
						
							GUI.Label(new Rect(helper.GetRightPosX(30), helper.GetRightPosY(haba+3)*i+helper.GetRightPosY((int)(32*(haba/102.0f))), helper.GetRightPosX(630), helper.GetRightPosY(haba)), name[i]+WEAPDATA.data[soldweaponindex[i]].cost+"G", gstyle);
						}
					}
					else if (FORWEAPONSALE) {
						if (!pushandbackchange || nowchoise != i) {
							gstyle.normal.textColor = fontcolornormal;
							if (back != null)
								GUI.DrawTexture(new Rect(helper.GetRightPosX(20), helper.GetRightPosY(haba+3)*i+helper.GetRightPosY(10), helper.GetRightPosX(640), helper.GetRightPosY(haba)), back);
							
							// Sale rows show half the cost, using integer division, which matches
							// the payout in Update.
							GUI.Label(new Rect(helper.GetRightPosX(30), helper.GetRightPosY(haba+3)*i+helper.GetRightPosY((int)(32*(haba/102.0f))), helper.GetRightPosX(630), helper.GetRightPosY(haba)), name[i]+WEAPDATA.data[soldweaponindex[i]].cost/2+"G", gstyle);
						}
						else { //反転させる用
							gstyle.normal.textColor = fontcolorpushed;
							if (changeback != null)
								GUI.DrawTexture(new Rect(helper.GetRightPosX(20), helper.GetRightPosY(haba+3)*i+helper.GetRightPosY(10), helper.GetRightPosX(640), helper.GetRightPosY(haba)), changeback);
						
							GUI.Label(new Rect(helper.GetRightPosX(30), helper.GetRightPosY(haba+3)*i+helper.GetRightPosY((int)(32*(haba/102.0f))), helper.GetRightPosX(630), helper.GetRightPosY(haba)), name[i]+WEAPDATA.data[soldweaponindex[i]].cost/2+"G", gstyle);
						}
					}
					
					else if (FORWEAPONFORGE) {
						if (!pushandbackchange || nowchoise != i) {
							gstyle.normal.textColor = fontcolornormal;
							if (back != null)
								GUI.DrawTexture(new Rect(helper.GetRightPosX(20), helper.GetRightPosY(haba+3)*i+helper.GetRightPosY(10), helper.GetRightPosX(640), helper.GetRightPosY(haba)), back);
							
							GUI.Label(new Rect(helper.GetRightPosX(70), helper.GetRightPosY(haba+3)*i+helper.GetRightPosY((int)(32*(haba/102.0f))), helper.GetRightPosX(630), helper.GetRightPosY(haba)), name[i], gstyle);
						}
						else { //反転させる用
							gstyle.normal.textColor = fontcolorpushed;
							if (changeback != null)
								GUI.DrawTexture(new Rect(helper.GetRightPosX(20), helper.GetRightPosY(haba+3)*i+helper.GetRightPosY(10), helper.GetRightPosX(640), helper.GetRightPosY(haba)), changeback);
						
							GUI.Label(new Rect(helper.GetRightPosX(70), helper.GetRightPosY(haba+3)*i+helper.GetRightPosY((int)(32*(haba/102.0f))), helper.GetRightPosX(630), helper.GetRightPosY(haba)), name[i], gstyle);
						}
					}
					
					else {
						if (!pushandbackchange || nowchoise != i) {
							gstyle.normal.textColor = fontcolornormal;
							if (back != null)
								GUI.DrawTexture(new Rect(helper.GetRightPosX(20), helper.GetRightPosY(haba+3)*i+helper.GetRightPosY(10), helper.GetRightPosX(640), helper.GetRightPosY(haba)), back);
							// Both equipped weapons get the same marker at the row's left edge.
							if (pl.nowequip == i) {
								GUI.DrawTexture(new Rect(helper.GetRightPosX(20), helper.GetRightPosY(haba+3)*i+helper.GetRightPosY(20), helper.GetRightPosX(35), helper.GetRightPosY(35)), equipedicon);
							}
							if (pl.subequip == i) {
								GUI.DrawTexture(new Rect(helper.GetRightPosX(20), helper.GetRightPosY(haba+3)*i+helper.GetRightPosY(20), helper.GetRightPosX(35), helper.GetRightPosY(35)), equipedicon);
							}
							GUI.Label(new Rect(helper.GetRightPosX(70), helper.GetRightPosY(haba+3)*i+helper.GetRightPosY((int)(32*(haba/102.0f))), helper.GetRightPosX(630), helper.GetRightPosY(haba)), name[i], gstyle);
						}
						else { //反転させる用
							gstyle.normal.textColor = fontcolorpushed;
							if (changeback != null)
								GUI.DrawTexture(new Rect(helper.GetRightPosX(20), helper.GetRightPosY(haba+3)*i+helper.GetRightPosY(10), helper.GetRightPosX(640), helper.GetRightPosY(haba)), changeback);
							if (pl.nowequip == i) {
								GUI.DrawTexture(new Rect(helper.GetRightPosX(20), helper.GetRightPosY(haba+3)*i+helper.GetRightPosY(20), helper.GetRightPosX(35), helper.GetRightPosY(35)), equipedicon);
							}
							if (pl.subequip == i) {
								GUI.DrawTexture(new Rect(helper.GetRightPosX(20), helper.GetRightPosY(haba+3)*i+helper.GetRightPosY(20), helper.GetRightPosX(35), helper.GetRightPosY(35)), equipedicon);
							}
							GUI.Label(new Rect(helper.GetRightPosX(70), helper.GetRightPosY(haba+3)*i+helper.GetRightPosY((int)(32*(haba/102.0f))), helper.GetRightPosX(630), helper.GetRightPosY(haba)), name[i], gstyle);
						}
					}
				}
			}
			// Restores the default tint so nothing drawn after this list inherits a colour.
			GUI.color = new Color(1,1,1,1);
			GUI.EndScrollView();
		}
	}
}
