/*
 * Sets the target's gravity to SetGravity, then yields one frame.
 */
using UnityEngine;
using System.Collections;

public class DramaAction_T_Gravity:DramaAction_Target{

	public float SetGravity = -9.8f;

	public override IEnumerator Action(){
		ActionTarget.SetGravity (SetGravity);

		yield return 0;
	}
}
