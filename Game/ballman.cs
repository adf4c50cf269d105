/*
 * Spawns the boom prefab at this object's position and rotation whenever Disappear runs.
 */
using System;
using UnityEngine;

public class ballman : MonoBehaviour
{
    public GameObject boom;

    private void Start()
    {
    }

    private void Disappear()
    {
        UnityEngine.Object.Instantiate(this.boom, base.transform.position, base.transform.rotation);
    }

    private void Update()
    {
    }
}
