/*
 * Shows narration text AsideNum in a bubble at the bottom centre of the view, waits half a second,
 * then holds it up to 15 seconds or until any key is pressed, and fades it out.
 */
using UnityEngine;
using System.Collections;

public class DramaAction_N_Aside:DramaAction{

	public int AsideNum;

	public override IEnumerator Action(){
		GameTalkBubbleSub sub = GameTalkBubble.Play(
			Language.GetStoryText(AsideNum),
			750,
			StageCamera.main.transform.position - Vector3.up * (ViewInfo.ScreenWorldSize.y/2)
			,new Vector2(0.5f,0.05f)
			,0);
		sub.SetColor (Color.clear);

		for(float i=0; i<0.25f; i+=Time.deltaTime){
			yield return 0;
		}

		for(float i=0; i<0.25f; i+=Time.deltaTime){
			yield return 0;
		}

		for(float i=0; i<15; i+=Time.deltaTime){
			yield return 0;
			if(Input.anyKeyDown){
				i=15;
			}
		}
		sub.FadeOut ();
	}
}
