using UnityEngine;

/// <summary>
/// The shock of hollow's stamp: for enabletime seconds it strikes, with its user's Power, the charas
/// that are not on its user's side.
/// </summary>
public class shockwave : MonoBehaviour {
	public GameObject user;
	public float enabletime = 0.5f;

	float time;

	void OnTriggerEnter(Collider coll) {
		chara actor = coll.gameObject.GetComponent<chara>();
		chara userchara = user.GetComponent<chara>();
		if (actor != null && actor.attribute != userchara.attribute) {
			actor.damaged(userchara.Power, transform.position, user);
		}
	}

	void FixedUpdate() {
		time += Time.deltaTime;
		if (time >= enabletime) Destroy(gameObject);
	}
}
