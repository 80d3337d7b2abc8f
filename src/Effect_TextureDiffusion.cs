/*
 * One-shot spread effect: Play shows img and grows it from Target's size to TargetScale times that
 * size. Over PlayTime in unscaled time its alpha falls from StartAplha to 0, and then the image is
 * hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class Effect_TextureDiffusion : MonoBehaviour {
	public Image img;
	public RectTransform Target;
	public float StartAplha = 0.5f;
	public float TargetScale =1.5f;
	public float PlayTime = 0.5f;
	public void Play(){
		StartCoroutine (Coro());
	}
	IEnumerator Coro () {
		img.enabled = true;
		// The end size is taken once at the start, but the start size is read from Target on every
		// frame.
		Vector2 tScale = Target.sizeDelta * TargetScale;
		Color c = img.color;
		// The last frame may stop with port just under 1; the image is hidden right after either
		// way.
		for (float i = 0; i < PlayTime; i+=Time.unscaledDeltaTime) {
			float port = i/PlayTime;
			img.rectTransform.sizeDelta = Vector2.Lerp(Target.sizeDelta,tScale,port);
			c.a = Mathf.Lerp(StartAplha,0,port);
			img.color = c;
			yield return 0;
		}
		img.enabled = false;
	}
}
