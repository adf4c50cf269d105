/*
 * Every shotcount + 1 physics steps, spawns a cannon shot aimed from this object at target. The
 * shot is owned by the parent and carries the chara's attribute and Power.
 */
using UnityEngine;

public class levia_sphere : MonoBehaviour {
	
	public GameObject target;
	
	public chara character;
	
	public GameObject shot;
	
	float count;
	public int shotcount = 200;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		
		count++;
		
		// The test is strictly greater, so with the default 200 a shot comes on the 201st step,
		// about 4 s at a 0.02 s fixed step.
		if(count > shotcount)
		{
			Vector3 levelpos = target.transform.position;
			
			levelpos.y = transform.position.y;
			
			GameObject go = Instantiate(shot,transform.position,Quaternion.LookRotation(target.transform.position - transform.position)) as GameObject;
			go.GetComponent<cannon>().SetUp(target.transform.position - transform.position,character.attribute,transform.parent.gameObject,character.Power);
			// Replaces the spawn rotation with one at most noticerotatespeed degrees from the
			// parent's facing, turned toward the target levelled to this object's height.
			go.transform.rotation = Quaternion.RotateTowards(transform.parent.rotation,Quaternion.LookRotation(levelpos - transform.parent.position),character.noticerotatespeed);
			
			count = 0;
		}
	}
}
