using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The hunt quest board's quests, on "ALL_quest".
/// </summary>
public class questdata_hunt : MonoBehaviour {
	public List<questinfo> data = new List<questinfo>();
}
