using UnityEngine;

/// <summary>
/// On "ALL_loadlevel": loads a scene through the engine.
/// </summary>
public class loadstage : MonoBehaviour {
	public void LoadLevel(string scene, bool loadingscreen) {
		Application.LoadLevel(scene);
	}
}
