using UnityEngine;

/// <summary>
/// The saved game, read through PreviewLabs.PlayerPrefs.
/// </summary>
public static class savedata {
	/// <summary>
	/// The saved story progress of the slot, which unlocks quests and shop stock; 0 where none is saved.
	/// </summary>
	public static int GetProgress(int slot) {
		return PreviewLabs.PlayerPrefs.GetInt("progress" + slot, 0);
	}

	/// <summary>
	/// Fills the saved settings into gs; a setting never saved keeps the value gs holds.
	/// </summary>
	public static void GetSetting(GameSetting gs) {
		gs.sensi = PreviewLabs.PlayerPrefs.GetFloat("sensi", gs.sensi);
		gs.quality = PreviewLabs.PlayerPrefs.GetInt("quality", gs.quality);
		gs.lockondisable = PreviewLabs.PlayerPrefs.GetBool("lockondisable", gs.lockondisable);
		gs.lefthand = PreviewLabs.PlayerPrefs.GetBool("lefthand", gs.lefthand);
	}
}
