/*
 * Chase and attack logic for an enemy whose Animator, NavMeshAgent, motor and chara state live on
 * the parent object. It runs in LateUpdate unless checkpara.nowparalysis is set. Each frame,
 * NoticeEnemy takes a target from the parent's chara.target_chara, and StopChase drops it when it
 * is gone, at zero HP, or when the chara attribute has changed. Dead takes over once HP is gone.
 * Otherwise MainAction attacks when the target is near and straight ahead, follows a navmesh path
 * when the view is blocked, and steers the motor directly when the ray meets a chara.
 */
using System;
using System.Collections;
using UnityEngine;

public class leviathan : EnemyBase
{
    private SphereCollider sc;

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

    /// <summary>
    /// Attribute recorded at the last StopChase reset; any change in ca.attribute ends the chase.
    /// </summary>
    private int preatt;

    private bool CheckDist(float dist)
    {
        // Compares squared lengths to avoid a square root; CheckDist(10) tests against 100.
        return (this.target.transform.position - base.transform.position).sqrMagnitude < dist * dist;
    }

    private bool KeepSight()
    {
        float targetyaw = Quaternion.LookRotation(this.target.transform.position - base.transform.position).eulerAngles.y;
        // DeltaAngle wraps around 360, so a facing of 358 and a target yaw of 1 give 3 and count
        // as in sight; the window is under 4 degrees either side.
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
                // On first pickup the sphere collider goes off, the agent is enabled, and the
                // parent snaps to the nearest navmesh point within 500 units on area mask 1.
                this.sc.enabled = false;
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
            // With a target already held, each frame has a 30% chance to adopt whatever
            // ca.target_chara holds now.
            this.targ = this.ca.target_chara.GetComponent<chara>();
            this.target = this.ca.target_chara;
            this.noticef = true;
        }
    }

    private void StopChase()
    {
        // Also fires when ca.attribute differs from preatt, even with no target; preatt is updated
        // here, so this fires once per change.
        if ((this.noticef && (this.target == null || this.targ.CurrentHp == 0)) || this.preatt != this.ca.attribute)
        {
            this.target = null;
            this.targ = null;
            this.ca.target_chara = null;
            this.am.SetBool("attack", false);
            this.noticef = false;
            this.ca.noticef = false;
            this.preatt = this.ca.attribute;
            this.cmo.inputMoveDirection = Vector3.zero;
        }
    }

    /// <summary>
    /// Returns 1 while HP is at or below 0 so LateUpdate skips MainAction.
    /// </summary>
    private int Dead()
    {
        if (this.ca.CurrentHp <= 0)
        {
            this.am.SetBool("die", true);
            this.nav.Stop(true);
            this.cmo.inputMoveDirection = Vector3.zero;
            if (this.ca.disf)
            {
                // Divides the parent's scale by 1.05 each frame while ca.disf is set; from scale 1
                // it falls below 0.1 after 48 frames (1.05^48 ≈ 10.4), and the root is destroyed.
                base.transform.parent.localScale = new Vector3(base.transform.parent.localScale.x / 1.05f, base.transform.parent.localScale.y / 1.05f, base.transform.parent.localScale.z / 1.05f);
            }
            if (base.transform.parent.localScale.x < 0.1f)
            {
                UnityEngine.Object.Destroy(base.transform.parent.gameObject);
            }
            return 1;
        }
        return 0;
    }

    private void MainAction()
    {
        if (this.noticef)
        {
            bool sight = this.KeepSight();
            bool dist = this.CheckDist(10f);
            if (sight && dist)
            {
                this.am.SetBool("attack", true);
                // The attack flag stays up for only 0.1 seconds; the check below also reads the
                // animator state, so movement stays stopped while the attack clip plays.
                base.StartCoroutine("SetAttackFalse");
            }
            if (this.am.GetCurrentAnimatorStateInfo(0).IsName("attack") || this.am.GetBool("attack"))
            {
                this.nav.Stop(true);
                this.cmo.inputMoveDirection = Vector3.zero;
            }
            else
            {
                Vector3 raypos = base.transform.position;
                // ~2560 clears bits 9 and 11 (512 + 2048), so the 50-unit ray, cast from 0.8 up
                // and one unit ahead, ignores those two layers.
                int layerMask = ~2560;
                raypos.y += 0.8f;
                if (Physics.Raycast(raypos + base.transform.forward, this.target.transform.position - (raypos + base.transform.forward), out this.hitobj, 50f, layerMask))
                {
                    // Hitting anything without a chara component sends the agent along a navmesh
                    // path; hitting any chara, not only the target, switches to turning and
                    // driving forward with the motor.
                    if (this.hitobj.transform.gameObject.GetComponent<chara>() == null)
                    {
                        this.cmo.inputMoveDirection = Vector3.zero;
                        this.nav.Resume();
                        this.nav.SetDestination(this.target.transform.position);
                    }
                    else
                    {
                        this.nav.Stop(true);
                        Vector3 levelpos = this.target.transform.position;
                        levelpos.y = base.transform.position.y;
                        base.transform.parent.rotation = Quaternion.RotateTowards(base.transform.parent.rotation, Quaternion.LookRotation(levelpos - base.transform.parent.position), this.ca.noticerotatespeed);
                        this.cmo.inputMoveDirection = base.transform.rotation * Vector3.forward;
                    }
                }
                else
                {
                    this.cmo.inputMoveDirection = Vector3.zero;
                    this.nav.Resume();
                    this.nav.SetDestination(this.target.transform.position);
                }
                if (!sight)
                {
                    // Outside the 4 degree window but within 10 units and not attacking, the body
                    // gets an extra turn toward the target, letting a later frame pass the attack
                    // test.
                    Vector3 levelpos = this.target.transform.position;
                    levelpos.y = base.transform.position.y;
                    if (dist && !this.am.GetBool("attack"))
                    {
                        if (!this.am.GetCurrentAnimatorStateInfo(0).IsName("attack"))
                        {
                            base.transform.parent.rotation = Quaternion.RotateTowards(base.transform.parent.rotation, Quaternion.LookRotation(levelpos - base.transform.parent.position), this.ca.noticerotatespeed);
                        }
                    }
                }
            }
        }
        // The move animation follows ca.movef every frame, with or without a target.
        if (this.ca.movef)
        {
            this.am.SetBool("move", true);
            return;
        }
        this.am.SetBool("move", false);
    }

    private IEnumerator SetAttackFalse()
    {
        yield return new WaitForSeconds(0.1f);
        this.am.SetBool("attack", false);
    }

    private void Start()
    {
        this.cmo = base.transform.parent.GetComponent<CharacterMotorZ>();
        this.sc = base.transform.GetComponent<SphereCollider>();
        this.nav = base.transform.parent.GetComponent<NavMeshAgent>();
        this.am = base.transform.parent.GetComponent<Animator>();
        this.ca = base.transform.parent.GetComponent<chara>();
        this.imp = base.transform.parent.GetComponent<ImpactReceiver>();
        this.preatt = this.ca.attribute;
        // firstnotice starts the chase at Start using the target field already set.
        if (this.firstnotice)
        {
            this.targ = this.target.GetComponent<chara>();
            this.noticef = true;
            this.ca.noticef = true;
            if (this.sc != null)
            {
                this.sc.enabled = false;
            }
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
