using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The defend quest board's quests, on "ALL_quest".
/// </summary>
public class questdata_defend : MonoBehaviour {
	public List<questinfo> data = new List<questinfo>();
}
