/*
 * Shows the locked-on enemy's HP as a bar whose width follows its HP fraction. It fades in while a
 * lock exists and fades out otherwise, reading the target at minindex from the lockon component on
 * handcamera.
 */
using UnityEngine;

public class enemyhponscreen : MonoBehaviour {
	lockon lcon;
	// Use this for initialization
	void Start () {
		lcon = GameObject.Find("handcamera").GetComponent<lockon>();
		// Starts fully transparent, so nothing shows before the first lock.
		GetComponent<GUITexture>().color = new Color(GetComponent<GUITexture>().color.r,
		                                             GetComponent<GUITexture>().color.g,
		                                             GetComponent<GUITexture>().color.b,0);
	}
	
	// Update is called once per frame
	void Update () {
		if(lcon.alreadylocked){
			// The width is 0.307 times CurrentHp/MaxHp, so 50 of 200 HP gives 0.07675. The float
			// casts stop the division from truncating to 0.
			GetComponent<GUITexture>().transform.localScale = new Vector3(0.307f*((float)lcon.charadata[lcon.minindex].CurrentHp/(float)lcon.charadata[lcon.minindex].MaxHp),GetComponent<GUITexture>().transform.localScale.y,GetComponent<GUITexture>().transform.localScale.z);
			GetComponent<GUITexture>().color = new Color(GetComponent<GUITexture>().color.r,
			                                             GetComponent<GUITexture>().color.g,
			                                             GetComponent<GUITexture>().color.b,
			                                             Mathf.SmoothStep(GetComponent<GUITexture>().color.a,1f,0.5f));
			}else{
			GetComponent<GUITexture>().color = new Color(GetComponent<GUITexture>().color.r,
			                                             GetComponent<GUITexture>().color.g,
			                                             GetComponent<GUITexture>().color.b,
			                                             Mathf.SmoothStep(GetComponent<GUITexture>().color.a,0f,0.5f));
		}
	}
}
