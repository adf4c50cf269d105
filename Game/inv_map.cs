/*
 * Makes a map icon tappable so its area can be selected or deselected for travel. Selecting spawns
 * a pointer on the icon, fills the preview texture and labels, and hands the scene name to
 * touchmove_map. Tapping the selected icon again clears all of that and shows exp.
 */
using UnityEngine;

public class inv_map : MonoBehaviour {
	touchmove_map tm;
	public GameObject pointer;
	public GameObject exp;
	public GameObject areaprev;
	public GameObject area_dif;
	public GameObject area_name;
	cannottravelexp cte;
	public string loadscenename;
	public Texture2D areaicon;
	/// <summary>
	/// This flag is static, so every icon shares it. It records that a pointer clone exists,
	/// letting any icon remove that clone before placing its own.
	/// </summary>
	static bool usef = false;
	public string diffi = "危险等级　★☆☆☆☆";
	public string areaname = "安全街道";

	// Use this for initialization
	void Start () {
		tm = GameObject.Find("moveFT").GetComponent<touchmove_map>();
		cte = exp.GetComponent<cannottravelexp>();
	}
	void OnDestroy(){
		usef = false;
		Destroy(GameObject.Find("pointer(Clone)"));
	}
	// Update is called once per frame
	void Update () {

		// Only the first touch is checked, and nothing reacts while cannottravelexp's FTdisable is
		// set.
		if(Input.touchCount > 0 && !cte.FTdisable){
			Touch t = Input.GetTouch(0);
			if(GetComponent<GUITexture>().HitTest(t.position) && t.phase == TouchPhase.Ended){
				if(usef){
					Destroy(GameObject.Find("pointer(Clone)"));
				}
				if(tm.loadscenename == loadscenename){
					tm.loadscenename = string.Empty;
					tm.enab = false;
					areaprev.GetComponent<GUITexture>().texture = null;
					area_dif.GetComponent<GUIText>().text = string.Empty;
					area_name.GetComponent<GUIText>().text = string.Empty;
					usef = false;
					exp.SetActive(true);
				}else{
					exp.SetActive(false);
					usef = true;
					Instantiate(pointer,transform.position,Quaternion.identity);
					area_dif.GetComponent<GUIText>().text = diffi;
					area_name.GetComponent<GUIText>().text = areaname;
					areaprev.GetComponent<GUITexture>().texture = areaicon;
					tm.enab = true;
					tm.loadscenename = loadscenename;
				}
			}
		}
	}
}
