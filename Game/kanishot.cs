/*
 * Spawns a firecannonshot at shotplace and hands it this character's attribute, up and forward
 * axes, and the chara cached in Start.
 */
using UnityEngine;

public class kanishot : MonoBehaviour {
	public GameObject fire;
    public Transform shotplace;
    chara ca;


	// Use this for initialization
	void Start () {
        ca = GetComponent<chara>();

	}
	
    void Shot()
    {
        GameObject go;


        go = Instantiate(fire, shotplace.position, Quaternion.identity) as GameObject;

        go.GetComponent<firecannonshot>().Inst(ca.attribute, transform.up, transform.forward, ca);
    }
}
