using UnityEngine;

/// <summary>
/// Mirrors the text of another GUIText every frame.
/// </summary>
public class stringtracer : MonoBehaviour {

	// Use this for initialization
	public GameObject target;
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		GetComponent<GUIText>().text = target.GetComponent<GUIText>().text;
	}
}
