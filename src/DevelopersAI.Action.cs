/*
 * Runs one timed step for a character, once Init has supplied its start position, projection and
 * animator. Action starts the move and the animation side by side, turns the character left or
 * right, and lasts PlayTime seconds.
 */
using UnityEngine;
using System.Collections;

public class DevelopersAI_Action : MonoBehaviour {

	public string Motion;
	public Vector3 Offest;
	public float PlayTime;

	public float MovePort;

	public enum LookAt{ left=0, right }
	public LookAt Look;
	public float Jump;

	public int MotionCount=1;

	Vector3 initPos;
	Projection PJ;
	Animator ANI;
	public void Init(Vector3 initpos, Projection pj, Animator ani){
		this.initPos=initpos;
		this.PJ=pj;
		this.ANI=ani;
	}

	public virtual IEnumerator Action(){
		StartCoroutine( Move() );
		StartCoroutine( MotionPlay () );
		PJ.DoFace ( Look == LookAt.left ? Vector3.left : Vector3.right );


		for(float i=0; i<PlayTime; i+=Time.deltaTime){
			yield return 0;
		}
	}

	IEnumerator Move(){
		// For example, PlayTime 2 and MovePort 0.25 give a 0.5 second wait, then a 1.5 second
		// move.
		var wait   = PlayTime * MovePort;
		var time   =PlayTime * (1-MovePort);
		for(float i=0; i<wait; i+=Time.deltaTime){
			yield return 0;
		}

		PJ.Move_Pj (initPos + Offest, Jump, time, false);
	}

	IEnumerator MotionPlay(){
		MotionCount = Mathf.Max (MotionCount, 1);

		for(int i=0; i<MotionCount; i++){
			ANI.CrossFade( Motion, PlayTime * 0.1f );
			// Fits MotionCount plays into PlayTime, about 5% fast; e.g. PlayTime 2, MotionCount 2
			// gives speed 1.05.
			ANI.speed = 1 / PlayTime * MotionCount * 1.05f;
			for(float j=0; j<PlayTime/MotionCount; j+=Time.deltaTime){
				yield return 0;
			}
		}
	}
}
