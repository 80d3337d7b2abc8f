/*
 * Static front for one drama picture. The instance that runs Start becomes main, and the static
 * calls fade its Image in or out by coroutine. Close stops any running fade and hides the image at
 * once.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class DramaImage : MonoBehaviour
{
	public Image Pic;
	public static DramaImage main;

	void Start()
	{
		main = this;
		Vector3 pos = transform.position;
		pos.z = -55;
		transform.position = pos;
	}

	public static void Close()
	{
		main.StopAllCoroutines ();
		main.Pic.enabled = false;
	}

	public static void FadeIn(float time,Sprite texture)
	{
		main.StartCoroutine (main.MonoFadeIn(time,texture));
	}

	public static void FadeOut(float time)
	{
		main.StartCoroutine (main.MonoFadeOut(time));
	}

	public static void SetSize(Vector2 size)
	{
		main.Pic.rectTransform.sizeDelta = size;
	}

	IEnumerator MonoFadeIn(float time,Sprite texture)
	{
		Pic.sprite = texture;
		main.Pic.enabled = true;
		// Alpha rises linearly from 0, then the colour is snapped to opaque white after the loop.
		for (float i = 0; i < time ; i += Time.deltaTime)
		{
			float port = i/time;
			Color c = new Color(1,1,1,port);
			Pic.color = c;
			yield return 0;
		}
		Pic.color = Color.white;
	}

	IEnumerator MonoFadeOut(float time)
	{
		for (float i = 0; i < time ; i += Time.deltaTime)
		{
			float port = 1-(i/time);
			Color c = new Color(1,1,1,port);
			Pic.color = c;
			yield return 0;
		}
		// Ends clear and disabled, so a later FadeIn starts from a hidden image.
		Pic.color = Color.clear;
		main.Pic.enabled = false;
	}
}
