using System;

/// <summary>
/// The quest the player has taken. kind: 0 hunt, 1 defend, 2 collect. targetnum counts down to the
/// goal (for a defence, the seconds left).
/// </summary>
[Serializable]
public class nowquestdata {
	public string questname = string.Empty;
	public int reward;
	public int kind;
	public string targetname = string.Empty;
	public int targetnum;
}
