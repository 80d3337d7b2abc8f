/*
 * Damage-over-time field: spawns at height 2 and applies area damage HitCount times, HitCycleTime
 * seconds apart, with dmg scaled by DamageScale. CreateAI copies the calling object's
 * special-efficacy settings onto the spawned copy. It also shakes the camera once when both shake
 * values are positive, and starts HitCycle there. HitCycle plays the particle system during the
 * ticks, stops it, waits EndDelDealy and calls Kill.
 */
using UnityEngine;
using System.Collections;

public class ExplosionDot : ExplosionBase
{

    public float ShakeTime;
    public float ShakePower;
    public float DamageScale = 1;
    public int HitCount = 4;
    public float HitCycleTime = 0.5f;
    public float EndDelDealy = 1;

    public override GameObject CreateAI(TargetableObject who, Vector3 pos, Damage dmg, float konkback, Vector3 AddForce, GameUnitState unitState, float unitStateRate)
    {
        pos.y = 2;
        GameObject g = base.CreateAI(who, pos, dmg, konkback, AddForce, unitState, unitStateRate);
        ExplosionDot c = g.GetComponent<ExplosionDot>();

        // Carries over the settings set on the calling object, which the copy would not otherwise
        // have.
        c.SetSpecialEfficacy(SpecialEfficacy, TriggerFactor);

        if (Mathf.Min(ShakeTime, ShakePower) > 0)
        {
            StageCamera.Shake(ShakeTime, ShakePower);
        }
        c.StartCoroutine(c.HitCycle(who, pos, dmg, konkback, AddForce, unitState, unitStateRate));

        return g;
    }


    IEnumerator HitCycle(TargetableObject who, Vector3 pos, Damage dmg, float konkback, Vector3 AddForce, GameUnitState unitState, float unitStateRate)
    {
        // operator* returns a new Damage, so the caller's object is unchanged; e.g. 10~20 with
        // DamageScale 0.5 gives 5~10 each tick.
        dmg *= DamageScale;

        // Saved because CreateDamage resets both fields; they are set again before every tick so
        // each tick uses the same values.
        bool specalEffect = this.SpecialEfficacy;
        float triggetFactroy = this.TriggerFactor;

        ParticleSystem particle = GetComponent<ParticleSystem>();
        particle.Play();
        for (int i = 0; i < HitCount; i++)
        {
            // Shakes on every tick without the positive check used in CreateAI.
            StageCamera.Shake(ShakeTime, ShakePower);

            SetSpecialEfficacy(specalEffect, triggetFactroy);
            CreateDamage(who, pos, dmg, konkback, AddForce, unitState, unitStateRate);
            // The wait follows every tick, the last one too; e.g. 4 ticks at 0.5 s keep the
            // particles playing for 2 s.
            for (float j = 0; j < HitCycleTime; j += Time.deltaTime)
            {
                yield return 0;
            }
        }
        particle.Stop();
        for (float i = 0; i < EndDelDealy; i += Time.deltaTime)
        {
            yield return 0;
        }
        Kill();
    }
}
