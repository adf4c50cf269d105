using System;

/// <summary>
/// One quest on a board: shown once the saved progress reaches unlockprogress.
/// </summary>
[Serializable]
public class questinfo {
	public int unlockprogress;
	public string questname;
	public string targetname;
	public int targetnum;
	public int enemylv;
	public string regionname;
	public int reward;
	public string explane;
	public string hostname;
}
