/*
 * Fades the target's alpha from AlphaStart to AlphaEnd over PlayTime; Wait holds 0.1 seconds
 * longer than the fade.
 */
using UnityEngine;
using System.Collections;

public class DramaAction_T_Alpha:DramaAction_Target{

	public float AlphaStart=1;
	public float AlphaEnd=0;
	public float PlayTime=1;
	public bool Wait =true;

	public override IEnumerator Action(){
		ActionTarget.AlphaFade( AlphaStart, AlphaEnd, PlayTime);
		if(Wait){
			for(float i=0; i<PlayTime+0.1f; i+= Time.deltaTime){
				yield return 0;
			}
		}
	}
}
