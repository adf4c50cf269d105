/*
 * Fades its GUITexture in to alpha 0.4, then sets drawf; after EndDraw it fades out by 0.02 per
 * frame and sets endendf at zero.
 */
using UnityEngine;

public class msgbox : MonoBehaviour
{
	GUITexture me;
	float alpha;
	public bool endf;
	public bool endendf;
	public bool drawf;

	void Awake(){
		me = GetComponent<GUITexture>();
	}
	public void EndDraw(){
		endf = true;
	}
	void Update()
	{
		if (!endf) {
			if (alpha < 0.4f) {
				alpha += 0.02f;
			} else {
				drawf = true;
			}
		} else {
			if (alpha > 0) {
				alpha -= 0.02f;
				if (alpha <= 0) {
					alpha = 0;
					endendf = true;
				}
			} 
		}
		me.color = new Color (0.5f, 0.5f, 0.5f, alpha);
	}
}
