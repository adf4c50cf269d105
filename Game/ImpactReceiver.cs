using UnityEngine;

/// <summary>
/// Knockback for a CharacterController. Pushes add together and fade out every frame.
/// </summary>
public class ImpactReceiver : MonoBehaviour {

    public bool disable = false;

    public float mass = 3.0f; // defines the character mass. In order for an object to be pushed, the velocity exceed the mass.

    private Vector3 impact = Vector3.zero;

    private CharacterController character;


    void Start() {
        if (!disable) {
            character = GetComponent<CharacterController>();
        }
    }


    void Update() {
        if (!disable) {
            // apply the impact force:
            if (impact.magnitude > 0.2f) character.Move(impact * Time.deltaTime);
            // consumes the impact energy each cycle:
            impact = Vector3.Lerp(impact, Vector3.zero, 5 * Time.deltaTime); // この部分で衝撃力を徐々に消す

        }
    }

    // call this function to add an impact force:
    public void AddImpact(Vector3 dir, float force, bool ignorelimit = false) {

        if (!ignorelimit && force > 200)   //２００までしか吹き飛ばさない
        {
            force = 200;
        }

        dir.Normalize();
        // y is cleared and the vector normalized again, so pushes stay horizontal. Force 200 with
        // mass 3 adds 66.7.
        dir.y = 0;

        impact += dir.normalized * force / mass;
    }
}
