/*
 * Shakes the stage camera for ShakeTime at ShakePower; with Wait the step lasts ShakeTime,
 * otherwise one frame.
 */
using UnityEngine;
using System.Collections;

public class DramaAction_N_Shake:DramaAction{

	public float ShakeTime = 1;
	public float ShakePower = 0.05f;
	public bool Wait;

	public override IEnumerator Action(){
		StageCamera.Shake (ShakeTime, ShakePower);
		if(Wait){
			for(float i=0; i<ShakeTime; i+= Time.deltaTime){
				yield return 0;
			}
		}else{
			yield return 0;
		}
	}
}
