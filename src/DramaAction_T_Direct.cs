/*
 * Turns the target to face left or right, then waits WaitTime, or one frame when Wait is off.
 */
using UnityEngine;
using System.Collections;

public class DramaAction_T_Direct:DramaAction_Target{
	public enum Dir{Left, Right}
	public Dir Direction;

	public float WaitTime = 0.2f;
	public bool Wait = true;
	public override IEnumerator Action(){
		ActionTarget.Dir (Direction==Dir.Right? Vector3.right: Vector3.left);

		if(Wait){
			for(float i=0; i<WaitTime; i+= Time.deltaTime){
				yield return 0;
			}
		}else{
			yield return 0;
		}
	}
}
