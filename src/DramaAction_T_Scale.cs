/*
 * Scales the target from ScaleStart to ScaleEnd over PlayTime, passing absolute through; Wait
 * holds 0.1 seconds longer than the scaling.
 */
using UnityEngine;
using System.Collections;

public class DramaAction_T_Scale:DramaAction_Target{

	public bool absolute = false;

	public float ScaleStart=1;
	public float ScaleEnd=1;
	public float PlayTime=1;
	public bool Wait=true;

	public override IEnumerator Action(){
		ActionTarget.ScaleFade( ScaleStart, ScaleEnd, PlayTime, absolute);
		if(Wait){
			for(float i=0; i<PlayTime+0.1f; i+= Time.deltaTime){
				yield return 0;
			}
		}
	}
}
