/*
 * Plays a colour flash on one UI image. Any caller reaches it through the static Shine methods,
 * which forward to the instance stored in Awake. Each request is added to a list as a fading
 * ColorEvent. A single coroutine then adds up the colours of all live events into Solid every
 * frame, and disables the image once the list is empty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Effect_Shine : MonoBehaviour {
	/// <summary>
	/// Set only in Awake, so an Effect_Shine must have woken before any static Shine call.
	/// </summary>
	static Effect_Shine main;
	public UnityEngine.UI.Image Solid;
	List<ColorEvent> CELS = new List<ColorEvent>();
	List<ColorEvent> rm = new List<ColorEvent>();
	
	public class ColorEvent
	{
		public ColorEvent(float t, Color c, bool igt)
		{
			timeCount = time = t;
			color = c;
			isIgornTimeScale = igt;
		}
		
		public float time;
		public float timeCount;
		public Color color;
		public bool isIgornTimeScale;

		public Color colorClear
		{
			get{ 
				var c = color;
				c.a = 0f;
				return c;
			}
		}
	}

	void Awake()
	{
		main = this;
	}
	
	public static void Shine( Color c , float t)
	{
		// Without the extra flag the flash fades on scaled time, so it pauses when Time.timeScale
		// is zero.
		Shine(c, t, false);
	}
	
	public static void Shine( Color c , float t , bool isIgornTimeScale)
	{
		main.Play(t , c , isIgornTimeScale);
	}

	public static void HitShime( Color c )
	{
		Shine(c , 0.2f);
	}
	
	void Play(float time , Color c , bool isIgornTimeScale)
	{
		CELS.Add(new ColorEvent(time , c , isIgornTimeScale));
		// Running flashes keep their progress in CELS rather than in the coroutine, so restarting
		// loses none of them and leaves exactly one loop writing to Solid.
		StopAllCoroutines();
		StartCoroutine(PlayCoro());
	}
	
	IEnumerator PlayCoro()
	{
		Solid.enabled = true;
		while(CELS.Count > 0)
		{
			Color c = Color.clear;
			for(int i=0; i<CELS.Count; i++)
			{
				var ce = CELS[i];
				// The fraction falls from 1 to 0, so a 0.2 s flash is at half its colour's alpha
				// after 0.1 s. Colours are summed, so overlapping flashes add up.
				Color addColor = Color.Lerp(ce.colorClear, ce.color, ce.timeCount / ce.time);
				c += addColor;
				if(ce.isIgornTimeScale)
					ce.timeCount -= Time.unscaledDeltaTime;
				else
					ce.timeCount -= Time.deltaTime;
				if(ce.timeCount <= 0f)
					rm.Add(ce);
			}
			Solid.color = c;
			
			for(int i=0; i<rm.Count; i++)
				CELS.Remove(rm[i]);
			
			yield return 0;
		}
		Solid.enabled = false;
	}
}
