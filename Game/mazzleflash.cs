using UnityEngine;

/// <summary>
/// On the gun's muzzle "mz": the rounds in the magazine and the magazine type.
/// </summary>
public class mazzleflash : MonoBehaviour {
	public int nowmag;
	public int magtype;
}
