/*
 * Music-note projectile that hops to its target and, on each hit, bounces again from where it is
 * with a lower jump, up to Count hits.
 */
using System;
using UnityEngine;

public class AttackProjection_Music : AttackProjection
{
    public int Count = 2;
    public float Jump = 3f;
    public float Change = 0.8f;
    public float time = 0.5f;
    public float Range = 1f;
	public override AttackProjection CreateAI(GameAI who, Vector3 start, Vector3 end, Damage dmg, float KonkBack, Vector3 addForce, GameUnitState AttachState, float AttachStateRate, bool isSpecialEfficacy, float triggerFactor)
	{
		AttackProjection attackProjection = base.CreateAI(who, start, end, dmg, KonkBack, addForce, AttachState, AttachStateRate, isSpecialEfficacy, triggerFactor);
		AttackProjection_Music music = attackProjection.GetComponent<AttackProjection_Music>();
        music.SpecialEfficacy = isSpecialEfficacy;
        music.TriggerFactor = triggerFactor;
		music.isImpactHit = this.isImpactHit;
		music.Move_Pj(end, this.Jump, this.time, true);
		music.StartCoroutine(music.CheckHit(this.time, end, addForce, AttachState));
		// The bounce state is copied from the prefab, so each launch starts with the prefab's
		// Count and Jump.
		music.Count = this.Count;
		music.Jump = this.Jump;
		music.time = this.time;
		return music;
	}

    protected override void OnHit(GameAI target, Vector3 addForce, GameUnitState AttachState)
    {
        // With Count 2 the first hit leaves 1 and bounces, with Jump going from 3 to 2.4 at Change
        // 0.8; the second hit leaves 0 and only deals damage.
        this.Count--;
        if (this.Count > 0)
        {
            // Stopping the coroutines halts the old flight, and the new CheckHit raises
            // checkHitRun so the loop that called this stops.
            this.StopAllCoroutines();
            Vector3 end = base.transform.position;
            end.y = 2f;
            // The next landing is at y 2, offset randomly within half of Range either side.
            end.x += UnityEngine.Random.Range(-this.Range / 2,this.Range/2);
            this.Jump *= this.Change;
            this.Move_Pj(end, this.Jump, this.time, true);
            this.StartCoroutine(this.CheckHit(this.time, end, addForce, AttachState));
        }

        if (this.MakeExplosion == null)
		{
			HitInfo hitInfo = HitInfo.Get(this.Who.Unit, target.Unit);
            for (int i = 0; i < this.Tags.Count; i++)
            {
                hitInfo.AddTag(this.Tags[i]);
            }
			hitInfo.KonkBack = this.KonkBack;
			hitInfo.damage = this.Dmg;
			hitInfo.isSkill = this.isSkill;
            hitInfo.AttachState = AttachState;
            hitInfo.AttachStateRate = this.StateRate;
            hitInfo.SpecialEfficacy = SpecialEfficacy;
            hitInfo.TriggerFactor = this.TriggerFactor;
			OnUnitGetHit.Main(hitInfo);
		}
		else
		{
            // The explosion uses a trigger factor of 1 and the shorter CreateAI overload, and the
            // projectile is not killed here.
            this.MakeExplosion.SetSpecialEfficacy(SpecialEfficacy, 1f);
			this.MakeExplosion.CreateAI(this.Who.Unit, base.transform.position, this.Dmg, this.KonkBack, addForce);
		}
    }
}
