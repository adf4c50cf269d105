using UnityEngine;

/// <summary>
/// Awake caches the parent's chara so subclasses can test paralysis. It needs a parent.
/// </summary>
public class EnemyBase : MonoBehaviour {
	
	protected bool isActive;
	
	protected chara checkpara;
	
	protected GameObject effectObject;
	
	// Use this for initialization
	void Awake () {
		checkpara = this.transform.parent.GetComponent<chara>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
