using UnityEngine;

public class SpinningRotor : MonoBehaviour {

	public float degspeed;
	private float time;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		this.time += Time.deltaTime;
		// Each physics step turns about local z by degspeed.
		this.transform.Rotate(new Vector3(0,0,degspeed));
	}
}
