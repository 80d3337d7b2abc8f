/*
 * Looping pulse: over PlayTime the image grows from the parent's size to twice that size while
 * fading from white to transparent, then starts again, using unscaled time.
 */
using UnityEngine;
using UnityEngine.UI;

public class Effect_SymbolDiffusion : MonoBehaviour {
	public Image img;
	public RectTransform parent;
	public float progess;
	public float PlayTime = 1f;
	void Update () {
		float port = progess/PlayTime ;
		Vector2 source = parent.sizeDelta;
		Vector2 scale = Vector2.Lerp(source,source*2,port);
		Color c = Color.Lerp(Color.white,new Color(1,1,1,0),port);
		img.rectTransform.sizeDelta = scale;
		img.color = c;
		progess+=Time.unscaledDeltaTime;
		// Subtracting keeps the overflow, so PlayTime 1 and progress 1.02 restart at 0.02.
		if(progess>=PlayTime){
			progess-=PlayTime;
		}
	}
}
