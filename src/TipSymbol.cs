/*
 * Animates a pop-up icon. Play sets the sprite, activates the object and starts a coroutine that
 * grows the icon in, holds it, then shrinks and fades it out before destroying the object. One
 * overload moves the icon from a start point to an end point and bobs it there. The other follows
 * a Transform plus an offset every frame and fades in to Alpha.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TipSymbol : MonoBehaviour {
	public Image Icon;
	public RectTransform Base;
	public float Alpha = 1f;

	public void SetSize( Vector2 size ){
		Icon.rectTransform.sizeDelta = size;
	}

	public void Play(Sprite icon , Vector2 start , Vector2 end , float time ){
		Icon.sprite = icon;
		gameObject.SetActive (true);
		StartCoroutine (PlayCoro (start , end , time));
	}

	public void Play(Sprite icon , Transform link , Vector2 offset , float time){
		Icon.sprite = icon;
		gameObject.SetActive (true);
		StartCoroutine (PlayCoro (link , offset , time));
	}

	public void SetAlpha(float alpha){
		Alpha = alpha;
	}

	public void SetMat(Material mat){
		Icon.material = mat;
	}

	IEnumerator PlayCoro(Vector2 start , Vector2 end , float time){
		// Both points get z -55. During the fade-in the icon moves from start to end while its
		// size grows from 0 to 1.
		Vector3 end3 = new Vector3 (end.x , end.y , -55f);
		Vector3 start3 = new Vector3 (start.x , start.y , -55f);
		Base.anchoredPosition = start3;
		Base.sizeDelta = Vector2.zero;

		float fadeInTime = 0.2f;
		float fadeOutTime = 0.25f;

		for (float i = 0f; i < fadeInTime; i+=Time.deltaTime) {
			float port = i / fadeInTime;
			Base.sizeDelta = Vector3.one * port;
			Base.anchoredPosition = Vector3.Lerp (start3 , end3 , port);
			yield return 0;
		}

		Base.sizeDelta = Vector3.one;

		//up
		for (float i = 0f; i < time; i+=Time.deltaTime) {
			// Bobs up to 0.1 above the end point, with the first peak at i = 1 second, where
			// sin(i·π/2) = 1.
			Base.anchoredPosition = end3 + Vector3.up * 0.1f * Mathf.Sin( i * Mathf.PI/2f);
			yield return 0;
		}

		// The alpha fade and the shrink loop both take 0.25 seconds, so they end together.
		Icon.CrossFadeAlpha (0f , fadeOutTime , false);
		for (float i = 0f; i < fadeOutTime; i+=Time.deltaTime) {
			float port = i / fadeOutTime;
			Base.sizeDelta = Vector3.one * (1f - port);
			yield return 0;
		}

		Destroy (gameObject);
	}

	IEnumerator PlayCoro(Transform start , Vector3 offset , float time){
		// Uses the linked Transform's world x and y as the anchored position.
		Base.anchoredPosition = start.position + offset;
		Base.sizeDelta = Vector2.zero;

		float fadeInTime = 0.2f;
		float fadeOutTime = 0.5f;

		// Waits one frame before reading Alpha, so a SetAlpha call made right after Play still
		// sets the fade-in target.
		yield return 0;
		// Snaps alpha to 0 at once so the fade-in starts from transparent.
		Icon.CrossFadeAlpha (0f , 0f , false);
		Icon.CrossFadeAlpha (Alpha , fadeInTime, false);
		for (float i = 0f; i < fadeInTime; i += Time.deltaTime) {
			float port = i / fadeInTime;
			Base.sizeDelta = Vector3.one * port;
			// If the linked object is destroyed, the icon stops following and stays at its last
			// position.
			if (start != null) {
				Base.anchoredPosition = start.position + offset;
			}
			yield return 0;

		}
		Base.sizeDelta = Vector3.one;

		for (float i = 0f; i < time; i += Time.deltaTime) {
			if (start != null) {
				Base.anchoredPosition = start.position + offset;
			}
			yield return 0;
		}

		Icon.CrossFadeAlpha (0f , fadeOutTime , false);
		for (float i = 0f; i < fadeOutTime; i+=Time.deltaTime) {
			float port = i / fadeOutTime;
			if (start != null) {
				Base.anchoredPosition = start.position + offset;
			}
			Base.sizeDelta = Vector3.one * (1f - port);
			yield return 0;
		}

		Destroy (gameObject);
	}
}
