// Plain stand-ins for the engine's standard water assets, WaterBase and PlanarReflection: no water is
// rendered; each keeps the shared material and remembers the tile that is about to render.
using UnityEngine;

public class WaterBase : MonoBehaviour {
	public Material sharedMaterial;
	public Transform renderingTile;
	public Camera renderingCamera;
	public void WaterTileBeingRendered(Transform tr, Camera currentCam) {
		renderingTile = tr;
		renderingCamera = currentCam;
	}
}

public class PlanarReflection : MonoBehaviour {
	public Transform renderingTile;
	public Camera renderingCamera;
	public void WaterTileBeingRendered(Transform tr, Camera currentCam) {
		renderingTile = tr;
		renderingCamera = currentCam;
	}
}
