/*
 * Dash attack: it faces the target, pushes the unit toward it with a force scaled by DashRange and
 * the attack time, and a frame later gives the collision object the current targets and damage.
 */
using UnityEngine;
using System.Collections;

public class AIAttackDash : AIAttack {
	public ProjectionCollision AICollision;
	ProjectionCollision initCollision;
	public float DashRange = 10;
	public override void Attack (Vector3 target,float time) {
		// The facing direction is taken toward the target at height 2, but the push uses the
		// target at the unit's own height, so the force stays level.
		target.y = 2;
		Vector3 dash = target-transform.position;
		target.y = transform.position .y;
		projection.DoFace(dash);
		// With DashRange 10 and time 0.5 the two values passed are 10/0.5*2 = 40 and 10/0.25*2 =
		// 80.
		projection.AddForce(target-transform.position,DashRange/time*2,DashRange/time/time*2,time);
		SetCollision(time);
	}
	void SetCollision (float delayTime) {
		StartCoroutine(AssignTargetsAndDamage());
		AICollision.SetTransform(transform);
		Invoke("ReductionCollision",delayTime);
	}
	void ReductionCollision () {
	}
	private IEnumerator AssignTargetsAndDamage () {
		// AIFight calls SetTargets and SetDamage right after Attack returns, so waiting until the
		// end of the frame lets the collision get those new values.
		yield return new WaitForEndOfFrame();
		AICollision.SetTargets(Targets_Trs);
		AICollision.SetDamage(damage);
	}
}
