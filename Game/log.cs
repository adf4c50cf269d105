using UnityEngine;

/// <summary>
/// The message log on "log": the newest message first, the last five kept.
/// </summary>
public class log : MonoBehaviour {
	const int maxline = 5;

	public void Add(string message) {
		GUIText gt = GetComponent<GUIText>();
		string[] lines = (message + "\n" + gt.text).Split('\n');
		gt.text = string.Join("\n", lines, 0, Mathf.Min(lines.Length, maxline)).TrimEnd('\n');
	}
}
