/*
 * Casts the selected shortcut magic when the magicbutton is touched. A cast spawns the magic
 * prefab, spends its MP, marks the sight as using magic and sets the animator bool magic<index>.
 * EndShot later restores ready and clears that bool, while Shot only raises shot.
 */
using UnityEngine;

public class magicuse : MonoBehaviour {
	public bool ready = true;
	GameObject magic;

	magicdata md;
	player pl;
	reload rl;
	GUITexture magicb;
	public bool shot;
	Animator am;
	gunready gnr;
	public asight asi;
	chara ca;
	/// <summary>
	/// Starts at -1, so the first Update always loads the prefab. After that, the prefab is
	/// reloaded only when the selected index changes.
	/// </summary>
	int preindex = -1;
	// Use this for initialization
	void Start () {
		ca = GameObject.Find("Player").GetComponent<chara>();
		asi = GameObject.Find("handcamera").GetComponent<asight>();
		gnr = GameObject.Find("hand").GetComponent<gunready>();
		am = GetComponent<Animator>();
		rl = GameObject.Find("hand").GetComponent<reload>();

		pl = GameObject.Find("Player").GetComponent<player>();
		magicb = GameObject.Find("magicbutton").GetComponent<GUITexture>();
		md = GameObject.Find("ALL_magicdata").GetComponent<magicdata>();
	}
	void Shot(){
		shot = true;
	}
	void EndShot(){
		shot =false;
		ready = true;
		asi.nowusingmagic = false;
		am.SetBool("magic"+pl.shortcutmagic[pl.choisemagic].ToString(),false);
	}
	// Update is called once per frame
	void Update () {
		if(preindex != pl.shortcutmagic[pl.choisemagic]){
			magic = Resources.Load(md.data[pl.shortcutmagic[pl.choisemagic]].prefabpath,typeof(GameObject)) as GameObject;
			preindex = pl.shortcutmagic[pl.choisemagic];
		}
		// Casting requires the player to be alive, time to be running, no cast in progress, no
		// reload, a ready gun and at least consumemp of current MP.
		if(ca.CurrentHp > 0 && Time.timeScale > 0 && ready && !rl.nowreloadf && gnr.gunuseready && md.data[pl.shortcutmagic[pl.choisemagic]].consumemp <= pl.nowmp){
			for(int i=0; i<Input.touchCount; i++){
				Touch t = Input.GetTouch(i);
				if(magicb.GetComponent<GUITexture>().HitTest(t.position) && t.phase == TouchPhase.Began){

						Instantiate(magic);
						ready = false;
						pl.nowmp -= md.data[pl.shortcutmagic[pl.choisemagic]].consumemp;
						asi.nowusingmagic = true;
						am.SetBool("magic"+pl.shortcutmagic[pl.choisemagic].ToString(),true);
				}
			}
		}
	}
}
