/*
 * Pans the stage camera sideways over MoveTime in its own coroutine, either by MoveX or to world x
 * MoveX, keeping its y and z. With WaitMove the step lasts MoveTime; without it, the step ends at
 * once.
 */
using UnityEngine;
using System.Collections;

public class DramaAction_N_MoveCam:DramaAction{

	public enum MoveType{offset, toPos}

	public MoveType moveType;
		
	public float MoveX;
	public float MoveTime=1;
	public bool WaitMove=true;

	public override IEnumerator Action(){
		base.StartCoroutine (Move ());
		if(WaitMove){
			for(float i=0; i<MoveTime; i+= Time.deltaTime){
				yield return 0;
			}
		}
	}

	IEnumerator Move(){

		var cam = StageCamera.main.transform;
		Vector3 start = cam.position;
		Vector3 end = Vector3.zero;

		switch(moveType){
		case MoveType.offset:
			end = start + Vector3.right * MoveX;
			break;
		case MoveType.toPos:
			end = Vector3.right * MoveX;
			break;
		}
		end.y = start.y;
		end.z = start.z;

		for(float i=0; i<MoveTime; i+=Time.deltaTime){
			StageCamera.MoveTo ( Vector3.Lerp(start, end, i/MoveTime));
			yield return 0;
		}
		// Sets the exact end, since the frame loop stops before i/MoveTime reaches 1.
		StageCamera.MoveTo (end);
	}

	public override float TimeLength {
		get {
			return WaitMove? MoveTime : 0;
		}
	}
}
