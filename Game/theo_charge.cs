/*
 * Runs the beam attacks that theo starts. Init plays the charge sound and particles, enables the
 * hit capsule and sets the beam's starting yaw. FixedUpdate then waits 2 seconds and starts the
 * beam sound once. It either sweeps the beam (actions 0 and 1) or holds it for 2.5 seconds,
 * growing its X and Z scale toward 0.1 and then shrinking it. End runs once the scale drops under
 * 0.001 and sets theo's ready flag.
 */
using UnityEngine;

public class theo_charge : MonoBehaviour
{
    public GameObject laser;

    public CapsuleCollider hit;

    public theo th;

    private Transform pl;

    /// <summary>
    /// Seconds since Init; the beam acts only after this passes 2.
    /// </summary>
    private float count;

    private int action;

    private bool doing;

    private bool lasersound;

    /// <summary>
    /// Seconds of held beam for actions other than 0 and 1, reset in Init.
    /// </summary>
    private float shotcount;

    private void Start()
    {
    }

    public void Init(int action)
    {
        base.GetComponent<AudioSource>().Play();
        this.hit.enabled = true;
        this.action = action;
        if (action == 0)
        {
            this.laser.transform.localEulerAngles = new Vector3(90f, 278f, 0f);
        }
        else if (action == 1)
        {
            this.laser.transform.localEulerAngles = new Vector3(90f, 82f, 0f);
        }
        else
        {
            this.shotcount = 0f;
            // Yaw is set from the horizontal offset to the player, so pl must already have been
            // found by a FixedUpdate before this Init call.
            this.laser.transform.localEulerAngles = new Vector3(90f, -Mathf.Atan2(this.pl.position.x - base.transform.position.x, this.pl.position.z - base.transform.position.z), 0f);
        }
        this.lasersound = false;
        this.count = 0f;
        this.doing = true;
        base.GetComponent<ParticleSystem>().Play();
    }

    public void End()
    {
        this.laser.GetComponent<AudioSource>().Stop();
        this.doing = false;
        // Setting th.ready is what lets theo roll its next action after a beam.
        this.th.ready = true;
        this.hit.enabled = false;
    }

    private void FixedUpdate()
    {
        if (this.pl == null)
        {
            this.pl = GameObject.Find("Player").transform;
        }
        if (this.doing)
        {
            // Inside FixedUpdate, Time.deltaTime returns the fixed step, so count advances in
            // fixed-step seconds.
            this.count += Time.deltaTime;
            if (this.count > 2f)
            {
                if (!this.lasersound)
                {
                    this.lasersound = true;
                    this.laser.GetComponent<AudioSource>().Play();
                }
                if (this.action == 0)
                {
                    // Sweeps yaw from 278 toward 138 by 0.33 degrees per step; the beam grows
                    // until yaw drops under 148, about 394 steps in (130 / 0.33), and then
                    // shrinks.
                    this.laser.transform.localEulerAngles = new Vector3(90f, Mathf.MoveTowards(this.laser.transform.localEulerAngles.y, 138f, 0.33f), 0f);
                    if (this.laser.transform.localEulerAngles.y < 148f)
                    {
                        this.laser.transform.localScale = new Vector3(Mathf.MoveTowards(this.laser.transform.localScale.x, 0f, 0.005f), this.laser.transform.localScale.y, Mathf.MoveTowards(this.laser.transform.localScale.z, 0f, 0.005f));
                        // From 0.1, twenty steps of 0.005 reach 0, passing under 0.001 on the last
                        // one.
                        if (this.laser.transform.localScale.x < 0.001f)
                        {
                            this.End();
                            return;
                        }
                    }
                    else
                    {
                        this.laser.transform.localScale = new Vector3(Mathf.MoveTowards(this.laser.transform.localScale.x, 0.1f, 0.005f), this.laser.transform.localScale.y, Mathf.MoveTowards(this.laser.transform.localScale.z, 0.1f, 0.005f));
                    }
                }
                else if (this.action == 1)
                {
                    // Yaw rises from 82 toward 222, and shrinking starts once it passes 212, again
                    // about 394 steps in.
                    this.laser.transform.localEulerAngles = new Vector3(90f, Mathf.MoveTowards(this.laser.transform.localEulerAngles.y, 222f, 0.33f), 0f);
                    if (this.laser.transform.localEulerAngles.y > 212f)
                    {
                        this.laser.transform.localScale = new Vector3(Mathf.MoveTowards(this.laser.transform.localScale.x, 0f, 0.005f), this.laser.transform.localScale.y, Mathf.MoveTowards(this.laser.transform.localScale.z, 0f, 0.005f));
                        if (this.laser.transform.localScale.x < 0.001f)
                        {
                            this.End();
                            return;
                        }
                    }
                    else
                    {
                        this.laser.transform.localScale = new Vector3(Mathf.MoveTowards(this.laser.transform.localScale.x, 0.1f, 0.005f), this.laser.transform.localScale.y, Mathf.MoveTowards(this.laser.transform.localScale.z, 0.1f, 0.005f));
                    }
                }
                else
                {
                    this.shotcount += Time.deltaTime;
                    // After 2.5 seconds of held beam the scale starts shrinking; yaw is not
                    // changed after Init.
                    if (this.shotcount > 2.5f)
                    {
                        this.laser.transform.localScale = new Vector3(Mathf.MoveTowards(this.laser.transform.localScale.x, 0f, 0.005f), this.laser.transform.localScale.y, Mathf.MoveTowards(this.laser.transform.localScale.z, 0f, 0.005f));
                        if (this.laser.transform.localScale.x < 0.001f)
                        {
                            this.End();
                            return;
                        }
                    }
                    else
                    {
                        this.laser.transform.localScale = new Vector3(Mathf.MoveTowards(this.laser.transform.localScale.x, 0.1f, 0.005f), this.laser.transform.localScale.y, Mathf.MoveTowards(this.laser.transform.localScale.z, 0.1f, 0.005f));
                    }
                }
            }
        }
    }
}
