/*
 * Projectile that jumps in an arc to its target point; the arc height shrinks as distance grows,
 * and hit checks run for the jump time.
 */
using System;
using UnityEngine;

public class AttackProjection_Jump : AttackProjection
{
	public float ProjectSpeed = 10f;
	public float JumpHeightNear = 3f;
    public float JumpHeightFar = 1f;
    public float JumpDistanceNear = 1f;
	public float JumpDistanceFar = 16f;
    public float JumpScaleMax = 0.9f;
    /// <summary>
    /// The two scale fields are passed to Random.Range in the order JumpScaleMax, JumpScaleMin.
    /// </summary>
    public float JumpScaleMin = 1.1f;
	public float TimeMin = 0.5f;
    public override AttackProjection CreateAI(GameAI who, Vector3 start, Vector3 end, Damage dmg, float KonkBack, Vector3 addForce, GameUnitState AttachState, float AttachStateRate, bool isSpecialEfficacy, float triggerFactor)
	{
		AttackProjection attackProjection = base.CreateAI(who, start, end, dmg, KonkBack, addForce, AttachState, AttachStateRate, isSpecialEfficacy, triggerFactor);
		end.z = (start.z = -9.9f);
		AttackProjection_Jump component = attackProjection.GetComponent<AttackProjection_Jump>();
		component.isImpactHit = this.isImpactHit;
        component.SpecialEfficacy = isSpecialEfficacy;
        component.TriggerFactor = triggerFactor;
		component.LifeTime = 0f;
        if (end.y > 3f)
        {
            // For a high target the landing x is mirrored past the end point (start x 0, end x 4
            // gives 8), the arc height is the rise from start to end, and the landing y is 2.
            end.x = end.x - start.x + end.x;
            float height = end.y - start.y;
            end.y = 2;
            float distance = Vector2.Distance(start, end);
            // Jump time is at least TimeMin.
            float time = Mathf.Max(this.TimeMin, distance / this.ProjectSpeed);
            component.StartCoroutine(component.CheckHit(time, end, addForce, AttachState));
            component.Move_Pj(end, height, time, true);
        }
        else
        {
            float distance = Vector2.Distance(start, end);
            float time = Mathf.Max(this.TimeMin, distance / this.ProjectSpeed);
            // Distance is clamped and normalised: with near 1, far 16 and distance 8.5, scale1 is
            // 0.5, so the height is Lerp(3, 1, 0.5) = 2 times a random factor.
            float scale1=(Mathf.Clamp(distance,this.JumpDistanceNear,this.JumpDistanceFar)-this.JumpDistanceNear)/(this.JumpDistanceFar-this.JumpDistanceNear);
            float jumpheight=Mathf.Lerp(this.JumpHeightNear,this.JumpHeightFar,scale1)*UnityEngine.Random.Range(JumpScaleMax,JumpScaleMin);
            component.StartCoroutine(component.CheckHit(time, end, addForce, AttachState));
            component.Move_Pj(end,jumpheight , time, true);
        }
		return component;
	}
	/// <summary>
	/// Empty override, so the base fade-out never runs for this projectile.
	/// </summary>
	protected override void FadeOutUpdate()
	{
	}
}
