/*
 * Eases X and Z scale toward 0.1 while Enlarge is in effect and toward 0 after Ensmall, at most
 * 0.005 per frame, leaving Y unchanged; going from 0 to 0.1 takes 20 frames.
 */
using UnityEngine;

public class event_theo : MonoBehaviour
{
    private bool largemode;

    private void Start()
    {
    }

    public void Enlarge()
    {
        this.largemode = true;
    }

    public void Ensmall()
    {
        this.largemode = false;
    }

    private void Update()
    {
        if (this.largemode)
        {
            base.transform.localScale = new Vector3(Mathf.MoveTowards(base.transform.localScale.x, 0.1f, 0.005f), base.transform.localScale.y, Mathf.MoveTowards(base.transform.localScale.z, 0.1f, 0.005f));
            return;
        }
        base.transform.localScale = new Vector3(Mathf.MoveTowards(base.transform.localScale.x, 0f, 0.005f), base.transform.localScale.y, Mathf.MoveTowards(base.transform.localScale.z, 0f, 0.005f));
    }
}
