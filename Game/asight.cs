/*
 * Toggles an aiming mode from touches on the aim texture and eases this object and the player
 * camera toward an aiming pose or back to rest. Each unpaused frame it first settles sightmode
 * from touch, weapon change, death and reload state, then blends field of view, position and
 * rotation with a fixed 0.3 factor. dashcamera reads sightmode and leaves the field of view alone
 * while it is on.
 */
using UnityEngine;

public class asight : MonoBehaviour {
	GUITexture sightbutton;
	Animator rl;
	GameObject sightobj;
	public bool sightmode;
	public bool getstable=true;
	
	Vector3 basepos;
	
	GameObject pcam;
	
	float prefov;
	public float targetfov;
	public bool nowusingmagic;
	public bool changingweapon;
	
	public bool dief;
	
	public bool lastlockf;
	
	void Start () {
		rl = GameObject.Find("hand").GetComponent<Animator>();
		sightbutton = GameObject.Find("aim").GetComponent<GUITexture>();
		basepos = transform.localPosition;
		pcam = GameObject.Find("playercamera");
		sightobj = GameObject.Find("sight");
		
		// Rest field of view; the aiming FOV is derived from it.
		prefov = 60;
	}
	
	/// <summary>
	/// While sightobj is null, aiming keeps the rest pose, so this looks the object up again.
	/// </summary>
	public void reset(){
		sightobj = GameObject.Find("sight");
		
	}
	
	void Update () {
		
		if (Time.timeScale > 0.001f) {
			if(!changingweapon && !dief){
				// Set when a reload forced aiming off; re-arming here each frame keeps aiming
				// restored once the reload flag clears.
				if(lastlockf){
					lastlockf=false;
					sightmode = true;
				}
				for (int i = 0; i < Input.touchCount; i++) {
					Touch t = Input.GetTouch(i);
					
					// Only the Began phase counts, so a held finger toggles once.
					if(t.phase==TouchPhase.Began){
						
						if(sightbutton.GetComponent<GUITexture>().HitTest(t.position)){
							sightmode = !sightmode;
						}
						
					}
				}
			}
			else{
				sightmode = false;
			}
			if(rl.GetBool("reload")){
				if(sightmode){
					lastlockf=true;
				}
				sightmode = false;
			}
			if (sightmode) {
				if(!nowusingmagic && sightobj!=null){
					// SmoothStep at t=0.3 covers 21.6% of the gap per frame, e.g. from 60 toward
					// 60-20=40 it gives 55.68 first, so the speed depends on frame rate.
					pcam.GetComponent<Camera>().fieldOfView = Mathf.SmoothStep(pcam.GetComponent<Camera>().fieldOfView, prefov-targetfov, 0.3f);						
					transform.position = new Vector3(Mathf.SmoothStep(transform.position.x, sightobj.transform.position.x, 0.3f),
						Mathf.SmoothStep(transform.position.y, sightobj.transform.position.y, 0.3f),
						Mathf.SmoothStep(transform.position.z, sightobj.transform.position.z, 0.3f));
					// Looks at a point one unit ahead along the sight's forward, so this object
					// takes the sight's facing.
					transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(sightobj.transform.position+sightobj.transform.forward-transform.position), 0.3f);
				}
				else{
					// With magic in use or no sight object, sightmode stays on but the pose
					// returns to rest.
					pcam.GetComponent<Camera>().fieldOfView = Mathf.SmoothStep(pcam.GetComponent<Camera>().fieldOfView, prefov, 0.3f);
					transform.localPosition = new Vector3(Mathf.SmoothStep(transform.localPosition.x, basepos.x, 0.3f),
						Mathf.SmoothStep(transform.localPosition.y, basepos.y, 0.3f),
						Mathf.SmoothStep(transform.localPosition.z, basepos.z, 0.3f));
					transform.rotation = Quaternion.Slerp(transform.rotation, pcam.transform.rotation, 0.3f);
				}
			} else {
				pcam.GetComponent<Camera>().fieldOfView = Mathf.SmoothStep(pcam.GetComponent<Camera>().fieldOfView, prefov, 0.3f);
				transform.localPosition = new Vector3(Mathf.SmoothStep(transform.localPosition.x, basepos.x, 0.3f),
						Mathf.SmoothStep(transform.localPosition.y, basepos.y, 0.3f),
						Mathf.SmoothStep(transform.localPosition.z, basepos.z, 0.3f));
				// When getstable is false, rotation is left as it is.
				if(getstable){
					transform.rotation = Quaternion.Slerp(transform.rotation, pcam.transform.rotation, 0.3f);
				}
			}
		}
	}
}
