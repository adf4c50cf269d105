/*
 * Fades in a label with the level and name of the enemy that lockon on handcamera has locked, and
 * fades it out when there is no lock.
 */
using UnityEngine;

public class enemyinfoonscreen : MonoBehaviour {
	lockon lcon;
	// Use this for initialization
	void Start () {
		lcon = GameObject.Find("handcamera").GetComponent<lockon>();
		GetComponent<GUIText>().color = new Color(GetComponent<GUIText>().color.r,
		                                             GetComponent<GUIText>().color.g,
		                                             GetComponent<GUIText>().color.b,0);
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		// Runs once per physics step. SmoothStep at t 0.5 moves alpha halfway to its target each
		// step, so from 0 it goes 0.5, 0.75, 0.875.
		if(lcon.alreadylocked){
			GetComponent<GUIText>().color = new Color(GetComponent<GUIText>().color.r,
			                                             GetComponent<GUIText>().color.g,
			                                             GetComponent<GUIText>().color.b,
			                                             Mathf.SmoothStep(GetComponent<GUIText>().color.a,1f,0.5f));
			// The text is refreshed only while a lock exists, so the last name stays visible
			// during the fade-out.
			GetComponent<GUIText>().text = "【Lv:"+lcon.charadata[lcon.minindex].Level.ToString() + "】 " + lcon.charadata[lcon.minindex].name;
		}else{
			GetComponent<GUIText>().color = new Color(GetComponent<GUIText>().color.r,
			                                             GetComponent<GUIText>().color.g,
			                                             GetComponent<GUIText>().color.b,
			                                             Mathf.SmoothStep(GetComponent<GUIText>().color.a,0f,0.5f));
		}
	}
}
