/*
 * Makes this RectTransform trail Target by moving its size, position and rotation part of the way
 * toward Target each frame, in unscaled time.
 */
using UnityEngine;
using UnityEngine.UI;

public class Effect_TextureBlur : MonoBehaviour {
	public RectTransform Target;
	public float DelaySpeed = 9;
	void Update () {
		var myRect = GetComponent<RectTransform> ();
		// At 60 fps with DelaySpeed 9, each frame closes about 0.15 of the remaining gap. Lerp
		// clamps a factor above 1, so a long frame snaps to the target.
		myRect.sizeDelta = Vector2.Lerp (myRect.sizeDelta,Target.sizeDelta,Time.unscaledDeltaTime*DelaySpeed);
		myRect.anchoredPosition = Vector2.Lerp (myRect.anchoredPosition,Target.anchoredPosition,Time.unscaledDeltaTime*DelaySpeed);
		myRect.rotation = Quaternion.Lerp (myRect.rotation,Target.rotation,Time.unscaledDeltaTime*DelaySpeed);
	}
}
