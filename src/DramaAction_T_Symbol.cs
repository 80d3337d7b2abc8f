/*
 * Calls the target's Move to its own place with the flag true over 0.2 seconds, and plays Icon
 * from half a unit above the target up to offset for DisplayTime. Wait holds 0.2 seconds longer.
 */
using UnityEngine;
using System.Collections;

public class DramaAction_T_Symbol:DramaAction_Target{

	public Sprite Icon;
	public Vector2 offset = Vector3.up * 2.1f;
	public float DisplayTime = 2;
	public bool Wait = true;

	public override IEnumerator Action(){
		var pos = (Vector2)ActionTarget.Position;

		ActionTarget.Move ( ActionTarget.Position, true, 0.2f, false);

		TipSymbolManager.Play (Icon , pos + Vector2.up * 0.5f, pos + offset, DisplayTime);
		if (Wait){
			for (float i = 0; i < DisplayTime + 0.2f; i+= Time.deltaTime){
				yield return 0;
			} 
		}else {
			yield return 0;
		}
	}
}
