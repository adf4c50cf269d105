/*
 * Each frame, in the editor and in play mode, copies the assigned light's forward direction into
 * the water material's _WorldLightDir vector, fetching the required WaterBase again if it was
 * lost.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(WaterBase))]
public class SpecularLighting : MonoBehaviour {
	public Transform specularLight;
	private WaterBase waterBase;
	
	public void Start () {
		waterBase = (WaterBase)gameObject.GetComponent(typeof(WaterBase));
	}
	
	public void Update () {
		if (!waterBase) {
			waterBase = (WaterBase)gameObject.GetComponent(typeof(WaterBase));
		}
		
		if (specularLight && waterBase.sharedMaterial) {
			waterBase.sharedMaterial.SetVector("_WorldLightDir", specularLight.transform.forward);
		}		
	}
}
