/*
 * Runs a two-armed boss as a per-frame state machine. Whenever actionready is set, Update rolls
 * one of five actions, each 1 in 5: a 2 second pause, a right or left arm press, a trap shot, or
 * both arms at once. It then calls that action's method every frame until the action sets
 * actionready again. The flags reachf, turnf, firstf and nowshotf and the shared counter summove
 * track the phase (advance, hold, return, reset), and coroutines flip them after timed holds.
 * SwingBody runs after every action and turns the parent while an arm is held out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Rockman : EnemyBase
{
    public AudioSource ShotAudio;

    public GameObject armR;

    public GameObject armL;

    public GameObject body;

    public AudioSource shockR;

    public AudioSource shockL;

    /// <summary>
    /// Degrees an arm rotates before it holds; with armrotatespeed 5 the press takes 64 frames (320
    /// / 5).
    /// </summary>
    public float armreachROTA = 320f;

    public Transform headshotplace;

    public GameObject headshot;

    public bool actionready = true;

    public float armrotatespeed = 5f;

    public float bodyrotatespeed = 5f;

    /// <summary>
    /// Shared progress counter: degrees turned in an arm press, or distance moved in a trap shot;
    /// set to 0 when an action starts and when it ends.
    /// </summary>
    public float summove;

    public int nowaction;

    private bool Rf = true;

    private bool firstf = true;

    public bool turnf;

    public bool reachf;

    private bool nowshotf;

    /// <summary>
    /// Body yaw offset from rest in degrees, kept within -40 to 40 during a swing and eased back to
    /// 0 afterward.
    /// </summary>
    public float sumbodyr;

    public float shotarmmovespeed = 0.01f;

    /// <summary>
    /// Swing direction for SwingBody: 1 for the right arm, 0 for the left, -1 for none; it keeps
    /// its last value while actions 0 and 3 run.
    /// </summary>
    private int RR = -1;

    private float lasts;

    private bool waiting;

    private void Start()
    {
    }

    private IEnumerator taiki()
    {
        // waiting keeps Update from starting this coroutine again on every frame of the 2 second
        // pause.
        this.waiting = true;
        yield return new WaitForSeconds(2f);
        this.actionready = true;
        this.waiting = false;
    }

    /// <summary>
    /// Runs at full reach: reachf freezes the arm, and turnf after 1 second starts its return.
    /// </summary>
    private IEnumerator waitforturn(AudioSource ads)
    {
        this.reachf = true;
        ads.Play();
        yield return new WaitForSeconds(1f);
        this.turnf = true;
    }

    private IEnumerator waitforturn2()
    {
        this.nowshotf = true;
        this.reachf = true;
        yield return new WaitForSeconds(0.5f);
        this.ShotAudio.Play();
        UnityEngine.Object.Instantiate(this.headshot, this.headshotplace.position, Quaternion.identity);
        yield return new WaitForSeconds(1f);
        this.turnf = true;
    }

    private IEnumerator waitforturnend()
    {
        // reachf is cleared at once so ArmPress does not start this coroutine again during the 1
        // second idle before the next action.
        this.reachf = false;
        yield return new WaitForSeconds(1f);
        this.turnf = false;
        this.firstf = true;
        this.reachf = false;
        this.actionready = true;
        this.summove = 0f;
    }

    private void SwingBody(int R)
    {
        if (!this.turnf)
        {
            if (this.reachf && !this.nowshotf)
            {
                if (R == 1)
                {
                    if (this.sumbodyr > -40f)
                    {
                        base.transform.parent.transform.Rotate(new Vector3(0f, -this.bodyrotatespeed, 0f));
                        this.sumbodyr -= this.bodyrotatespeed;
                    }
                }
                else if (R == 0 && this.sumbodyr < 40f)
                {
                    base.transform.parent.transform.Rotate(new Vector3(0f, this.bodyrotatespeed, 0f));
                    this.sumbodyr += this.bodyrotatespeed;
                }
                // The return step is a tenth of the offset; at -40 it is 4, so the body comes back
                // in 10 frames.
                this.lasts = -this.sumbodyr / 10f;
                return;
            }
        }
        if (Mathf.Abs(this.sumbodyr) >= 0.1f)
        {
            base.transform.parent.transform.Rotate(new Vector3(0f, this.lasts, 0f));
            this.sumbodyr += this.lasts;
            // Clamps so the last return step cannot carry the offset past 0 in its direction of
            // travel.
            if (this.lasts >= 0f)
            {
                if (this.sumbodyr > 0f)
                {
                    this.sumbodyr = 0f;
                }
            }
            else if (this.sumbodyr < 0f)
            {
                this.sumbodyr = 0f;
            }
        }
    }

    /// <summary>
    /// With dualfirst true, the arm turns alongside the call that follows it in the same frame but
    /// leaves summove, firstf and the coroutines to that call, so one counter times both arms.
    /// </summary>
    private void ArmPress(GameObject arm, AudioSource armshock, bool dualfirst)
    {
        if (this.firstf)
        {
            this.actionready = false;
            arm.GetComponent<SphereCollider>().enabled = true;
            arm.GetComponent<AudioSource>().Play();
            if (!dualfirst)
            {
                this.firstf = false;
                this.summove = 0f;
            }
        }
        if (!this.turnf)
        {
            if (!this.reachf && this.summove >= this.armreachROTA)
            {
                if (!dualfirst)
                {
                    // StartCoroutine runs waitforturn up to its first wait immediately, so reachf
                    // is already set and this branch is not reentered next frame.
                    base.StartCoroutine("waitforturn", armshock);
                    return;
                }
                // The paired arm only plays its shock; the counting call sets reachf on the same
                // frame, so this sound plays once.
                armshock.Play();
                return;
            }
            else if (!this.reachf)
            {
                arm.transform.Rotate(new Vector3(this.armrotatespeed, 0f, 0f));
                if (!dualfirst)
                {
                    this.summove += this.armrotatespeed;
                    return;
                }
            }
        }
        else
        {
            if (this.reachf && this.summove <= 0f)
            {
                if (!dualfirst)
                {
                    base.StartCoroutine("waitforturnend");
                }
                arm.transform.rotation.Set(0f, 0f, 0f, 0f);
                return;
            }
            if (this.reachf)
            {
                // With armrotatespeed above 0.1, this holds only on the first return frame while
                // summove is still at full reach, so the collider switches off as the arm starts
                // back.
                if (this.summove >= this.armreachROTA - 0.1f)
                {
                    arm.GetComponent<AudioSource>().Play();
                    arm.GetComponent<SphereCollider>().enabled = false;
                }
                arm.transform.Rotate(new Vector3(-this.armrotatespeed, 0f, 0f));
                if (!dualfirst)
                {
                    this.summove -= this.armrotatespeed;
                }
            }
        }
    }

    /// <summary>
    /// Pushes both arms along world Z by shotarmmovespeed per frame until summove passes limit;
    /// with 0.01 and a limit of 10 that is about 1000 frames out and as many back.
    /// </summary>
    private void MoveArm(float limit)
    {
        if (!this.turnf)
        {
            if (this.summove <= limit)
            {
                this.armR.transform.position += new Vector3(0f, 0f, this.shotarmmovespeed);
                this.armL.transform.position += new Vector3(0f, 0f, this.shotarmmovespeed);
                this.summove += this.shotarmmovespeed;
                return;
            }
            if (!this.reachf)
            {
                base.StartCoroutine("waitforturn2");
            }
            return;
        }
        else if (this.reachf && this.summove > 0.001f)
        {
            // The return runs while summove exceeds 0.001 rather than 0, absorbing rounding from
            // about a thousand 0.01 steps.
            this.armR.transform.position += new Vector3(0f, 0f, -this.shotarmmovespeed);
            this.armL.transform.position += new Vector3(0f, 0f, -this.shotarmmovespeed);
            this.summove -= this.shotarmmovespeed;
            return;
        }
        this.nowshotf = false;
        this.turnf = false;
        this.firstf = true;
        this.reachf = false;
        this.actionready = true;
        this.summove = 0f;
    }

    private void TrapShot()
    {
        if (this.firstf)
        {
            this.reachf = false;
            this.actionready = false;
            this.firstf = false;
            this.summove = 0f;
        }
        this.MoveArm(10f);
    }

    private void Update()
    {
        if (this.actionready)
        {
            this.nowaction = UnityEngine.Random.Range(0, 5);
            this.actionready = false;
        }
        switch (this.nowaction)
        {
            case 0:
                if (!this.waiting)
                {
                    base.StartCoroutine("taiki");
                }
                break;
            case 1:
                this.ArmPress(this.armR, this.shockR, false);
                this.RR = 1;
                break;
            case 2:
                this.ArmPress(this.armL, this.shockL, false);
                this.RR = 0;
                break;
            case 3:
                this.TrapShot();
                break;
            case 4:
                this.ArmPress(this.armR, this.shockR, true);
                this.ArmPress(this.armL, this.shockL, false);
                this.RR = -1;
                break;
        }
        // Runs every frame; outside a held arm it eases the body back to rest.
        this.SwingBody(this.RR);
    }
}
