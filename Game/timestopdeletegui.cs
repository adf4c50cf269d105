using UnityEngine;

/// <summary>
/// Captures the starting color of either a GUITexture or a GUIText, picked by guitexturef.
/// </summary>
public class timestopdeletegui : MonoBehaviour {
	Color precolor;
	int count = 10;
	public bool guitexturef = true;
	// Use this for initialization
	void Start () {
		if(guitexturef){
			precolor = GetComponent<GUITexture>().color;
		}else{
			precolor = GetComponent<GUIText>().color;
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
}
