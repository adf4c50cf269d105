/*
 * On its first trigger contact with anything not on layer 20, the object loses its MoveStra
 * component and is destroyed diedelay seconds later by the shotend coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HitAndDie : MonoBehaviour
{
    private bool movestastopf;

    public float diedelay = 1f;

    private bool first = true;

    private void Start()
    {
    }

    private IEnumerator shotend()
    {
        yield return new WaitForSeconds(this.diedelay);
        UnityEngine.Object.Destroy(base.gameObject);
    }

    private void OnTriggerEnter(Collider coll)
    {
        if (this.first && coll.gameObject.layer != 20)
        {
            // Cleared first, so later contacts during the delay cannot start shotend a second
            // time.
            this.first = false;
            UnityEngine.Object.Destroy(base.GetComponent<MoveStra>());
            base.StartCoroutine("shotend");
        }
    }

    private void Update()
    {
    }
}
