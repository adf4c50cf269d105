/*
 * Runs a melee enemy from a child object of the character. A trigger sphere notices an opponent by
 * line of sight, a NavMeshAgent on the parent chases it, and the parent's Animator plays the
 * attack. Each LateUpdate calls NoticeEnemy, StopChase, Dead and MainAction in that order. The
 * local target and noticef are mirrored into target_chara and noticef on the parent chara.
 */
using UnityEngine;
using System.Collections;

public class MeleeEnemy : EnemyBase {
	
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
	/// Attribute recorded at the last reset. StopChase compares it with ca.attribute, so a change
	/// of attribute drops the current chase.
	/// </summary>
	int preatt;
	
	/// <summary>
	/// Set only at the end of Start, so OnTriggerStay does nothing until ca, sc, nav and cmo have
	/// been cached.
	/// </summary>
	bool charaready;
	void OnTriggerStay(Collider coll)
	{
		if(charaready)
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
						
						// Casts from half a unit up and one unit ahead toward the collider, for up
						// to 245 units. The first thing hit must itself be an opponent chara, so a
						// wall in between stops the notice.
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
									// The notice sphere stays off while chasing.
									sc.enabled = false;
									nav.enabled = true;
									cmo.inputMoveDirection = Vector3.zero;
									
									NavMeshHit navMeshHit;
                    				// Snaps the parent onto the nearest NavMesh point within 500
                    				// units (area mask 1), so the agent that was just enabled
                    				// starts on the mesh.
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
	}
	
	/// <summary>
	/// Compares squared lengths, which avoids a square root. For dist 10 the limit is 100, so a
	/// target 6 across and 8 ahead (squared 100) is not in range.
	/// </summary>
	bool CheckDist(float dist)
	{
		//2点間の距離を算出し、引数の値内に収まっているか調べている。
		return (target.transform.position - transform.position).sqrMagnitude < (dist*dist);
	}
	
	
	
	bool KeepSight()
	{
		float targetyaw = Quaternion.LookRotation(target.transform.position - transform.position).eulerAngles.y;
		// True only when the yaw gap is strictly inside ±4 degrees. DeltaAngle wraps, so a facing
		// of 358 and a target yaw of 1 differ by 3 and pass.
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
				sc.enabled = false;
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
			// While a target is held, each frame has a 30% chance to switch to the chara's current
			// target_chara.
			if(Random.Range(0.0f,1.0f) < 0.3f)
			{
				targ = ca.target_chara.GetComponent<chara>();
				target = ca.target_chara;
				noticef = true;
			}
		}
	}
		
	void StopChase()
	{
		// Resets when the held target is gone or has no HP left, or when the attribute no longer
		// matches preatt.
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
				// While disf is set, each frame divides the scale by 1.05. From a scale of 1 it
				// falls below 0.1 after 48 frames, and then the parent is destroyed.
				transform.parent.localScale = new Vector3(transform.parent.localScale.x / 1.05f,transform.parent.localScale.y / 1.05f,transform.parent.localScale.z / 1.05f);
			}
			if(transform.parent.localScale.x < 0.1f)
			{
				Destroy(transform.parent.gameObject);
			}
			// Returning 1 makes LateUpdate skip MainAction for a dead character.
			return 1;
		}
		return 0;
	}
		
	void MainAction()
	{
		if(noticef == true)
		{
			bool sight;
		
			sight = KeepSight();
			bool dist;
		
			dist = CheckDist(10);
			
			// Attacks only when facing within 4 degrees and closer than 10 units. The bool is a
			// 0.1 s pulse that SetAttackFalse clears.
			if(sight == true && dist == true)
			{
				am.SetBool("attack",true);
				StartCoroutine("SetAttackFalse");
			}
			// The agent is held still both while the attack flag is up and while the attack state
			// plays.
			if(am.GetCurrentAnimatorStateInfo(0).IsName("attack") || am.GetBool("attack") == true)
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
					// Levelling the target to this height keeps the turn to yaw only.
					Vector3 levelpos = target.transform.position;
					levelpos.y = transform.position.y;
					
					if(dist == true )
					{	
						if(am.GetBool("attack") == false)
						{
							if(!(am.GetCurrentAnimatorStateInfo(0).IsName("attack")))
							{
								// Turns the parent by at most noticerotatespeed degrees per frame,
								// and only when in range with no attack flagged or playing.
								transform.parent.rotation = Quaternion.RotateTowards(transform.parent.rotation,Quaternion.LookRotation(levelpos - transform.parent.position),ca.noticerotatespeed);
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
	
	// Use this for initialization
	void Start () {
		cmo = transform.parent.GetComponent<CharacterMotorZ>();
		sc = transform.GetComponent<SphereCollider>();
		nav = transform.parent.GetComponent<NavMeshAgent>();
		am = transform.parent.GetComponent<Animator>();
		ca = transform.parent.GetComponent<chara>();
		imp = transform.parent.GetComponent<ImpactReceiver>();
		
		preatt = ca.attribute;
		
		// With firstnotice the target must already be assigned, and the enemy starts out chasing
		// it.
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
		charaready = true;
	}
	
	// Update is called once per frame
	void LateUpdate () {
		
		if(checkpara.nowparalysis == true) return;
		
		// StopChase runs right after NoticeEnemy. MainAction reads target only while noticef is
		// set, and StopChase has just cleared noticef if target is null.
		NoticeEnemy();
		StopChase();
		if(Dead() == 1) return;
		MainAction();
	}
}
