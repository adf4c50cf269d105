/*
 * A projectile that launches with a set velocity. When it touches a non-ally, it spawns an
 * explosion carrying the owner and removes itself. Inst supplies the owner and attribute, so it
 * has to run first.
 */
using UnityEngine;

public class firecannonshot : MonoBehaviour {
	
	public GameObject boom;
	
	public float forspeed;
	public float uppower;
	
	chara own;
	
	int attr;

	
    public void Inst(int owner,Vector3 up,Vector3 forward,chara ow)
	{
		// For example, forspeed 10 and uppower 5 with forward (0,0,1) and up (0,1,0) give a
		// velocity of (0,5,10).
		GetComponent<Rigidbody>().velocity = forward * forspeed + up * uppower;
		own = ow;
		attr = owner;
	}
	
	void OnTriggerEnter (Collider coll)
	{
		chara actor = coll.gameObject.GetComponent<chara>();
		
		// && binds tighter than ||. The shot explodes on a non-chara object outside layer 11, or
		// on a chara of another attribute.
		if(actor == null && coll.gameObject.layer != 11 || actor != null && actor.attribute != attr)
		{
			GameObject go = Instantiate(boom,transform.position,transform.rotation) as GameObject;
			go.GetComponent<damageball>().Owner = own;
			Destroy(gameObject);
		}
		
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
