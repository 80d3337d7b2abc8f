/*
 * Pauses the drama for one frame, then WiatTime seconds.
 */
using UnityEngine;
using System.Collections;

public class DramaAction_N_Wait:DramaAction{

	public float WiatTime=1;

	public override IEnumerator Action(){
		yield return 0;
		for(float i=0; i<WiatTime; i+= Time.deltaTime){
			yield return 0;
		}
	}
}
