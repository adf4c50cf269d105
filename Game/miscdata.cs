using UnityEngine;
using System;

/// <summary>
/// Every item's table, on "ALL_miscdata".
/// </summary>
public class miscdata : MonoBehaviour {
	[Serializable]
	public class miscinfo {
		public string name;
		public int cost;
		public string explain;
	}

	public miscinfo[] data;
}
