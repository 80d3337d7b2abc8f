/*
 * Drama step that makes the target actor hop in place when Jump is set, then shows a localized
 * story line in a bubble above it. Under WaitClick it ignores input for 0.25 s, then waits up to
 * 15 s for any key before fading the bubble out.
 */
using UnityEngine;
using System;
using System.Collections;

public class DramaAction_T_Talk : DramaAction_Target
{
	public int TalkDataNumber;

	public bool Jump = true;
	public bool WaitClick = true;
	public float TalkStayTime = 2;
	public Vector2 BubblePos = new Vector2(0.5f,0.75f);

	public override IEnumerator Action ()
	{
		DramaActor actor = ActionTarget;

		if (Jump) {
			actor.Move(actor.Position,true,0.5f,false);
		}

		// The last argument is 0 under WaitClick, since the bubble is then faded out below;
		// otherwise it is TalkStayTime.
		GameTalkBubbleSub script = GameTalkBubble.Play(Language.GetStoryText(TalkDataNumber) ,350,actor.Position+Vector3.up,BubblePos, WaitClick?0:TalkStayTime);

		if (WaitClick) {
			float time;

			for (time = 0 ; time < 0.25f ; time+=Time.deltaTime) {
				yield return 0;
			}
			for (time = 0 ; time < 15 ; time+=Time.deltaTime) {
				yield return 0;
				if(Input.anyKeyDown) time = 15;
			}
			script.FadeOut();
		}else{
			yield return 0;
		}
	}
}
