/*
 * Spawned hit volume that damages chara objects it touches and destroys itself after enabletime
 * seconds unless neverdead is set. Owned hits deal Owner.Power + basedamage, skip targets sharing
 * the owner's attribute and push the target through ImpactReceiver. Ownerless hits
 * (notownedattack) use basedamage alone. Single-hit volumes act in OnTriggerEnter, while stay
 * volumes act in OnTriggerStay every stayhitframe frames.
 */
using UnityEngine;

// ダメージ判定を持った当たり判定
public class damageball : MonoBehaviour {

    /// <summary>
    /// Compared with time accumulated in FixedUpdate.
    /// </summary>
    public float enabletime = 0.1f;    //カウント終了時間。
    public float counttime;

    public bool notownedattack;
    public int basedamage;

    public GameObject hitef;

    //　当たり判定は球体
    SphereCollider bx;
    CapsuleCollider bxx;
    //誰がこれを設置したのか。
    public chara Owner;
    //設置した人を探すかどうか

    public string ownername = string.Empty;

    public bool ownersearchf;

    //死なない
    public bool neverdead;

    /// <summary>
    /// Ownerless single hits skip targets whose attribute equals this value.
    /// </summary>
    public int ignoredamage_attri = -1;


    bool capsulef;
    public bool stayf;

    /// <summary>
    /// hitcount counts Update frames, so with 2 a stay volume damages on every other frame while
    /// overlapping.
    /// </summary>
    public int stayhitframe = 2;

    int hitcount;

    public float flyrate = 4.7f;

    void Start() {
        if (!capsulef) {
            bx = GetComponent<SphereCollider>();
        } else {
            bxx = GetComponent<CapsuleCollider>();
        }

        // With ownersearchf set, Owner is replaced by the chara on the object named ownername, if
        // one is found.
        GameObject owner = GameObject.Find(ownername);

        if (ownersearchf)
            if (owner != null)
                Owner = owner.GetComponent<chara>();
    }




    //stay型なら
    //フレームがstayhitframeの倍数なら
    void OnTriggerStay(Collider other) {
        if (stayf) {
            if (hitcount % (stayhitframe) == 0) {
                //タグを一つずつ当たったa.gameobjectにいれていく
                chara a = other.gameObject.GetComponent<chara>();


                if (a != null) {
                    //敵対
                    if (notownedattack || Owner != null && a.attribute != Owner.attribute) {

                        if (!notownedattack) {
                            a.damaged(Owner.Power + basedamage, Owner.transform.position, Owner.gameObject);
                            if (hitef != null) Instantiate(hitef, transform.position, Quaternion.identity);

                        } else {
                            a.damaged(basedamage, transform.position, null, false);
                            if (hitef != null) Instantiate(hitef, transform.position, Quaternion.identity);
                        }


                    }
                }
            }
        }
    }

    void OnTriggerEnter(Collider other) {
        //単発なら
        if (!stayf) {
            //タグを一つずつ当たったa.gameobjectにいれていく
            chara a = other.gameObject.GetComponent<chara>();



            if (a != null) {


                //ダメージの計算をする。functionとしてchara.cs
                if (notownedattack || Owner != null && a.attribute != Owner.attribute) {
                    if (!notownedattack) {
                        a.damaged(Owner.Power + basedamage, Owner.transform.position, Owner.gameObject);
                        // Push force is (Power + basedamage) * flyrate, away from the owner: 30 *
                        // 4.7 = 141, and AddImpact caps it at 200.
                        other.gameObject.GetComponent<ImpactReceiver>().AddImpact(other.gameObject.transform.position - Owner.transform.position, (Owner.Power + basedamage) * flyrate);
                        if (hitef != null) Instantiate(hitef, transform.position, Quaternion.identity);
                    } else {
                        if (ignoredamage_attri != a.attribute) {
                            a.damaged(basedamage, transform.position, null, false);
                            other.gameObject.GetComponent<ImpactReceiver>().AddImpact(other.gameObject.transform.position - transform.position, (basedamage) * flyrate);
                            if (hitef != null) Instantiate(hitef, transform.position, Quaternion.identity);
                        }
                    }

                }
            }
        }
    }

    // Update is called once per frame
    void Update() {
        hitcount++;
    }

    float time;
    void FixedUpdate() {
        // Lifetime check runs before time is added, so destruction happens on the first step at or
        // after enabletime.
        if (!neverdead)
            if (time >= enabletime)
                Destroy(gameObject);

        time += Time.deltaTime;
    }
}
