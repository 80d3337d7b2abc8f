/*
 * Places the living troop at once in a row TroopLength wide, around either a view-relative point
 * or the world point MoveTo. Each unit keeps its own z, then the step yields a frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DramaAction_TP_Teleport:DramaAction_Troop{
	public enum MoveTypeEnum{CamPort, WorldPos}
	public MoveTypeEnum MoveType;
	public Vector2 MoveTo   = new Vector2(0.5f, 0);
	public float TroopLength = 2;

	public override IEnumerator Action(){
		var troop = Troops;
		var pos = StageCamera.main.transform.position;
		if(MoveType == MoveTypeEnum.CamPort ){
			pos -= (Vector3)ViewInfo.ScreenWorldSize/2;
			pos += new Vector3(ViewInfo.ScreenWorldSize.x * MoveTo.x, 2 + (ViewInfo.ScreenWorldSize.y - 2)*MoveTo.y, 0);
		}else{
			// This conversion sets z to 0, but the loop below restores each unit's own z.
			pos = MoveTo;
		}
			
		float length = troop.Count==1 ? 0 :TroopLength;
		Vector3 start = pos + Vector3.left * (length/2);
		foreach(var i in troop){
			start.z = i.Position.z;
			i.Position = start;
			start += Vector3.right * (length / troop.Count);
		}
		yield return 0;
	}

}
