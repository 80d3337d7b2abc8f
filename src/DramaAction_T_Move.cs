/*
 * Walks the target to a view-relative point at depth MoveLayerDiff through its LoopMove, passing
 * the jump, facing and motion settings; Wait holds for MoveTime plus 0.1 seconds.
 */
using UnityEngine;
using System.Collections;

public class DramaAction_T_Move:DramaAction_Target{
	public Vector2 MoveTo   = new Vector2(0.5f, 0);
	public float MoveTime   =1;
	public float MoveLayerDiff=0;
	public bool isJump      = true;
	public bool isDirection = true;
	public string Motion    ="move";
	public float MoveStepPort=0.9f;
	public int MotionLoopTimes=1;

	public bool Wait = true;

	public override IEnumerator Action(){
		var pos = StageCamera.main.transform.position;
		pos -= (Vector3)(ViewInfo.ScreenWorldSize/2);
		// For example, a 16 by 10 view with MoveTo (0.5, 0) gives the view's centre x and 2 above
		// its bottom.
		pos += new Vector3(ViewInfo.ScreenWorldSize.x * MoveTo.x, 2 + (ViewInfo.ScreenWorldSize.y - 2)*MoveTo.y, 0);
		pos.z = MoveLayerDiff;
		ActionTarget.LoopMove( pos, isJump, MoveTime, isDirection , Motion, MoveStepPort, MotionLoopTimes);
		if(Wait){
			for(float i=0; i<MoveTime+0.1f; i+= Time.deltaTime){
				yield return 0;
			}
		}else{
			yield return 0;
		}
	}

	IEnumerator MotionLoop(){
		if(Motion!=string.Empty){
			// Splits MoveTime evenly over the loops; e.g. 1 second and 2 loops play Motion twice
			// for 0.5 each, then idle.
			var motionTime = MoveTime / MotionLoopTimes;
			for(int i=0; i<MotionLoopTimes; i++){
				ActionTarget.PlayAction (Motion, motionTime);
				for(float j=0; j<motionTime; j+=Time.deltaTime){
					yield return 0;
				}
			}
		}
		ActionTarget.PlayAction ("idle", 1);
	}
}
