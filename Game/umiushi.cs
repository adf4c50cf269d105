/*
 * Controls an enemy that, once it has a target from the parent's chara.target_chara, turns toward
 * it and sets the animator's obie flag; MainAction issues no navmesh or motor movement. LateUpdate
 * does nothing under checkpara.nowparalysis. Otherwise it acquires or swaps the target, drops it
 * when the target is gone or at 0 HP, and runs the death shrink before MainAction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class umiushi : EnemyBase
{
    private ImpactReceiver imp;

    private NavMeshAgent nav;

    private chara ca;

    private Animator am;

    public GameObject target;

    private bool noticef;

    private RaycastHit hitobj;

    public bool firstnotice;

    private chara targ;

    private CharacterMotorZ cmo;

    private bool CheckDist(float dist)
    {
        // Squared comparison avoids a square root; a limit of 10 is tested against 100.
        return (this.target.transform.position - base.transform.position).sqrMagnitude < dist * dist;
    }

    private bool KeepSight()
    {
        float targetyaw = Quaternion.LookRotation(this.target.transform.position - base.transform.position).eulerAngles.y;
        // True within 4 degrees either side of the target's yaw, with wraparound handled by
        // DeltaAngle.
        return Mathf.DeltaAngle(base.transform.rotation.eulerAngles.y, targetyaw) < 4f && Mathf.DeltaAngle(base.transform.rotation.eulerAngles.y, targetyaw) > -4f;
    }

    private void NoticeEnemy()
    {
        if (this.target == null)
        {
            if (this.ca.target_chara != null)
            {
                this.target = this.ca.target_chara;
                this.targ = this.target.GetComponent<chara>();
                this.noticef = true;
                this.ca.noticef = true;
                // First pickup enables the agent and moves the parent to the nearest navmesh point
                // within 500 units on area mask 1.
                this.nav.enabled = true;
                NavMeshHit navMeshHit;
                if (NavMesh.SamplePosition(base.transform.parent.position, out navMeshHit, 500f, 1))
                {
                    base.transform.parent.position = navMeshHit.position;
                }
            }
        }
        else if (this.ca.target_chara != null && UnityEngine.Random.Range(0f, 1f) < 0.3f)
        {
            // A 30% chance per frame to take whichever target ca.target_chara holds now.
            this.target = this.ca.target_chara;
            this.targ = this.target.GetComponent<chara>();
            this.noticef = true;
        }
    }

    private void StopChase()
    {
        // Only a missing target or one at exactly 0 HP ends the chase here; the motor input is not
        // touched.
        if (this.noticef && (this.target == null || this.targ.CurrentHp == 0))
        {
            this.target = null;
            this.targ = null;
            this.ca.target_chara = null;
            this.am.SetBool("attack", false);
            this.noticef = false;
            this.ca.noticef = false;
        }
    }

    private int Dead()
    {
        if (this.ca.CurrentHp <= 0)
        {
            this.am.SetBool("die", true);
            this.nav.Stop(true);
            this.cmo.inputMoveDirection = Vector3.zero;
            if (this.ca.disf)
            {
                // Shrinks by 1.05 per frame while ca.disf is set; from 1 it takes 48 frames to
                // fall below 0.1, when the root object is destroyed.
                base.transform.parent.localScale = new Vector3(base.transform.parent.localScale.x / 1.05f, base.transform.parent.localScale.y / 1.05f, base.transform.parent.localScale.z / 1.05f);
            }
            if (base.transform.parent.localScale.x < 0.1f)
            {
                UnityEngine.Object.Destroy(base.transform.parent.gameObject);
            }
            // Returning 1 makes LateUpdate skip MainAction.
            return 1;
        }
        return 0;
    }

    private void MainAction()
    {
        if (this.noticef)
        {
            // obie is set on every noticed frame, and this class never clears it.
            this.am.SetBool("obie", true);
            Vector3 levelpos = this.target.transform.position;
            levelpos.y = base.transform.position.y;
            // Turns the parent at most noticerotatespeed degrees per frame toward the target,
            // using this object's height in place of the target's.
            base.transform.parent.rotation = Quaternion.RotateTowards(base.transform.parent.rotation, Quaternion.LookRotation(levelpos - base.transform.parent.position), this.ca.noticerotatespeed);
        }
    }

    private IEnumerator SetAttackFalse()
    {
        yield return new WaitForSeconds(0.1f);
        this.am.SetBool("attack", false);
    }

    private void Start()
    {
        this.cmo = base.transform.parent.GetComponent<CharacterMotorZ>();
        this.nav = base.transform.parent.GetComponent<NavMeshAgent>();
        this.am = base.transform.parent.GetComponent<Animator>();
        this.ca = base.transform.parent.GetComponent<chara>();
        this.imp = base.transform.parent.GetComponent<ImpactReceiver>();
        // firstnotice begins noticing at Start using the target field already set.
        if (this.firstnotice)
        {
            this.targ = this.target.GetComponent<chara>();
            this.noticef = true;
            this.ca.noticef = true;
            this.nav.enabled = true;
            NavMeshHit navMeshHit;
            if (NavMesh.SamplePosition(base.transform.parent.position, out navMeshHit, 500f, 1))
            {
                base.transform.parent.position = navMeshHit.position;
            }
        }
    }

    private void LateUpdate()
    {
        if (checkpara.nowparalysis)
        {
            return;
        }
        this.NoticeEnemy();
        this.StopChase();
        if (this.Dead() == 1)
        {
            return;
        }
        this.MainAction();
    }
}
