/*
 * Controls an enemy with two attacks, a rare ranged fire and a close attack. It runs from a child
 * object whose trigger sphere notices opponents by line of sight. The parent carries the
 * NavMeshAgent, Animator, CharacterMotorZ and chara it drives. Each LateUpdate returns early while
 * checkpara reports paralysis, and otherwise calls NoticeEnemy, StopChase, Dead and MainAction in
 * that order. The fire and attack Animator bools are raised for 0.1 s by coroutines, and each one
 * blocks the other from starting while it is flagged or playing.
 */
using UnityEngine;
using System.Collections;

public class kaniman : EnemyBase {
	
	SphereCollider sc;
	ImpactReceiver imp;
	NavMeshAgent nav;
	
	
	chara ca;
	Animator am;
	
	public GameObject target;
	
	bool noticef;
	
	RaycastHit hitobj;
	public bool firstnotice;
	
	chara targ;
	
	CharacterMotorZ cmo;
	
	/// <summary>
	/// Attribute recorded at the last reset. StopChase drops the chase when ca.attribute no longer
	/// matches it.
	/// </summary>
	int preatt;
	
	/// <summary>
	/// Reads ca, sc, nav and cmo, which are cached in Start, so it depends on Start having run.
	/// </summary>
	void OnTriggerStay(Collider coll)
	{
		if(checkpara.nowparalysis == true) return;
			
		if(noticef == false)
		{
			chara actor = coll.gameObject.GetComponent<chara>();
			
			if(actor != null)
			{
				if(actor.attribute != ca.attribute && actor.CurrentHp > 0)
				{
					Vector3 raypos1;
					raypos1 = transform.position;
						
					int layerMask = ((1 << 10) | (1 << 11));
    				//カメラレイヤーとUIレイヤーは除外するようにビット反転
   					layerMask = ~layerMask;
						
					raypos1.y = raypos1.y + 0.5f;
						
					// Casts from half a unit up and one unit ahead toward the collider, for up to
					// 245 units. The first thing hit must be an opponent chara, so anything in
					// between blocks the notice.
					if(Physics.Raycast(raypos1 + this.transform.forward, coll.gameObject.transform.position - (raypos1 + this.transform.forward),out hitobj  , 245, layerMask))
					{
						chara actor2 = hitobj.transform.gameObject.GetComponent<chara>();
							
						if(actor2 != null)
						{
							if(actor2.attribute != ca.attribute)
							{
								target = hitobj.transform.gameObject;
								targ = target.GetComponent<chara>();
								noticef = true;
								ca.noticef = true;
								// The notice sphere stays off while chasing and StopChase turns it
								// back on.
								sc.enabled = false;
								nav.enabled = true;
								cmo.inputMoveDirection = Vector3.zero;
								
								NavMeshHit navMeshHit;
                    			// Puts the parent on the nearest NavMesh point within 500 units
                    			// (area mask 1) before the agent moves it.
                    			if (NavMesh.SamplePosition (transform.parent.position, out navMeshHit, 500f,  1)) 
								{
                        			transform.parent.position  = navMeshHit.position;
                    			}
							}
						}
					}
				}
			}
			
		}
	}
	
	/// <summary>
	/// MainAction uses 60 for fire and 30 for the close attack. A target 18 across and 24 ahead is
	/// 900 squared, not below 900, so it can be fired at but not struck.
	/// </summary>
	bool CheckDist(float dist)
	{
		//2点間の距離を算出し、引数の値内に収まっているか調べている。
		return (target.transform.position - transform.position).sqrMagnitude < (dist*dist);
	}
	
	bool KeepSight()
	{
		float targetyaw = Quaternion.LookRotation(target.transform.position - transform.position).eulerAngles.y;
		// Passes only when the wrapped yaw gap is strictly between -4 and 4 degrees.
		if((Mathf.DeltaAngle(transform.rotation.eulerAngles.y, targetyaw) < 4 && Mathf.DeltaAngle(transform.rotation.eulerAngles.y, targetyaw) > -4))
		{
			return true;
		}
		else return false;
	}
	
	
	void NoticeEnemy()
	{
		if(target == null)
		{
			if(ca.target_chara != null)
			{
				target = ca.target_chara;
				targ = target.GetComponent<chara>();
				noticef = true;
				ca.noticef = true;
				
				// A target taken from target_chara enables the agent but leaves the notice sphere
				// as it is.
				nav.enabled = true;
				
				NavMeshHit navMeshHit;
                if (NavMesh.SamplePosition (transform.parent.position, out navMeshHit, 500f,  1)) 
				{
                    transform.parent.position  = navMeshHit.position;
                }
			}
		}
		else if(ca.target_chara != null)
		{
			// While a target is held, each frame has a 30% chance to switch to target_chara.
			if(Random.Range(0.0f,1.0f) < 0.3f)
			{
				target = ca.target_chara;
				targ = target.GetComponent<chara>();
				noticef = true;
			}
		}
	}
		
	void StopChase()
	{
		// Resets when the target is gone or has no HP left, or when the attribute has changed
		// since preatt.
		if((noticef == true && (target == null || targ.CurrentHp == 0))|| preatt != ca.attribute)
		{
			target = null;
			targ = null;
			ca.target_chara = null;
			am.SetBool("attack", false);
			noticef = false;
			ca.noticef = false;
			preatt = ca.attribute;
			cmo.inputMoveDirection = Vector3.zero;
			// The notice trigger is switched back on, so the next opponent can be noticed.
			if(sc != null)
			{
				sc.enabled = true;
			}
		}
	}
	
	int Dead()
	{
		if(ca.CurrentHp <= 0)
		{
			am.SetBool("die",true);
			nav.Stop(true);
			cmo.inputMoveDirection = Vector3.zero;
			if(ca.disf == true)
			{
				// While disf is set, the scale shrinks by 1/1.05 per frame. From 1, it goes below
				// 0.1 after 48 frames, and then the parent is destroyed.
				transform.parent.localScale = new Vector3(transform.parent.localScale.x / 1.05f,transform.parent.localScale.y / 1.05f,transform.parent.localScale.z / 1.05f);
			}
			if(transform.parent.localScale.x < 0.1f)
			{
				Destroy(transform.parent.gameObject);
			}
			// 1 tells LateUpdate to skip MainAction.
			return 1;
		}
		return 0;
	}
		
	void MainAction()
	{
		if(noticef == true)
		{
			bool sight = KeepSight();
		
			bool dist = CheckDist(60);
			
			bool ac = CheckDist(30);
			if(!(am.GetCurrentAnimatorStateInfo(0).IsName("attack")) && am.GetBool("attack") == false)
			{
				// Integer Random.Range excludes its upper bound, so this is a 1-in-120 chance per
				// frame. Fire also needs facing and range under 60, with no attack flagged or
				// playing.
				if(Random.Range(0,120) == 0)
				{
					if(sight == true && dist == true)
					{
						am.SetBool("fire",true);
						StartCoroutine("SetFireFalse");
					}
				}
			}
			
			// The close attack needs no fire flagged or playing, facing within 4 degrees, and
			// range under 30.
			if(!(am.GetCurrentAnimatorStateInfo(0).IsName("fire")) && am.GetBool("fire") == false)
			{
				if(sight == true && ac == true)
				{
					am.SetBool("attack",true);
					StartCoroutine("SetAttackFalse");
				}
			}
			
			// While either attack is flagged or playing, the agent stops and motor input is
			// zeroed.
			if(am.GetCurrentAnimatorStateInfo(0).IsName("attack") || am.GetBool("attack") || am.GetCurrentAnimatorStateInfo(0).IsName("fire") || am.GetBool("fire"))
			{
				nav.Stop(true);
				cmo.inputMoveDirection = Vector3.zero;
			}
			else
			{
				cmo.inputMoveDirection = Vector3.zero;
			
				nav.Resume();
				nav.SetDestination(target.transform.position);
			
				if(sight == false)
				{	
					Vector3 levelpos = target.transform.position;
					levelpos.y = transform.position.y;
					
					// Turning happens only within 30 units and with neither attack active. Farther
					// away, the agent's path alone steers.
					if(ac == true )
					{	
						if(am.GetBool("attack") == false)
						{
							if(!(am.GetCurrentAnimatorStateInfo(0).IsName("attack")))
							{
								if(!(am.GetCurrentAnimatorStateInfo(0).IsName("fire")) && am.GetBool("fire") == false)
								{
									// Yaw-only turn of the parent, at most noticerotatespeed
									// degrees per frame.
									transform.parent.rotation = Quaternion.RotateTowards(transform.parent.rotation,Quaternion.LookRotation(levelpos - transform.parent.position),ca.noticerotatespeed);
								}
							}
						}
					}
				}
			}
		}
		if(ca.movef == true)
		{
			am.SetBool("move",true);
		}
		else
		{
			am.SetBool("move",false);
		}
	}
	
	IEnumerator SetAttackFalse()
	{
		yield return new WaitForSeconds(0.1f);
		
		am.SetBool("attack",false);
	} 
	
	IEnumerator SetFireFalse()
	{
		yield return new WaitForSeconds(0.1f);
		
		am.SetBool("fire",false);
	} 
	
	// Use this for initialization
	void Start () {
		cmo = transform.parent.GetComponent<CharacterMotorZ>();
		sc = transform.GetComponent<SphereCollider>();
		nav = transform.parent.GetComponent<NavMeshAgent>();
		am = transform.parent.GetComponent<Animator>();
		ca = transform.parent.GetComponent<chara>();
		imp = transform.parent.GetComponent<ImpactReceiver>();
		preatt = ca.attribute;
		// With firstnotice the target must already be assigned, and the chase starts at once.
		if(firstnotice == true)
		{
			targ = target.GetComponent<chara>();
			noticef = true;
			ca.noticef = true;
			
			if(sc != null)
			{
				sc.enabled = false;
			}
			
			nav.enabled = true;
			
			NavMeshHit navMeshHit;
            if (NavMesh.SamplePosition (transform.parent.position, out navMeshHit, 500f,  1)) 
			{
         		transform.parent.position  = navMeshHit.position;
            }
		}
	}
	
	// Update is called once per frame
	void LateUpdate () {
		if(checkpara.nowparalysis == true) return;
		// StopChase directly follows NoticeEnemy, and Dead returning 1 keeps MainAction from
		// driving a dying character.
		NoticeEnemy();
		StopChase();
		if(Dead() == 1) return;
		MainAction();
	}
}
