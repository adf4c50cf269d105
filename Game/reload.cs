using UnityEngine;

/// <summary>
/// On "hand": whether a reload is running, and the gun's magazine model and muzzle.
/// </summary>
public class reload : MonoBehaviour {
	public bool nowreloadf;
	public GameObject magmodel;
	public mazzleflash mz;
}
