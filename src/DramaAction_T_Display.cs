/*
 * Shows or hides the target by isDisplay, then yields one frame.
 */
using UnityEngine;
using System.Collections;

public class DramaAction_T_Display:DramaAction_Target{
	public bool isDisplay;

	public override IEnumerator Action(){
		ActionTarget.SetDisplay (isDisplay);

		yield return 0;
	}
}
