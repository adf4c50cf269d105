/*
 * When an object with a player component enters the trigger, this either spawns inst or, if inst
 * is null, loads nextscene.
 */
using UnityEngine;

public class touchandsomething : MonoBehaviour {
	bool first = false;
	public bool deletef = true;
	public GameObject inst;
	public string nextscene;
	// Use this for initialization
	void Start () {
	
	}
	void OnTriggerEnter(Collider coll){
		if(first == false){
			player playc = coll.gameObject.GetComponent<player>();
			if(playc != null){
				if(inst != null){
					Instantiate(inst);
					// With deletef off nothing is destroyed, so inst spawns again on every entry.
					if(deletef){
						first=true;
					}
					if(deletef){
						Destroy(gameObject);
					}
				}else{
					GameObject.Find ("ALL_loadlevel").GetComponent<loadstage>().LoadLevel(nextscene,true);
				}
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
