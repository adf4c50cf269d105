using UnityEngine;

/// <summary>
/// The travel button "moveFT" of the map: while enab, a tap on it travels to loadscenename.
/// </summary>
public class touchmove_map : MonoBehaviour {
	public string loadscenename = string.Empty;
	public bool enab;

	void Update() {
		if (enab && Input.touchCount > 0) {
			Touch t = Input.GetTouch(0);
			if (t.phase == TouchPhase.Ended && GetComponent<GUITexture>().HitTest(t.position)) {
				GameObject.Find("ALL_loadlevel").GetComponent<loadstage>().LoadLevel(loadscenename, true);
			}
		}
	}
}
