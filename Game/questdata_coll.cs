using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The coll quest board's quests, on "ALL_quest".
/// </summary>
public class questdata_coll : MonoBehaviour {
	public List<questinfo> data = new List<questinfo>();
}
