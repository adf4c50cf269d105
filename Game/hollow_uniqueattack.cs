/*
 * Spawns two attack objects. One is a shockwave five units ahead, with this object as its user.
 * The other is a shot from shotplace, aimed at the target held by the hollow on the child named
 * Mesh.
 */
using UnityEngine;

public class hollow_uniqueattack : MonoBehaviour {
	
	public GameObject shockwave;
	
	public GameObject shot;
	
	public GameObject shotplace;
		
	void shock()
	{
		GameObject go;
		
		go = Instantiate(shockwave,transform.position + transform.forward * 5,Quaternion.identity) as GameObject;
		
		go.GetComponent<shockwave>().user = gameObject;
	}
	
	void Shot()
	{
		GameObject go;
		
		go = Instantiate(shot,shotplace.transform.position,Quaternion.identity) as GameObject;
		
		chara ca;
		GameObject ta;
		
		ca = GetComponent<chara>();
		
		ta = transform.FindChild("Mesh").GetComponent<hollow>().target;
		
		if(ta != null)
		{
			// Damage is 5 × Power cast to int, so a Power of 3 gives 15. With no target, the shot
			// is left without SetUp.
			go.GetComponent<cannon>().SetUp(ta.transform.position - shotplace.transform.position,ca.attribute,gameObject,(int)(5*ca.Power));
		}
		
	}
}
