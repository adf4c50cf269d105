/*
 * Tapping the button switches to a 640x360 windowed resolution, and tapping again switches back.
 * The state is static, so it carries over between instances. On enabling, it saves the width and a
 * 16:9 height derived from it, so a width of 1920 is later restored as 1920x1080.
 */
using UnityEngine;

public class speedmode : MonoBehaviour {
	static bool ena = false;
	static int originw,originh;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		for(int i=0; i<Input.touchCount; i++){
			Touch t = Input.GetTouch(i);
			if(GetComponent<GUITexture>().HitTest(t.position)){
				if(t.phase == TouchPhase.Ended){
					if(!ena){
						originw = Screen.width;
						originh = (int)((originw/16f)*9f);
						int updesw = 640;
						int updesh = 360;
						GetComponent<GUITexture>().color = new Color(0.2f,0.2f,0.2f,0.4f);
						Screen.SetResolution(updesw,updesh,false);
					}else{
						GetComponent<GUITexture>().color = new Color(0.5f,0.5f,0.5f,0.5f);
						Screen.SetResolution(originw,originh,false);
					}
					ena = !ena;
				}
			}
		}
	}
}
