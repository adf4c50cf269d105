/*
 * Swaps the main and sub weapons in two stages when the wchange button is tapped. PreChange swaps
 * the slots and raises the animator's changeweapon flag, and the next Update lowers that flag and
 * clears both gunready flags. Once gunready.InstReady sets guninstready, InstChange spawns the new
 * weapon under the wrist bone and destroys the object this component sits on.
 */
using UnityEngine;

public class changeweapon : MonoBehaviour {
	GameObject change;
	player p;
	GameObject ptekubi;
	weapondata wepd;
	reload rel;
	asight asi;
	GameObject cam;
	GameObject pp;
	gunready gnr;
	magicuse mgu;
	chara ca;
	Animator am;
	bool didprechange = false;
	// Use this for initialization
	void Start () {
		GameObject h = GameObject.Find("hand");
		mgu = h.GetComponent<magicuse>();
		am = h.GetComponent<Animator>();
		wepd = GameObject.Find("ALL_weapondata").GetComponent<weapondata>();
		change = GameObject.Find("wchange");
		// Restores the button position saved under the keys guipos<name>.x and guipos<name>.y, and
		// keeps the scene position when no value was stored.
		change.transform.position = new Vector3(
		                        PreviewLabs.PlayerPrefs.GetFloat("guipos"+change.gameObject.name+".x",change.transform.position.x),
		                        PreviewLabs.PlayerPrefs.GetFloat("guipos"+change.gameObject.name+".y",change.transform.position.y),
		                        change.transform.position.z);
		gnr = h.GetComponent<gunready>();
		cam = GameObject.Find("handcamera");
		asi = cam.GetComponent<asight>();
		pp = GameObject.Find("Player");
		p = pp.GetComponent<player>();
		ca = p.GetComponent<chara>();
		ptekubi = GameObject.Find("tekubi_R_");
		rel = h.gameObject.GetComponent<reload>();
	}
	/// <summary>
	/// Holds the last nowequip value seen. A mismatch also triggers the reset below, so slot
	/// changes made elsewhere are handled as well.
	/// </summary>
	int noweq;
	bool fir = false;
	
	void PreChange(){
		didprechange = true;
		asi.changingweapon = true;
		gnr.gunuseready = false;
		gnr.guninstready = false;
		int preweq = p.nowequip;
		p.nowequip = p.subequip;
		p.subequip = preweq;
		am.SetBool("changeweapon",true);
	}
	void InstChange(){
		// The prefab path comes from the weapon data entry at the dataindex of the weapon that is
		// now equipped.
		GameObject weapon = Instantiate(Resources.Load(wepd.data[p.weapon[p.nowequip].dataindex].prefabpath)) as GameObject;
		weapon.transform.parent = ptekubi.transform;
		weapon.transform.localPosition = weapon.transform.position;
		weapon.transform.localRotation = weapon.transform.rotation;
		gnr.guninstready = false;
		asi.changingweapon = false;
		cam.transform.position = pp.transform.position;
		cam.transform.rotation = pp.transform.rotation;
		cam.transform.position+= Vector3.up*0.907084f;
		Destroy(gameObject);
	}
	// Update is called once per frame
	void Update () {
		if(fir == false){
			noweq = p.nowequip;
			fir = true;
		}
		// While time is paused, noweq simply follows nowequip, so slot changes made during the
		// pause never start the reset.
		if(Time.timeScale < 0.001f){
			noweq  = p.nowequip;
		}else{
			if(noweq != p.nowequip  || didprechange){
				didprechange = false;
				asi.changingweapon = true;
				gnr.gunuseready = false;
				gnr.guninstready = false;
				noweq  = p.nowequip;
				am.SetBool("changeweapon",false);
			}
		}
		if(gnr.gunuseready && mgu.ready && ca.CurrentHp > 0 && Time.timeScale > 0.001f && !rel.nowreloadf && p.subequip!=-1){
			for(int i=0; i<Input.touchCount; i++){
				Touch t = Input.GetTouch(i);
				// Only a touch that ends on the button counts. A subequip of -1 is already
				// rejected by the condition above.
				if(change.GetComponent<GUITexture>().HitTest(t.position) && Input.touches[i].phase == TouchPhase.Ended){

					PreChange();

				}
			}
		}
		if(gnr.guninstready){
			InstChange();
		}
	}
}
