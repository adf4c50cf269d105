/*
 * Runs an enemy in attack cycles aimed at a snapshot of the target's position rather than the
 * moving target. Each cycle takes the snapshot and rolls whether it ends in the attack1 shot. It
 * then turns the parent until facing the snapshot. After that it either fires attack1, or walks
 * forward until it is close enough and facing for attack2 or attack0. Starting one of those close
 * attacks, or SetAttackFalseC finishing, clears the cycle, so a later frame takes a fresh
 * snapshot. LateUpdate skips everything while paralysed, and otherwise runs NoticeEnemy,
 * StopChase, Dead and MainAction in that order.
 */
using UnityEngine;
using System.Collections;

public class hollow : EnemyBase {
	
	ImpactReceiver imp;
	
	
	chara ca;
	Animator am;
	
	public GameObject target;
	
	bool noticef;
	
	RaycastHit hitobj;
	public bool firstnotice;
	
	chara targ;
	
	CharacterMotorZ cmo;
	
	/// <summary>
	/// Latched true once the enemy faces the snapshot. From then on sight counts as true until the
	/// cycle resets.
	/// </summary>
	bool directiondecided;
	
	/// <summary>
	/// Marks that pretarget holds this cycle's snapshot of the target position.
	/// </summary>
	bool targetposgetf;
	Vector3 pretarget;
	
	/// <summary>
	/// Rolled once per cycle. True means the cycle ends in attack1 rather than attack2 or attack0.
	/// </summary>
	bool nextshot;
	
	public bool searchf;
	public string search_targetname;
	
	
	/// <summary>
	/// Measures against the snapshot, so a target that has moved on is still judged by where it
	/// was.
	/// </summary>
	bool CheckDist(float dist)
	{
		//2点間の距離を算出し、引数の値内に収まっているか調べている。
		return (pretarget - transform.position).sqrMagnitude < (dist*dist);
	}
	
	bool KeepSight()
	{
		float targetyaw = Quaternion.LookRotation(pretarget - transform.position).eulerAngles.y;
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
			}
		}
		else if(ca.target_chara != null)
		{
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
		if(noticef == true)
		{
			// Unlike the chasing enemies, a change of attribute does not end the chase here.
			if(target == null || targ.CurrentHp == 0)
			{
				target = null;
				targ = null;
				ca.target_chara = null;
				am.SetBool("attack2", false);
				noticef = false;
				ca.noticef = false;
			}
		}
	}
	
	int Dead()
	{
		if(ca.CurrentHp <= 0)
		{
			am.SetBool("die",true);
			cmo.inputMoveDirection = Vector3.zero;
			
			if(ca.disf == true)
			{
				transform.parent.localScale = new Vector3(transform.parent.localScale.x / 1.05f,transform.parent.localScale.y / 1.05f,transform.parent.localScale.z / 1.05f);
			}
			if(transform.parent.localScale.x < 0.1f)
			{
				Destroy(transform.parent.gameObject);
			}
			return 1;
		}
		return 0;
	}
		
	void MainAction()
	{
		if(noticef == true)
		{
			if(targetposgetf == false)
			{
				targetposgetf = true;
				pretarget = target.transform.position;
				
				// About a 40% chance per cycle to go for the attack1 shot.
				if(Random.Range(0.0f,100.0f) <= 40.0f)
				{
					nextshot = true;
				}
				else 
				{
					nextshot = false;
				}
			}
			
			bool sight;
			
			if(directiondecided == true)
			{
				sight = true;
			}
			else
			{
				sight = KeepSight();
			}
			
			bool dist;
			
			
			// 13 units. A snapshot 5 across and 12 ahead is 169 squared, which is not below 169,
			// so it is out of range.
			dist = CheckDist(13);
			
			if(nextshot == false)
			{
				// The close attacks start only when none of attack0, attack1 or attack2 is flagged
				// or playing.
				if(!(am.GetCurrentAnimatorStateInfo(0).IsName("attack1")) && am.GetBool("attack1") == false)
				{
					if(!(am.GetCurrentAnimatorStateInfo(0).IsName("attack0")) && am.GetBool("attack0") == false)
					{
						if(!(am.GetCurrentAnimatorStateInfo(0).IsName("attack2")) && am.GetBool("attack2") == false)
						{
							if(sight == true && dist == true)
							{
								float rand = Random.Range(0.0f,100.0f);
								
								// Roughly 73% attack2, otherwise attack0.
								if(rand <= 73.0f)
								{
									am.SetBool("attack2",true);
									StartCoroutine("SetAttackFalse");
								}
								else
								{
									am.SetBool("attack0",true);
									StartCoroutine("SetAttackFalseB");
								}
							}
						}
					}
				}
			}
			// Starting a close attack ends the cycle at once and stops walking.
			if(am.GetCurrentAnimatorStateInfo(0).IsName("attack0") || am.GetBool("attack0") || am.GetCurrentAnimatorStateInfo(0).IsName("attack2") || am.GetBool("attack2"))
			{
				nextshot = false;
				targetposgetf = false;
				directiondecided = false;
				cmo.inputMoveDirection = Vector3.zero;
			}
			else
			{
				// Not yet facing, so turn toward the levelled snapshot. Once facing,
				// directiondecided latches.
				if(sight == false)
				{
					Vector3 levelpos = pretarget;
					levelpos.y = transform.position.y;
					transform.parent.rotation = Quaternion.RotateTowards(transform.parent.rotation,Quaternion.LookRotation(levelpos - transform.parent.position),ca.noticerotatespeed);
				}
				else
				{	
					directiondecided = true;
				}
				
				if(directiondecided == true)
				{
					Vector3 levelpos = pretarget;
					levelpos.y = transform.position.y;
					transform.parent.rotation = Quaternion.RotateTowards(transform.parent.rotation,Quaternion.LookRotation(levelpos - transform.parent.position),ca.noticerotatespeed);
					// attack1 fires once per cycle. Its flag stays up for 0.85 s, which blocks a
					// second trigger.
					if(!(am.GetCurrentAnimatorStateInfo(0).IsName("attack1")) && am.GetBool("attack1") == false && nextshot == true)
					{
						am.SetBool("attack1",true);
						StartCoroutine("SetAttackFalseC");
					}
					
					if(nextshot == false)
					{
						// Walks along this object's forward axis until an attack resets the cycle.
						cmo.inputMoveDirection = transform.rotation * Vector3.forward;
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
		
		am.SetBool("attack2",false);
	} 
	
	IEnumerator SetAttackFalseB()
	{
		yield return new WaitForSeconds(0.1f);
		
		am.SetBool("attack0",false);
	} 
	
	
	IEnumerator SetAttackFalseC()
	{
		// After 0.85 s the shot is over. This clears attack1 and the whole cycle, so the next
		// MainAction takes a new snapshot.
		yield return new WaitForSeconds(0.85f);
		
		am.SetBool("attack1",false);
		nextshot = false;
		targetposgetf = false;
		directiondecided = false;
		cmo.inputMoveDirection = Vector3.zero;
	}
	// Use this for initialization
	void Start () {
		cmo = transform.parent.GetComponent<CharacterMotorZ>();
		am = transform.parent.GetComponent<Animator>();
		ca = transform.parent.GetComponent<chara>();
		imp = transform.parent.GetComponent<ImpactReceiver>();
		if(firstnotice == true)
		{
			// With searchf set, the target is looked up by name instead of being assigned.
			if(!searchf)
			{
				targ = target.GetComponent<chara>();
			}
			else
			{
				target = GameObject.Find(search_targetname);
				targ = target.GetComponent<chara>();
			}
			noticef = true;
			ca.noticef = true;
			
			// No agent is enabled here, but the parent is still snapped onto the NavMesh within
			// 500 units.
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
		NoticeEnemy();
		StopChase();
		if(Dead() == 1) return;
		MainAction();
	}
}
