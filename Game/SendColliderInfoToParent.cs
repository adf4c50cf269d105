/*
 * Forwards each trigger entry on this object to its parent as a RedirectedOnTriggerEnter message
 * carrying the collider.
 */
using UnityEngine;

public class SendColliderInfoToParent : MonoBehaviour
{
    private GameObject parent;

    private void Start()
    {
        this.parent = base.gameObject.transform.parent.gameObject;
    }

    private void OnTriggerEnter(Collider collider)
    {
        this.parent.SendMessage("RedirectedOnTriggerEnter", collider);
    }
}
