using UnityEngine;

/// <summary>
/// On "handcamera": locks on the nearest living chara of charadata that is not on the Player's side.
/// The saved setting lockondisable turns it off.
/// </summary>
public class lockon : MonoBehaviour {
	public chara[] charadata = new chara[0];
	public bool alreadylocked;
	public int minindex;

	chara pl;
	bool disable;

	void Start() {
		pl = GameObject.Find("Player").GetComponent<chara>();
		GameSetting gs = new GameSetting();
		savedata.GetSetting(gs);
		disable = gs.lockondisable;
	}

	void Update() {
		alreadylocked = false;
		if (disable) return;
		float mindist = float.MaxValue;
		for (int i = 0; i < charadata.Length; i++) {
			chara c = charadata[i];
			if (c == null || c.CurrentHp <= 0 || c.attribute == pl.attribute) continue;
			float dist = (c.transform.position - transform.position).sqrMagnitude;
			if (dist < mindist) {
				mindist = dist;
				minindex = i;
				alreadylocked = true;
			}
		}
	}
}
