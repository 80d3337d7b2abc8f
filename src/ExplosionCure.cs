/*
 * Healing explosion: it spawns on the explosion layer, applies a cure at once to live AIs within
 * Range that share the caster's group, and removes itself after LifeTime seconds. It fills the
 * same HitInfo fields as a damage explosion but sends them through OnUnitCure. It adds no push and
 * does not apply TriggerFactor.
 */
using UnityEngine;

public class ExplosionCure : ExplosionBase
{

    public float LifeTime = 1;
    private float LifeTimeCount;
    void Update()
    {
        LifeTimeCount += Time.deltaTime;
        if (LifeTimeCount > LifeTime)
        {
            Kill();
            // The counter is reset so a pooled copy starts its lifetime from zero when reused.
            LifeTimeCount = 0;
        }
    }

    public override GameObject CreateAI(TargetableObject who , Vector3 pos, Damage dmg, float konkback,Vector3 AddForce, GameUnitState unitState, float unitStateRate)
    {
        pos.z = ExplosionLayer;
        GameObject g = base.CreateAI(who, pos, dmg, konkback, AddForce, unitState, unitStateRate);
        CreateDamage(who, pos, dmg, konkback, AddForce, unitState, unitStateRate);
        return g; 
    }
    /// <summary>
    /// Same loop as the base version with the group test inverted: with an attacker only its own
    /// group is healed, and with none every unit in range is.
    /// </summary>
    protected override void CreateDamage(TargetableObject who, Vector3 pos, Damage dmg, float konkback, Vector3 addForce, GameUnitState unitState, float unitStateRate)
    {
        for (int i = 0; i < GameAISystem.AIList.Count; i++)
        {
            GameAI ai = GameAISystem.AIList[i];
            if(ai == null)
            {
                continue;
            }
            if(!ai.isActiveAndEnabled)
            {
                continue;
            }
            if(ai.isDead)
            {
                continue;
            }
            if(Vector2.Distance( pos , ai.transform.position) <= Range)
            {
                if(who == null)
                {
                   HitInfo h = HitInfo.Get(null, ai.Unit);
                    h.AttachState = unitState;
                    // The rate is not multiplied by TriggerFactor here, and BigImpact and
                    // TriggerFactor are left unset on the HitInfo.
                    h.AttachStateRate = unitStateRate;
                    h.KonkBack = konkback * 1;
                    h.damage = dmg;
                    h.isSkill = isSkill;
                    h.SpecialEfficacy = SpecialEfficacy;

                    for (int j = 0; j < Tags.Length; j++)
                    {
                        h.AddTag(Tags[j]);
                    }

                    OnUnitCure.Main(h);
                }
                else if (ai.Group == who.Group)
                {
                    HitInfo h = HitInfo.Get(who, ai.Unit);
                    h.AttachState = unitState;
                    h.AttachStateRate = unitStateRate;
                    h.KonkBack = konkback * 1;
                    h.damage = dmg;
                    h.isSkill = isSkill;
                    h.SpecialEfficacy = SpecialEfficacy;

                    for (int j = 0; j < Tags.Length; j++)
                    {
                        h.AddTag(Tags[j]);
                    }

                    OnUnitCure.Main(h);
                }
                // OneTarget stops after the first unit healed.
                if(OneTarget && (who == null || ai.Group == who.Group))
                {
                    break;
                }
            }
        }

        // Only SpecialEfficacy is reset; TriggerFactor keeps whatever SetSpecialEfficacy last set.
        SpecialEfficacy = false;
    }

}
