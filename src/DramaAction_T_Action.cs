/*
 * Plays Motion on the target for PlayTime and, in a separate coroutine, restores its default
 * animation speed after PlayTime, whether or not Wait holds the step.
 */
using UnityEngine;
using System.Collections;

public class DramaAction_T_Action:DramaAction_Target{
	public string Motion = "idle";
	public float   PlayTime=0.5f;
	public bool Wait = true;

	public override IEnumerator Action(){
		ActionTarget.PlayAction (Motion, PlayTime);
		base.StartCoroutine (SpeedBack (PlayTime));
		if(Wait){
			for(float i=0; i<PlayTime; i+= Time.deltaTime){
				yield return 0;
			}
		}else{
			yield return 0;
		}
	}

	IEnumerator SpeedBack( float time ){
		for(float i=0; i<time; i+= Time.deltaTime){
			yield return 0;
		}
		ActionTarget.SetDefaulAnimationSpeed ();
	}


}
