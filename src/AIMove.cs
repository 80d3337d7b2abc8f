/*
 * Base for movement behaviours. AIFight and AIIdle call Move on every AIMove on the object, and
 * this base version does nothing.
 */
using UnityEngine;

public class AIMove : AIBehaviour {
	public float MoveSpeed;
	public virtual void Move (Vector3 target,float time) {
	}
}
