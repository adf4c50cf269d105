/*
 * Grows a GUI texture toward targetsize times its starting scale while fading it out. Once alpha
 * drops below 0.001, it spawns every endinstant prefab and destroys itself.
 */
using UnityEngine;

public class largeandfade : MonoBehaviour {
	public GameObject[] endinstant;
	public float targetsize = 2f;
	float targetsizex,targetsizey;
	// Use this for initialization
	void Start () {
		targetsizex = transform.localScale.x*targetsize;
		targetsizey = transform.localScale.y*targetsize;
	}
	
	// Update is called once per frame
	void Update () {
		// SmoothStep at t 0.2 keeps about 89.6% of alpha each frame, so starting from 1 it takes
		// about 63 frames to finish.
		GetComponent<GUITexture>().color = new Color(0.5f,0.5f,0.5f,Mathf.SmoothStep(GetComponent<GUITexture>().color.a,0,0.2f));
		if(GetComponent<GUITexture>().color.a < 0.001f){
			for(int i=0;i<endinstant.Length;i++){
				Instantiate(endinstant[i]);
			}
			Destroy(gameObject);
		}
		transform.localScale = new Vector3(Mathf.SmoothStep(transform.localScale.x,targetsizex,0.2f),Mathf.SmoothStep(transform.localScale.y,targetsizey,0.2f),0);
	}
}
