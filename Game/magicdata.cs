using UnityEngine;
using System;

/// <summary>
/// Every spell's table, on "ALL_magicdata".
/// </summary>
public class magicdata : MonoBehaviour {
	[Serializable]
	public class magicinfo {
		public string prefabpath;
		public int consumemp;
	}

	public magicinfo[] data;
}
