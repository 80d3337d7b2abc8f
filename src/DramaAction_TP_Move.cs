/*
 * Walks the living troop to a view-relative point at depth MoveLayerDiff, spread in a row
 * TroopLength wide, each unit on its own LoopMove. Wait holds for MoveTime plus 0.1 seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DramaAction_TP_Move:DramaAction_Troop{
	public Vector2 MoveTo   = new Vector2(0.5f, 0);
	public float MoveTime   =1;
	public float MoveLayerDiff=0;
	public bool isJump      = true;
	public bool isDirection = true;
	public string Motion    = "move";
	public float MoveStepPort=0.9f;
	public int MotionLoopTimes=1;
	public float TroopLength = 2;

	public bool Wait = true;

	public override IEnumerator Action(){
		var troop = Troops;
		var pos = StageCamera.main.transform.position;
		pos -= (Vector3)(ViewInfo.ScreenWorldSize/2);
		pos += new Vector3(ViewInfo.ScreenWorldSize.x * MoveTo.x, 2 + (ViewInfo.ScreenWorldSize.y - 2)*MoveTo.y, 0);
		pos.z = MoveLayerDiff;

		// A lone unit gets no spread; with 4 units and length 2, the targets fall at -1, -0.5, 0
		// and 0.5 from the point.
		float length = troop.Count==1 ? 0 :TroopLength;
		Vector3 start = pos + Vector3.left * (length/2);
		foreach(var i in troop){
			i.LoopMove( start, isJump, MoveTime, isDirection , Motion, MoveStepPort, MotionLoopTimes);
			start += Vector3.right * (length / troop.Count);
		}

		if(Wait){
			for(float i=0; i<MoveTime+0.1f; i+= Time.deltaTime){
				yield return 0;
			}
		}else{
			yield return 0;
		}
	}

}
