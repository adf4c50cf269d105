/*
 * Picks and starts boss attacks one at a time. When ready, Update rolls 0–99 and stores an action,
 * then dispatches it once on the next frame. Actions 0 and 1 go to theo_charge.Init, whose End
 * restores ready. Action 3 fires a cannon shot toward the player, and action 4 only waits; both
 * restore ready through adm after 3.5 seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class theo : MonoBehaviour
{
    public Transform shotplace;

    public GameObject shot;

    public theo_charge thc;

    private GameObject pl;

    private bool dispatched;

    private int nextaction = -1;

    public bool ready = true;

    private void Start()
    {
    }

    private IEnumerator adm()
    {
        yield return new WaitForSeconds(3.5f);
        this.ready = true;
    }

    private void Update()
    {
        if (this.pl == null)
        {
            this.pl = GameObject.Find("Player");
        }
        if (this.ready)
        {
            this.dispatched = false;
            int roll = UnityEngine.Random.Range(0, 100);
            this.ready = false;
            // Roll split: under 20 gives 0, 20–39 gives 1, 40–59 gives 4 and 60–99 gives 3, so
            // action 3 comes up 40% of the time.
            if (roll < 20)
            {
                this.nextaction = 0;
                return;
            }
            if (roll < 40)
            {
                this.nextaction = 1;
                return;
            }
            if (roll < 60)
            {
                this.nextaction = 4;
                return;
            }
            this.nextaction = 3;
            return;
        }
        else if (!this.dispatched)
        {
            if (this.nextaction < 3)
            {
                this.thc.Init(this.nextaction);
                this.dispatched = true;
                return;
            }
            if (this.nextaction == 3)
            {
                GameObject go = UnityEngine.Object.Instantiate(this.shot, this.shotplace.position, Quaternion.identity) as GameObject;
                go.GetComponent<cannon>().SetUp(this.pl.transform.position - go.transform.position, 1, base.transform.parent.gameObject, 85);
                base.StartCoroutine("adm");
                this.dispatched = true;
                return;
            }
            else
            {
                base.StartCoroutine("adm");
                this.dispatched = true;
            }
        }
    }
}
