/*
 * Ice projectile that grows at its start point for a random time, then is pushed along the
 * start-to-end direction and tests for hits.
 */
using System;
using System.Collections;
using UnityEngine;

public class AttackProjection_Ice : AttackProjection
{
	public float ProjectSpeed = 10f;	
	public float CreateTime = 0.5f;	
	public float CreateTimeMax = 0.5f;

	public override AttackProjection CreateAI(GameAI who, Vector3 start, Vector3 end, Damage dmg, float KonkBack, Vector3 AddForce, GameUnitState AttachState, float AttachStateRate, bool isSpecialEfficacy, float triggerFactor)
	{
		AttackProjection attackProjection = base.CreateAI(who, start, end, dmg, KonkBack, AddForce, AttachState, AttachStateRate, isSpecialEfficacy, triggerFactor);
		// Both points are placed at z -9.9.
		end.z = (start.z = -9.9f);
		AttackProjection_Ice component = attackProjection.GetComponent<AttackProjection_Ice>();
		component.isImpactHit = this.isImpactHit;
        component.SpecialEfficacy = isSpecialEfficacy;
        component.TriggerFactor = triggerFactor;
		component.LifeTime = 0f;
		component.StartCoroutine(component.CreateIce(start, end, AddForce, AttachState));
		return component;
	}
	
	private IEnumerator CreateIce(Vector3 start, Vector3 end, Vector3 addForce, GameUnitState AttachState)
	{
		this.sprite.enabled = true;
		// Growth lasts a random time between CreateTime and CreateTimeMax.
		float createTime = UnityEngine.Random.Range(this.CreateTime, this.CreateTimeMax);
		float count = 0f;
		while (count < createTime)
		{
			this.DoFaceAngle(start - end);
			base.transform.localScale = Vector3.one * (count / createTime);
			yield return 0;
			count += Time.deltaTime;
		}
		base.transform.localScale = Vector3.one;
		Vector3 force = end - start;
		force.z = 0f;
		// Flight time does not depend on distance: a ProjectSpeed of 10 gives 2 s.
		float time = 20f / this.ProjectSpeed;
		base.AddForce(force, this.ProjectSpeed, 0f, time);
		base.StartCoroutine(base.CheckHit(time, end, addForce, AttachState));
		yield break;
	}
}
