/*
 * Holds stats and per-frame state for both the player and monsters. damaged() applies hits by
 * subtracting defense, recording the attacker in target_chara, alerting linked charas and starting
 * knockback; on death it updates the quest count, log, drops and exp. FixedUpdate drives voice
 * cues, auto-heal, footsteps, random wandering, a movement check on every second physics step,
 * doubt turning and knockback; for objects (buttai) it instead fades the material after death.
 * Other scripts read and write public fields such as target_chara, noticef, nowparalysis, movef
 * and attribute. Start must run first, since it caches components, applies initial level-ups and
 * resets CurrentHp to MaxHp.
 */
using UnityEngine;

// キャラクターのスクリプト　プレーヤーとモンスターの双方

public class chara : MonoBehaviour {

    //キャラのボイス。
    public GameObject voiceplayer;

    /// <summary>
    /// Played through the vp child created in Start; a null clip skips that cue.
    /// </summary>
    public AudioClip v_damaged;
    public AudioClip v_notice;
    public AudioClip DeathSound;

    //プレイヤーのあしおとの発生源
    public GameObject PlayerAshioto;

    /// <summary>
    /// Seconds between player footsteps while walking; dashing uses this divided by 1.5.
    /// </summary>
    public float player_walkstepgap;

    //キャラの名前
    public string name;

    /// <summary>
    /// When set, no footsteps spawn and dashcamera is not looked up, so each use of dac is guarded
    /// by !forcity.
    /// </summary>
    public bool forcity = false;

    public bool melee_ready = false;
    /// <summary>
    /// damaged only retargets on an attacker of a different attribute, and damageball skips targets
    /// sharing its owner's attribute.
    /// </summary>
    public int attribute;               //0はプレーヤー側、1は敵です。

    public int initlv;                  //初期レベル
    /// <summary>
    /// Paired by index with dropitemrate; each rate in 0..1 is the chance for the item at the same
    /// index.
    /// </summary>
    public int[] dropitemindex;         //落とすアイテム
    public float[] dropitemrate;        //ドロップ率


    //ときおり吹き飛ばされるパラライズを防ぐ
    public bool anti_para = false;


    /// <summary>
    /// Set in Start when a player component is present.
    /// </summary>
    bool playerf;

    public void Footstep() {
        if (!forcity)
            Instantiate(PlayerAshioto, transform.position, Quaternion.identity);
    }

    public int Level = 1;
    public int Power = 10;     //攻撃力
    public int Defense = 10;     //防御力
    public int MaxHp = 100;
    public int CurrentHp = 100;

    /// <summary>
    /// Horizontal position at the last movement check.
    /// </summary>
    Vector3 prepos;

    public float noticerotatespeed = 10;

    /// <summary>
    /// Exp on death is dropexp + dropexp / 5 * Level in integer math: 25 at level 3 gives 25 + 5 *
    /// 3 = 40.
    /// </summary>
    public int dropexp = 25;

    //ランダムに動くchradla
    public bool enablerandommovement = false;

    //ランダムに動く時間の頻度
    public float movefrequency = 0.01f;

    //１回のランダムモーションの時間
    public float movetimebyonemove;
    bool ranmovef = false;

    float rancount = 0;


    /// <summary>
    /// Physics-step counter; the movement check runs on even values only.
    /// </summary>
    int twice = 0;

    //レベルの上がる速さをだいたい調節
    public int HpPerLevel = 13;
    public int PowerPerLevel = 2;
    public int DefensePerLevel = 1;

    //自動で回復
    public bool autoheal = false;
    /// <summary>
    /// Seconds without damage before healing starts; damaged resets lastdamagetime to 0.
    /// </summary>
    public float autohealbegintime = 25f;
    /// <summary>
    /// Starts at 1 so the first heal lands on the first step after the delay.
    /// </summary>
    float healperiod = 1;

    public Shader buttai_death_shader;
    /// <summary>
    /// Object mode: FixedUpdate skips all character logic and only tracks movement and fades out
    /// after death.
    /// </summary>
    public bool buttai;
    public bool buttai_complexmaterial;
    public GameObject[] buttaicomp;

    /// <summary>
    /// When this chara is hit, each linked chara gets the same attacker as its target_chara;
    /// components are resolved in Start for non-players only.
    /// </summary>
    public GameObject[] link;

    float lastdamagetime;

    /// <summary>
    /// damaged clamps HP to 1 instead of letting it reach 0.
    /// </summary>
    public bool neverdead;


    CapsuleCollider ccr;

    //動いているかどうか
    public bool movef;

    /// <summary>
    /// Set by Disappear; ChasingEnemy reads it to start shrinking the body.
    /// </summary>
    public bool disf;

    void Disappear() {
        disf = true;
    }

    public float attackdist = 5;
    public GameObject attackball;
    public AudioClip swingsound;

    void ResetMelee() {
        melee_ready = false;
    }

    /// <summary>
    /// Spawns attackball attackdist units ahead and sets its Owner, so the hit uses this chara's
    /// Power and attribute.
    /// </summary>
    void AttackKai() {
        GameObject ango = Instantiate(attackball, transform.position + transform.forward * attackdist, Quaternion.identity) as GameObject;

        damageball dbll = ango.GetComponent<damageball>();

        dbll.Owner = this;

    }

    void AttackSwingSound() {
        GetComponent<AudioSource>().clip = swingsound;
        GetComponent<AudioSource>().Play();
    }


    //疑う位置
    Vector3 doubtpos;
    bool doubtf;
    /// <summary>
    /// Last step's noticef, used to play the notice voice only on the step noticef turns on.
    /// </summary>
    bool prenotice;

    public bool noticef = false;

    /// <summary>
    /// Copied from nowparalysis in LateUpdate, so it holds the previous frame's value.
    /// </summary>
    public bool preparalysis;
    public bool nowparalysis;

    Quaternion targetrota;

    dashcamera dac;

    public bool cansennou = true;

    CharacterMotorZ cmo;

    //バックが戻る確認。止まったら跳ね返る。
    float backcount = 100;
    /// <summary>
    /// backcount starts at 100 so KnockBack stays idle until damaged resets it to 0; backvec is the
    /// push direction.
    /// </summary>
    Vector3 backvec;

    public bool canthear = false;

    /// <summary>
    /// Only charas with attribute other than 0 that are not already noticing start turning toward
    /// the position; canthear blocks this entirely.
    /// </summary>
    public void BeginDoubt(Vector3 ddoubtpos) {
        if (!canthear)
            if (!noticef && attribute != 0) {
                doubtf = true;
                doubtpos = ddoubtpos;
            }
    }

    /// <summary>
    /// Turns at most noticerotatespeed degrees per call and stops doubting once within 1 degree
    /// either way.
    /// </summary>
    void DoubtRotate() {
        doubtpos.y = transform.position.y;
        targetrota = Quaternion.LookRotation(doubtpos - transform.position);

        transform.rotation = Quaternion.RotateTowards(transform.rotation, targetrota, noticerotatespeed);


        if (Mathf.DeltaAngle(transform.rotation.eulerAngles.y, targetrota.eulerAngles.y) < 1) {
            if (Mathf.DeltaAngle(transform.rotation.eulerAngles.y, targetrota.eulerAngles.y) > -1) {
                doubtf = false;
            }
        }

    }

    public player PlayerData;

    /// <summary>
    /// Adds the per-level gains to current HP as well, so damage taken is kept: 100/100 becomes
    /// 113/113.
    /// </summary>
    public void LevelUp() {
        if (PlayerData != null) {
            PlayerData.maxexp += 100;
        }

        MaxHp += HpPerLevel;
        CurrentHp += HpPerLevel;
        Power += PowerPerLevel;
        Defense += DefensePerLevel;


        Level++;
    }

    //回避できなかった場合の攻撃力
    int predamage;

    Animator am;

    void Start() {

        //ボイス準備
        if (voiceplayer != null) {
            vp = Instantiate(voiceplayer, transform.position, Quaternion.identity) as GameObject;
            vp.name = "voiceplayer";
            vp.transform.parent = transform;

        }

        //足水たまり
        ashiotocount = player_walkstepgap;

        am = GetComponent<Animator>();

        PlayerData = GetComponent<player>();

        ccr = GetComponent<CapsuleCollider>();

        cmo = GetComponent<CharacterMotorZ>();

        prepos = transform.position;
        if (GetComponent<player>() != null) {
            playerf = true;
            if (!forcity)
                dac = GameObject.Find("playercamera").GetComponent<dashcamera>();
        }

        if (!playerf && link.Length > 0) {
            linkc = new chara[link.Length];

            //覚える
            for (int i = 0; i < link.Length; i++) {
                linkc[i] = link[i].GetComponent<chara>();
            }
        }



        //プレイヤーでなければレベル初期設定を行う。
        if (!playerf)
            for (int i = 1; i < initlv; i++) {
                LevelUp();
            }

        UnityEngine.NavMeshHit nav;


        // Moves onto the nearest NavMesh point within 500 units on area mask 1, then enables any
        // agent.
        if (addnavmesh && UnityEngine.NavMesh.SamplePosition(transform.position, out nav, 500, 1)) {
            transform.position = nav.position;

            //キャラがいる位置にnavmeshが反映されないので位置を調節する。


            UnityEngine.NavMeshAgent agent = GetComponent<UnityEngine.NavMeshAgent>();

            if (agent != null) {
                agent.enabled = true;
            }

        }

        // Runs after the level-ups, so any inspector CurrentHp is replaced by the final MaxHp.
        CurrentHp = MaxHp;

        //物体のテクスチャー
        if (buttai == true && buttai_complexmaterial == false) {
            // Renderer.material returns this object's own material instance, so the death fade
            // touches only this object.
            mat = gameObject.GetComponent<Renderer>().material;
        }
    }

    //ターゲットするオブジェクト
    public GameObject target_chara;

    int uco = 0;

    //加えられたダメージ(magictamaから参照)
    //second> 2番目、のように全体にダメージを与えるタイプ。
    //protectorはシールドタイプ
    public void damaged(int damage, Vector3 damagepos, GameObject target, bool targetf = true) {

        // With targetf set, a hit without an attacker is ignored; damageball passes false for
        // ownerless hits.
        if (targetf) {
            if (target == null) {
                return;
            }
        }

        //1レベならレベルによる補正がかからない。攻撃力と防御力は同じだから
        int siten = 0;

        // A chara already at 0 HP takes no further damage, sounds or effects.
        if (CurrentHp != 0) {
            if (v_damaged != null) {
                vp.GetComponent<AudioSource>().clip = v_damaged;
                vp.GetComponent<AudioSource>().Play();
            }

            //戦ってない状態からの攻撃ならtarget_charaにゲット。
            if (targetf) {
                if (target.GetComponent<chara>().attribute != attribute) {
                    target_chara = target;

                    //レベル差をゲット。
                    siten = Level - target.GetComponent<chara>().Level;
                }

            }

            for (int i = 0; i < link.Length; i++) {
                if (linkc[i] != null) {
                    linkc[i].target_chara = target;
                }
            }



            lastdamagetime = 0;
            healperiod = 1;

            if (playerf && !movef) {
                // A player standing still takes (damage - Defense) / 1.05, truncated: 30 against
                // 10 gives 19; when the result is 0 or less, the correction below turns it into a
                // net loss of exactly 1 HP.
                predamage = (int)((damage - Defense) / 1.05f);
                CurrentHp -= predamage;

                //ダメージ数が０以下だったら回復させて、ダメージ表示0対策
                if (predamage <= 0) CurrentHp += predamage - 1;
                predamage = -1;

            } else {
                //レベルでの処理があるかどうか
                if (siten > 0 && !playerf) {
                    // A non-player whose level is above the attacker's gains 9 defense per level
                    // of difference: level 5 hit by level 3 with Defense 14 turns damage 40 into
                    // 40 - 32 = 8.
                    predamage = damage - (Defense + 9 * siten);
                    CurrentHp -= predamage;
                } else {
                    predamage = damage - Defense;
                    CurrentHp -= predamage;
                }

                //ダメージ数が０以下だったら回復させて、ダメージ表示0対策
                if (predamage <= 0) CurrentHp += predamage - 1;

                predamage = -1;

            }

            //neverdead	death < デッドせずに１強制リターン。

            if (neverdead && CurrentHp <= 0) {
                CurrentHp = 1;
            }

            damagepos.y = transform.position.y;
            // Horizontal direction away from the hit point; resetting backcount starts KnockBack.
            backvec = transform.position - damagepos;
            backcount = 0;

            // HP is clamped to 0 here, which ChasingEnemy and FixedUpdate test with equality.
            if (CurrentHp <= 0) {
                CapsuleCollider c = GetComponent<CapsuleCollider>();
                if (c != null) {
                    c.enabled = false;
                }
                //死ぬ前につなぎ。

                CurrentHp = 0;



                //クエストがあり、目標の名前と一致してて目標数が０以上なら。
                player p = GameObject.Find("Player").GetComponent<player>();
                // Looks up the object named "Player" on each death.
                if (p.nowquestf) {
                    if (name == p.qstdata.targetname && p.qstdata.targetnum > 0) {
                        p.qstdata.targetnum--;
                    }
                }



                // Only deaths with attribute 1 or higher log, drop items and grant exp.
                if (attribute >= 1) {
                    log lo = GameObject.Find("log").GetComponent<log>();
                    lo.Add(name + "死亡　经验+" + (dropexp + dropexp / 5 * Level).ToString());


                    //アイテムランダムドロップ判定をする。
                    for (int i = 0; i < dropitemrate.Length; i++) {
                        // Each entry is rolled separately, so several items can drop from one
                        // death.
                        if (Random.Range(0, 1.0f) <= dropitemrate[i]) {
                            p.GetItem(dropitemindex[i]);
                        }
                    }


                    p.GetExp(dropexp + dropexp / 5 * Level);
                }

            }

            // A survivor that is not noticing anyone starts turning toward the hit point.
            if (!noticef) {
                BeginDoubt(damagepos);
            }
        }
    }

    //ノックバック ダメージを受けると定期的にBackVecへ
    void KnockBack() {
        // Runs for 0.4 s after a hit; SmoothStep with t 0.5 gives the midpoint of backcount and
        // 0.4, so each step moves (backcount + 0.4) / 20 units, 0.025 at backcount 0.1.
        if (backcount < 0.4f) {
            backcount += Time.deltaTime;
            transform.position += backvec.normalized * (Mathf.SmoothStep(backcount, 0.4f, 0.5f) / 10f);
        }
    }

    //ランダムに動かすやつ
    void MoveRandomly() {
        // Each idle call rolls movefrequency; a chosen heading lies within 45 degrees either side
        // of the current one, since x in -1..1 is paired with z 1.
        if (!noticef && !doubtf) {
            //ランダムに動くか
            if (!ranmovef) {
                //ランダムに動くか判定
                if (Random.Range(0f, 1f) <= movefrequency) {
                    ranmovef = true;

                    rancount = 0;

                    targetrota = Quaternion.LookRotation(new Vector3(Random.Range(-1.0f, 1.0f), 0, 1));

                    targetrota *= transform.rotation;
                }
            }

            //ランダムに動く
            if (ranmovef) {
                transform.rotation = Quaternion.RotateTowards(transform.rotation, targetrota, noticerotatespeed);

                rancount += Time.deltaTime;

                // Walks forward while turning until movetimebyonemove seconds pass, then clears
                // the input.
                cmo.inputMoveDirection = transform.rotation * Vector3.forward;

                if (rancount > movetimebyonemove) {
                    ranmovef = false;
                    rancount = 0;

                    cmo.inputMoveDirection = Vector3.zero;
                }

            }

        } else {
            ranmovef = false;
            rancount = 0;

            // Motor input is left alone while noticing, so the chase script keeps control of it.
            if (!noticef) {
                cmo.inputMoveDirection = Vector3.zero;
            }
        }
    }

    GameObject vp;

    chara[] linkc;

    //マテリアルの配列
    Material[] mat_comp;

    //マテリアルを格納
    Material mat;

    float ashiotocount;

    /// <summary>
    /// uco counts Updates with a target set and clears target_chara on every second one, so readers
    /// such as ChasingEnemy must pick it up within a frame or two.
    /// </summary>
    void Update() {

        //ターゲットしたら…
        if (target_chara != null) {

            //なんか二回参照されなかったら解除

            uco++;

            if (uco == 2) {
                target_chara = null;
                uco = 0;
            }


        }
    }

    /// <summary>
    /// Same quest decrement as in damaged's death branch.
    /// </summary>
    public void CheckQuestNum() {
        player p = GameObject.Find("Player").GetComponent<player>();
        if (p.nowquestf) {
            if (name == p.qstdata.targetname && p.qstdata.targetnum > 0) {
                p.qstdata.targetnum--;
            }
        }


    }

    /// <summary>
    /// The death shader is swapped in only once.
    /// </summary>
    bool b_death_first = true;

    bool dieplayf;


    public bool addnavmesh = true;

    public bool burnable = true;

    void LateUpdate() {
        preparalysis = nowparalysis;
    }

    //物理演算
    void FixedUpdate() {
        if (!buttai) {

            //effectが出ておらず、noticef(注目されているかどうか)が出たら)＋臭データがあったら
            if (!prenotice && noticef && v_notice != null) {
                vp.GetComponent<AudioSource>().clip = v_notice;
                vp.GetComponent<AudioSource>().Play();
            }

            //死んだ際のアレ
            if (!dieplayf && CurrentHp == 0 && DeathSound != null) {
                dieplayf = true;
                vp.GetComponent<AudioSource>().clip = DeathSound;
                vp.GetComponent<AudioSource>().Play();
            }



            prenotice = noticef;

            //オートヒールに関するやつ
            if (autoheal) {
                //元気なら
                if (CurrentHp != 0) {
                    // Heals MaxHp / 30 truncated once per second, capped at MaxHp: 3 HP per second
                    // for MaxHp 100.
                    if (lastdamagetime >= autohealbegintime) {
                        healperiod += Time.deltaTime;
                        if (healperiod > 1) {
                            CurrentHp += (int)(MaxHp / 30f);
                            if (CurrentHp > MaxHp) {
                                CurrentHp = MaxHp;
                            }
                            healperiod = 0;
                        }
                    } else {
                        lastdamagetime += Time.deltaTime;
                    }
                }
            }

            //足音の発生について
            //Player	歩いてたら
            if (playerf && !forcity && dac.movef) {
                //地面についてたら
                if (dac.grounded) {
                    ashiotocount += Time.deltaTime;

                    // With a gap of 0.6, a step spawns every 0.6 s walking and every 0.4 s
                    // dashing.
                    if (!dac.dashf && ashiotocount >= player_walkstepgap) {
                        ashiotocount = 0;
                        Instantiate(PlayerAshioto, transform.position, Quaternion.identity);
                    } else if (dac.dashf && ashiotocount > player_walkstepgap / 1.5f) {
                        ashiotocount = 0;
                        Instantiate(PlayerAshioto, transform.position, Quaternion.identity);
                    }


                } else {
                    //着地直後に発生させる。
                    ashiotocount = player_walkstepgap;
                }
            }

            //もし行動可能だったら移動
            if (!nowparalysis || CurrentHp == 0) {

                // A dead chara always takes this branch, which clears paralysis and restores
                // animator speed.
                nowparalysis = false;
                if (!playerf) {
                    am.speed = 1;
                }

                twice++;



                //ランダムに動くか(死んだら動かないので条件追加)
                if (enablerandommovement && CurrentHp > 0) {
                    MoveRandomly();
                }

                // Measures horizontal travel over two physics steps; more than 0.05 units counts
                // as moving.
                if (twice % 2 == 0) {
                    prepos.y = 0;

                    // Compares the horizontal distance moved since the last check with 0.05.
                    float angoal = (prepos - new Vector3(transform.position.x, 0, transform.position.z)).magnitude;

                    //0.05f以上の移動があったなら動いたと判定する。
                    if (angoal > 0.05f || angoal < -0.05f) {
                        movef = true;
                    } else {
                        movef = false;
                    }

                    if (playerf && !forcity) {
                        dac.movef = movef;
                    }

                    //移動の計算をしたらプレポスにセットする
                    prepos = transform.position;
                }

                //注目されてなかったら首を回す
                if (!noticef) {
                    if (doubtf) {
                        DoubtRotate();
                    }
                }

                KnockBack();
            } else {
                // While paralysed, a non-player's animator is frozen and its motor input cleared.
                if (!playerf) {
                    //移動やアニメーション停止
                    am.speed = 0;
                    cmo.inputMoveDirection = Vector3.zero;
                }

            }



        } else {
            twice++;

            if (twice % 2 == 0) {
                prepos.y = 0;

                float angoal = (prepos - new Vector3(transform.position.x, 0, transform.position.z)).magnitude;

                //0.05f以上の移動があったなら動いたと判定する。
                if (angoal > 0.05f || angoal < -0.05f) {
                    movef = true;
                } else {
                    movef = false;
                }

                if (playerf && !forcity) {
                    dac.movef = movef;
                }

                //移動の計算をしたらプレポスにセットする
                prepos = transform.position;
            }

            // A dead object fades: single materials lose 0.05 alpha per step, so from 1 they reach
            // 0 in 20 steps and are destroyed at the next check; each multi-part material loses
            // 0.01 per step.
            if (CurrentHp == 0) {

                if (b_death_first == true) {
                    if (buttai_complexmaterial == false) {
                        mat.shader = buttai_death_shader;
                    } else {
                        mat_comp = new Material[buttaicomp.Length];

                        for (int i = 0; i < buttaicomp.Length; i++) {
                            mat_comp[i] = buttaicomp[i].GetComponent<Renderer>().material;
                            mat_comp[i].shader = buttai_death_shader;
                        }

                    }



                    b_death_first = false;
                }

                if (buttai_complexmaterial == false) {
                    Color col = mat.GetColor("_Color");

                    if (col.a <= 0.001f) Destroy(gameObject);

                    mat.SetColor("_Color", new Color(col.r, col.g, col.b, Mathf.MoveTowards(col.a, 0f, 0.05f)));
                } else {
                    for (int i = 0; i < buttaicomp.Length; i++) {
                        Color col = mat_comp[i].GetColor("_Color");

                        if (col.a <= 0.001f) Destroy(gameObject);

                        mat_comp[i].SetColor("_Color", new Color(col.r, col.g, col.b, Mathf.MoveTowards(col.a, 0f, 0.01f)));

                    }

                }






            }
        }


    }
}
