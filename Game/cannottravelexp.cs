using UnityEngine;

/// <summary>
/// The map's explanation overlay; FTdisable blocks choosing an area.
/// </summary>
public class cannottravelexp : MonoBehaviour {
	public bool FTdisable;
}
