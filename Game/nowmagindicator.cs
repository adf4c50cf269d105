using UnityEngine;

public class nowmagindicator : MonoBehaviour {
	public mazzleflash mz;
	// Use this for initialization
	void Start () {
		mz = GameObject.Find("mz").GetComponent<mazzleflash>();
		GetComponent<GUIText>().text = mz.nowmag.ToString();
	}
	
	// Update is called once per frame
	void Update () {
		// mz is replaced by gunready after a weapon change.
		if(mz != null){
			GetComponent<GUIText>().text = mz.nowmag.ToString();
		}
	}
}
