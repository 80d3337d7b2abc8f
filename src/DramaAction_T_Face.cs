/*
 * Sets the target's face to Face, then waits WaitTime, or one frame when Wait is off.
 */
using UnityEngine;
using System.Collections;

public class DramaAction_T_Face:DramaAction_Target{
	public string Face = "Base";

	public float WaitTime = 0.25f;
	public bool Wait = true;
	public override IEnumerator Action(){
		ActionTarget.Face (Face);
		if(Wait){
			for(float i=0; i<WaitTime; i+= Time.deltaTime){
				yield return 0;
			}
		}else{
			yield return 0;
		}
	}
}
