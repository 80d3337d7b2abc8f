/*
 * Shows a light by scaling LigtObject, with coroutines that ramp Range up to a target or down to
 * zero over a time; fading out ends by destroying this whole object.
 */
using UnityEngine;
using System.Collections;
/// <summary>
/// '射燈'的效果
/// </summary>
public class GameLight : MonoBehaviour {
	/// <summary>
	/// 作用目標
	/// </summary>
	public	GameObject LigtObject;
	public	float Range{
		set{
			// Range is stored as uniform scale times 1.2, so setting 5 gives scale 6 and the
			// getter divides back to 5.
			LigtObject.transform.localScale = Vector3.one * value * 1.2f;
		}
		get{
			return LigtObject.transform.localScale.x / 1.2f;
		}
	}
	/// <summary>
	/// Triggers the fade in.
	/// </summary>
	public void FadeIn(float time,float range,float intensity){
		StartCoroutine(FadeInCoro(time,range,intensity));
	}
	public void FadeOut(float time){
		StartCoroutine(FadeOutCoro(time));
	}
	
	IEnumerator FadeInCoro(float time,float range,float intensity){
		float i = 0;
		while(i < time){
			Range = i / time * range;
			yield return 0;
			i+= Time.deltaTime;
		}
		Range = range;
	}
	IEnumerator FadeOutCoro(float time){
		float startAng = Range;
		float i = 0;
		while(i < time){
			Range = (1 - i/time) * startAng;
			yield return 0;
			i+= Time.deltaTime;
		}
		Range = 0;
		Destroy(gameObject);
	}
}
