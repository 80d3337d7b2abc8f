/*
 * Sizes the drama image, then fades texture in or fades the image out over DisplayTime;
 * WaitDisplay holds the step for DisplayTime, otherwise one frame.
 */
using UnityEngine;
using System.Collections;

public class DramaAction_N_Texture:DramaAction{

	public Sprite texture;
	public enum PlayType{FadeIn, FadeOut}
	public PlayType playType;
	public Vector2 size = new Vector2(300,300);
	public float  DisplayTime=1;
	public bool   WaitDisplay=true;

	public override IEnumerator Action(){

		// Size is set for both cases, though fade-out takes no texture.
		DramaImage.SetSize (size);

		switch(playType){
		case PlayType.FadeIn:
			DramaImage.FadeIn (DisplayTime, texture);
			break;
		case PlayType.FadeOut:
			DramaImage.FadeOut (DisplayTime);
			break;
		}
		if(WaitDisplay){
			for(float i=0; i<DisplayTime; i+= Time.deltaTime){
				yield return 0;
			}
		}else{
			yield return 0;
		}
	}
}
