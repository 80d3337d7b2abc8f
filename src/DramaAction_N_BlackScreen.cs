/*
 * Starts a screen fade in or out over FadeTime; with Wait the step lasts FadeTime, otherwise one
 * frame. Only fade-ins are skippable, and TimeLength is zero when not waiting.
 */
using UnityEngine;
using System.Collections;

public class DramaAction_N_BlackScreen:DramaAction{

	public enum BalckType{FadeIN, FadeOUT}

	public BalckType Type;
	public float FadeTime=1;
	public bool Wait=true;

	public override IEnumerator Action(){
		if(Type==BalckType.FadeIN){
			ScreenEffect.FadeIn(FadeTime);
		}else{
			ScreenEffect.FadeOut(FadeTime);
		}

		if(Wait){
			for(float i=0; i<FadeTime; i+= Time.deltaTime){
				yield return 0;
			}
		}else{
			yield return 0;
		}
	}

	public override float TimeLength {
		get {
			return Wait? FadeTime : 0;
		}
	}
	public override bool Skipable {
		get {
			return Type == BalckType.FadeIN;
		}
	}

}
