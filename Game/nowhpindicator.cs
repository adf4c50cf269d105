/*
 * Shows current HP counting toward its real value by at most 3 per frame, using its own text as
 * the previous value. Showing 100 at HP 90 runs 97, 94, 91, 90.
 */
using UnityEngine;

public class nowhpindicator : MonoBehaviour {
	chara player;
	bool firstf = true;
	// Use this for initialization
	void Start () {
		player = GameObject.Find("Player").GetComponent<chara>();
		GetComponent<GUIText>().text = player.CurrentHp.ToString();
	}
	
	// Update is called once per frame
	void Update () {
		if(firstf){
			GetComponent<GUIText>().text = player.CurrentHp.ToString();
			firstf = false;
		}
			GetComponent<GUIText>().text = ((int)Mathf.MoveTowards(float.Parse(GetComponent<GUIText>().text),player.CurrentHp,3f)).ToString();
	}
}
