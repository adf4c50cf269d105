using UnityEngine;

/// <summary>
/// A shot that flies along its direction; a chara of another attribute that it touches takes the
/// damage, from its owner.
/// </summary>
public class cannon : MonoBehaviour {
	public float speed = 20f;
	public float enabletime = 5f;

	Vector3 direction;
	int attribute;
	GameObject owner;
	int damage;
	float time;

	public void SetUp(Vector3 direction, int attribute, GameObject owner, int damage) {
		this.direction = direction.normalized;
		this.attribute = attribute;
		this.owner = owner;
		this.damage = damage;
	}

	void FixedUpdate() {
		transform.position += direction * speed * Time.deltaTime;
		time += Time.deltaTime;
		if (time >= enabletime) Destroy(gameObject);
	}

	void OnTriggerEnter(Collider coll) {
		chara actor = coll.gameObject.GetComponent<chara>();
		if (actor != null && actor.attribute != attribute) {
			actor.damaged(damage, transform.position, owner);
			Destroy(gameObject);
		}
	}
}
