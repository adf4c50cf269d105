/*
 * Holds two readiness flags for the weapon change. InstReady raises guninstready, which
 * changeweapon polls before spawning the new weapon. UseReady raises gunuseready, hands the newly
 * found mz muzzle flash to the ammo indicators and to reload, and plays adc.
 */
using UnityEngine;

public class gunready : MonoBehaviour {
	public bool gunuseready = true;
	public bool guninstready;
	changeweapon cw;
	ownedmagindi omg;
	nowmagindicator nmg;
	asight sight;
	reload rel;
	public AudioClip adc;
	AudioSource ads;
	public void InstReady(){
		guninstready = true;
	}
	public void UseReady(){
		gunuseready = true;
		sight.reset();
		mazzleflash mz = GameObject.Find("mz").GetComponent<mazzleflash>();
		omg.mz = mz;
		nmg.mz = mz;
		rel.magmodel = GameObject.Find("magmodel");
		rel.mz = mz;
		ads.clip = adc;
		ads.Play();
	}
	void Start () {
		ads = GetComponent<AudioSource>();
		rel = GameObject.Find("hand").GetComponent<reload>();
		omg = GameObject.Find("ownedmag").GetComponent<ownedmagindi>();
		nmg = GameObject.Find("nowmag").GetComponent<nowmagindicator>();
		sight = GameObject.Find("handcamera").GetComponent<asight>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
