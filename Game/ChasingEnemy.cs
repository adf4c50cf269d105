/*
 * Runs a chasing enemy from a child object by steering the parent's NavMeshAgent, Animator,
 * CharacterMotorZ and chara components. Each LateUpdate, unless checkpara.nowparalysis is set, it
 * takes a target from the parent chara's target_chara, drops the target when it is gone, dead or
 * the attribute changes, and plays the death shrink when HP runs out. Otherwise it chases the
 * target and fires a short attack flag when close and facing it. Start must run first, because it
 * caches the parent components and the starting attribute.
 */
using UnityEngine;
using System.Collections;

//くもの行動に関するスクリプト。

public class ChasingEnemy : EnemyBase {
    //移動アニメーションとかをプレイヤーとかモンスターで共通化したい時
    ImpactReceiver imp;

    /// <summary>
    /// Enabled here once a target is first noticed, after the parent has been moved onto the
    /// NavMesh.
    /// </summary>
    UnityEngine.NavMeshAgent nav;

    chara ca;
    Animator am;
    //ターゲットと判定されるオブジェクト
    public GameObject target;

    /// <summary>
    /// Local chase flag, copied into ca.noticef when a target is first taken or dropped.
    /// </summary>
    bool noticef;

    //疑ってる人を通してるかどうか
    RaycastHit hitobj;

    /// <summary>
    /// When set, Start treats target as already noticed, so target has to be assigned beforehand.
    /// </summary>
    public bool firstnotice;

    /// <summary>
    /// chara of the current target; StopChase reads its CurrentHp.
    /// </summary>
    chara targ;

    CharacterMotorZ cmo;


    //前回のattribute
    int preatt;

    /// <summary>
    /// Compares squared lengths to avoid a square root: CheckDist(5) is true when the squared
    /// distance is below 25.
    /// </summary>
    bool CheckDist(float dist) {
        return (target.transform.position - transform.position).sqrMagnitude < dist * dist;
    }

    /// <summary>
    /// In sight when the yaw toward the target is within 4 degrees of the current yaw, either way round.
    /// </summary>
    bool KeepSight() {
        Quaternion quat = Quaternion.LookRotation(target.transform.position - transform.position);
        // DeltaAngle wraps to -180..180, so a yaw of 359 against a target yaw of 2 gives 3 and
        // counts as in sight, while 358 against 2 gives 4 and does not.
        return (Mathf.DeltaAngle(transform.rotation.eulerAngles.y, quat.eulerAngles.y) < 4 && Mathf.DeltaAngle(transform.rotation.eulerAngles.y, quat.eulerAngles.y) > -4);
    }

    /// <summary>
    /// With no target, adopts ca.target_chara and starts the chase; with a target, each call has a
    /// 30% chance to switch to ca.target_chara, which may be the same object.
    /// </summary>
    void NoticeEnemy() {
        //ターゲット設定
        if (target == null) {
            if (ca.target_chara != null) {
                target = ca.target_chara;
                targ = target.GetComponent<chara>();
                noticef = true;
                ca.noticef = true;

                nav.enabled = true;

                //移動先を決めてないと不安定になる。fix	コインフリップみたいなのやめて
                UnityEngine.NavMeshHit navhit;
                // Moves the parent to the nearest NavMesh point within 500 units on area mask 1
                // before the agent is used.
                if (UnityEngine.NavMesh.SamplePosition(transform.parent.position, out navhit, 500, 1)) {
                    transform.parent.position = navhit.position;
                }
            }
        } else {
            //ターゲット交代
            if (ca.target_chara != null) {
                if (Random.Range(0f, 1f) < 0.3f) {
                    target = ca.target_chara;
                    targ = target.GetComponent<chara>();
                    noticef = true;
                }
            }

        }
    }

    void StopChase() {
        //死ぬとか、敵が消滅するとか、ノットプレイヤー使用してる時ターゲット切る
        if (noticef) {
            // Unity's null check also catches a destroyed target; chara.damaged clamps HP to
            // exactly 0 on death, so the equality test matches dead targets.
            if (target == null || targ.CurrentHp == 0) {
                target = null;
                targ = null;

                ca.target_chara = null;

                am.SetBool("attack", false);
                noticef = false;
                ca.noticef = false;

                // Records the attribute so the second check below does not fire again on the same
                // value.
                preatt = ca.attribute;

                cmo.inputMoveDirection = Vector3.zero;

            }
        }

        //属性が変わったらターゲット切る
        if (preatt != ca.attribute) {
            // Runs when chara.attribute was changed elsewhere; both the local and chara-side
            // targets are cleared so NoticeEnemy cannot adopt the old one next frame.
            target = null;
            targ = null;

            ca.target_chara = null;

            am.SetBool("attack", false);
            noticef = false;
            ca.noticef = false;

            preatt = ca.attribute;

            cmo.inputMoveDirection = Vector3.zero;
        }


    }

    //死亡時に。
    int Dead() {
        // Returns 1 while dead so LateUpdate skips MainAction; once ca.disf is set, the parent
        // shrinks by 1.05 each frame, and from scale 1 it drops below 0.1 after about 48 frames.
        if (ca.CurrentHp <= 0) {
            am.SetBool("die", true);
            nav.Stop(true);
            cmo.inputMoveDirection = Vector3.zero;

            if (ca.disf) {
                transform.parent.localScale = new Vector3(transform.parent.localScale.x / 1.05f, transform.parent.localScale.y / 1.05f, transform.parent.localScale.z / 1.05f);
            }

            if (transform.parent.localScale.x < 0.1f) Destroy(transform.parent.gameObject);

            return 1;
        }

        return 0;
    }

    void MainAction() {
        if (noticef) {
            //目線が合ってるかどうか

            bool keepsi = KeepSight();
            bool dist = CheckDist(5);


            // SetAttackFalse clears the flag 0.1 s later, so the bool works as a short pulse;
            // while it is set or the attack state plays, the agent is held still.
            if (keepsi && dist) {
                am.SetBool("attack", true);
                StartCoroutine("SetAttackFalse");
            }

            if (am.GetCurrentAnimatorStateInfo(0).IsName("attack") || am.GetBool("attack")) {
                nav.Stop(true);
                cmo.inputMoveDirection = Vector3.zero;

            } else {
                //ターゲットの方向へ進む。
                cmo.inputMoveDirection = Vector3.zero;

                // Resume undoes Stop(true) from the attack branch; the destination is reset every
                // frame so a moving target is followed.
                nav.Resume();
                nav.SetDestination(target.transform.position);

                //視線の移動
                if (!keepsi) {
                    Vector3 targetv = target.transform.position;
                    targetv.y = transform.position.y;

                    // Hand turning happens only within 5 units and outside an attack, at most
                    // ca.noticerotatespeed degrees per frame on a level plane, because targetv
                    // shares this object's height.
                    if (dist && !am.GetBool("attack")) {
                        if (!am.GetCurrentAnimatorStateInfo(0).IsName("attack")) {
                            transform.parent.rotation = Quaternion.RotateTowards(transform.parent.rotation, Quaternion.LookRotation(targetv - transform.parent.position), ca.noticerotatespeed);
                        }
                    }
                }
            }
        }

        // movef comes from chara's two-step movement check and feeds the move animation.
        if (ca.movef) {
            am.SetBool("move", true);
        } else {
            am.SetBool("move", false);
        }
    }

    IEnumerator SetAttackFalse() {
        yield return new WaitForSeconds(0.1f);
        am.SetBool("attack", false);
    }

    void Start() {

        cmo = transform.parent.GetComponent<CharacterMotorZ>();

        nav = transform.parent.GetComponent<UnityEngine.NavMeshAgent>();

        am = transform.parent.GetComponent<Animator>();
        ca = transform.parent.GetComponent<chara>();

        imp = transform.parent.GetComponent<ImpactReceiver>();

        preatt = ca.attribute;

        if (firstnotice) {
            targ = target.GetComponent<chara>();
            noticef = true;
            ca.noticef = true;

            nav.enabled = true;

            //移動先を決めてないと不安定になる。fix	コインフリップみたいなのやめて
            UnityEngine.NavMeshHit navhit;
            if (UnityEngine.NavMesh.SamplePosition(transform.parent.position, out navhit, 500, 1)) {
                transform.parent.position = navhit.position;
            }
        }



    }

    /// <summary>
    /// NoticeEnemy runs before StopChase, so a dead target picked up this frame is dropped in the
    /// same frame; Dead runs before MainAction so a dead enemy neither chases nor attacks.
    /// </summary>
    void LateUpdate() {
        if (checkpara.nowparalysis) {
            return;
        } else {
            NoticeEnemy();
            StopChase();
            if (Dead() == 1) {
                return;
            } else {
                MainAction();
            }


        }

    }
}
