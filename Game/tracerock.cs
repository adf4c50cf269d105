/*
 * Repeats a 7 second cycle. During the first second it tracks the player on the XZ plane and parks
 * the rock at downposY below it. From 1 to 3 seconds it plays apeffect, from 3 to 5 it raises the
 * rock toward upposY, and from 5 to 7 it lowers it again. The rock's X and Z stay where the first
 * second left them.
 */
using UnityEngine;

public class tracerock : MonoBehaviour
{
    private Transform target;

    public GameObject rock;

    public ParticleSystem apeffect;

    public float downposY;

    public float upposY;

    private int phase;

    private float looptime;

    private void Start()
    {
        this.target = GameObject.Find("Player").transform;
    }

    private void Update()
    {
        this.looptime += Time.deltaTime;
        if (this.looptime <= 1f)
        {
            this.apeffect.Stop();
            Vector3 position = this.target.position;
            position.y = base.transform.position.y;
            base.transform.position = position;
            position.y = this.downposY;
            this.rock.transform.position = position;
            return;
        }
        if (this.looptime <= 3f)
        {
            this.apeffect.Play();
            return;
        }
        if (this.looptime <= 5f)
        {
            this.apeffect.Stop();
            Vector3 uppos = this.rock.transform.position;
            uppos.y = this.upposY;
            // A Lerp of 0.1 per frame closes 10% of the remaining gap each frame, so the speed
            // depends on frame rate.
            this.rock.transform.position = Vector3.Lerp(this.rock.transform.position, uppos, 0.1f);
            return;
        }
        if (this.looptime <= 7f)
        {
            Vector3 downpos = this.rock.transform.position;
            downpos.y = this.downposY;
            this.rock.transform.position = Vector3.Lerp(this.rock.transform.position, downpos, 0.1f);
            return;
        }
        // The resetting frame does nothing else; tracking resumes on the following frame.
        this.looptime = 0f;
    }
}
