/*
 * Drama step that instantly moves the target actor, keeping its own depth, either to a fraction of
 * the camera view or to a world position.
 */
using UnityEngine;
using System;
using System.Collections;

public class DramaAction_T_Teleport : DramaAction_Target
{
	public MoveTypeEnum MoveType = MoveTypeEnum.CamPort;
	public Vector2 MoveTo = new Vector2(0.5f,0f);

	public override IEnumerator Action ()
	{
		Vector3 pos = StageCamera.main.transform.position;

		if (MoveType == MoveTypeEnum.CamPort) {
			// Shifts from the camera centre to the bottom-left corner of the view.
			pos -= (Vector3)ViewInfo.ScreenWorldSize/2.0f;
			// x spans the full view width, and y starts 2 units up and spans the rest of the
			// height, so the default (0.5, 0) lands mid-screen, 2 units above the bottom.
			pos += new Vector3(ViewInfo.ScreenWorldSize.x*MoveTo.x,2+((ViewInfo.ScreenWorldSize.y-2)*MoveTo.y),0);
		}else{
			pos = MoveTo;
		}

		pos.z = ActionTarget.Position.z;
		ActionTarget.Position = pos;
		yield return 0;
	}

	public enum MoveTypeEnum{
		CamPort,
		WorldPos,
	}
}
