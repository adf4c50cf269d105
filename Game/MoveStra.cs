/*
 * Moves this object in a straight line toward a target, optionally found by name, with the
 * direction fixed once at Start and advanced by a constant step each physics tick.
 */
using UnityEngine;

public class MoveStra : MonoBehaviour {
	public Transform targetpos;
	public bool namesearchf;
	public string searchname;
	public GameObject hitef;
	public float speed=1.0f;
	private Vector3 direction;
	private bool deadf=false;
	private float sumtime=0.0f;
	// Use this for initialization
	void Start () {
		if(namesearchf){
			targetpos=GameObject.Find(searchname).transform;
		}
		direction=targetpos.position-transform.position;//目標までのベクトルを計算
		direction=Vector3.Normalize(direction);//正規化
		direction*=speed;//移動速度と同じ大きさのベクトルに変更
	}
	void FixedUpdate () {
		if(!deadf){
			// The step is not scaled by time, so speed is distance per physics tick, and a target
			// that moves later is not followed.
			transform.position+=direction;//ベクトルの方向に進む
		}

	}
}
