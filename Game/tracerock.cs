using UnityEngine;

/// <summary>
/// Seven-second loop. For the first second the trap follows the player's x and z with the rock
/// lowered. From 1 to 3 s the warning effect plays, from 3 to 5 s the rock rises, from 5 to 7 s it
/// lowers, and then the loop restarts.
/// </summary>
public class tracerock : MonoBehaviour
{
    private Transform target;

    public GameObject rock;

    public ParticleSystem apeffect;

    public float downposY;

    public float upposY;

    private int phase;

    private float unko;

    private void Start()
    {
        this.target = GameObject.Find("Player").transform;
    }

    private void Update()
    {
        this.unko += Time.deltaTime;
        if (this.unko <= 1f)
        {
            this.apeffect.Stop();
            Vector3 position = this.target.position;
            position.y = base.transform.position.y;
            base.transform.position = position;
            position.y = this.downposY;
            this.rock.transform.position = position;
            return;
        }
        if (this.unko <= 3f)
        {
            this.apeffect.Play();
            return;
        }
        if (this.unko <= 5f)
        {
            this.apeffect.Stop();
            Vector3 position2 = this.rock.transform.position;
            position2.y = this.upposY;
            // A Lerp of 0.1 per frame closes 10% of the remaining gap each frame, so the speed
            // depends on frame rate.
            this.rock.transform.position = Vector3.Lerp(this.rock.transform.position, position2, 0.1f);
            return;
        }
        if (this.unko <= 7f)
        {
            Vector3 position3 = this.rock.transform.position;
            position3.y = this.downposY;
            this.rock.transform.position = Vector3.Lerp(this.rock.transform.position, position3, 0.1f);
            return;
        }
        this.unko = 0f;
    }
}
