using UnityEngine;

public class ownedmagindi : MonoBehaviour {
	public mazzleflash mz;
	player pl;
	// Use this for initialization
	void Start () {
		pl = GameObject.Find("Player").GetComponent<player>();
		mz = GameObject.Find("mz").GetComponent<mazzleflash>();
		if(mz != null){
			// Reserve ammo is indexed by the current weapon's magazine type.
			GetComponent<GUIText>().text = "/" + pl.ownedmag[mz.magtype].ToString();
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(mz != null){
			GetComponent<GUIText>().text = "/" + pl.ownedmag[mz.magtype].ToString();
		}
	}
}
