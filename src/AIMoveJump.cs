/*
 * Moves the unit in hops toward a direction and plays the walk animation for the length of each
 * hop.
 */
using UnityEngine;

public class AIMoveJump : AIMove {
	public float JumpHeight = 1;
	public float JumpTimeScale = 0.5f;
	public override void Move(Vector3 target, float time) {
		Vector3 dash = target-transform.position;
		projection.DoFace(dash);
		// The target only sets the facing. The hop length is MoveSpeed × time × JumpTimeScale, for
		// example 4 × 1 × 0.5 = 2 units.
		projection.Move(transform.position+projection.FaceForward*MoveSpeed*time*JumpTimeScale,JumpHeight,time*JumpTimeScale);
		GetComponent<Animator>().SetBool("Walk",true);
		// A hop of 0.5 seconds gives animator speed 2.
		GetComponent<Animator>().speed = 1/(time*JumpTimeScale);
		Invoke("EndWalk",time*JumpTimeScale);
	}
	void EndWalk(){
		if(!gameObject.activeInHierarchy)return;
		GetComponent<Animator>().SetBool("Walk",false);
	}
}
