using UnityEngine;

/// <summary>
/// Shows "/maxhp" each frame so max hp changes appear.
/// </summary>
public class maxhpindicator : MonoBehaviour {
	chara play;
	// Use this for initialization
	void Start () {
		play = GameObject.Find("Player").GetComponent<chara>();
		GetComponent<GUIText>().text = "/" + play.MaxHp.ToString();
	}
	
	// Update is called once per frame
	void Update () {
		GetComponent<GUIText>().text = "/" + play.MaxHp.ToString();
	}
}
