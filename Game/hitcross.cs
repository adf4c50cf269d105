/*
 * Fades the hit marker out linearly. Each physics step lowers alpha by 0.08, so from 1 it reaches
 * 0 after 13 steps.
 */
using UnityEngine;

public class hitcross : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	void FixedUpdate(){
		GetComponent<GUITexture>().color = new Color(GetComponent<GUITexture>().color.r,
		                                             GetComponent<GUITexture>().color.g,
		                                             GetComponent<GUITexture>().color.b,
		                                             Mathf.MoveTowards(GetComponent<GUITexture>().color.a,0,0.08f));
	}
}
