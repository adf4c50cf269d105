/*
 * While not aiming and unpaused, eases this camera's field of view toward 70 when both dash and
 * move flags are set, otherwise back to 60.
 */
using UnityEngine;

public class dashcamera : MonoBehaviour {
	public bool dashf;
	asight a;
	Camera mc;
	public bool grounded;public bool movef;
	
	void Start () {
		a = GameObject.Find("handcamera").GetComponent<asight>();
	}
	void Update () {
		if (!a.sightmode && Time.timeScale > 0) {
			if (dashf && movef) {
				GetComponent<Camera>().fieldOfView = Mathf.SmoothStep(GetComponent<Camera>().fieldOfView, 70, 0.3f);
			} else {
				GetComponent<Camera>().fieldOfView = Mathf.SmoothStep(GetComponent<Camera>().fieldOfView, 60, 0.3f);
			}
		}
	}
}
