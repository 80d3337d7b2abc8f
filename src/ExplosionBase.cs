/*
 * Base for pooled explosions: it spawns a copy on a depth layer and applies an instant circular
 * effect to the live AIs in range. The short CreateAI overloads fill in zero knockback, zero force
 * and no state, while the full one only spawns; subclasses override it to add damage, fields or
 * coroutines. CreateDamage checks each AI in GameAISystem.AIList by 2D distance, skips the
 * attacker's own group, and sends a HitInfo through OnUnitGetHit plus a push. SetSpecialEfficacy
 * sets options that CreateDamage clears when it ends, so it must come right before that call.
 */
using UnityEngine;

public class ExplosionBase : OPObject
{
    public bool isSkill = false;
    public bool OneTarget = false;
    public bool isBigImpact = false;
    protected bool SpecialEfficacy = false;
    public float Range = 1;
    /// <summary>
    /// Default depth for spawned explosions when LayerSetting is off.
    /// </summary>
    protected static float ExplosionLayer = -9.9f;

    [System.Serializable]
    public class SetLayer
    {
        public bool isSetLayer;
        public float Layer;
    }
    public SetLayer LayerSetting = new SetLayer();

    public AttributeLabels[] Tags = new AttributeLabels[0];

    /// <summary>
    /// Multiplies the attached state rate and is passed on in HitInfo; it is reset to 1 after each
    /// CreateDamage.
    /// </summary>
    protected float TriggerFactor = 1;

    public virtual GameObject CreateAI(TargetableObject who, Vector3 pos, Damage dmg)
    {
        return CreateAI(who, pos, dmg, 0, Vector3.zero);
    }
    public virtual GameObject CreateAI(TargetableObject who,Vector3 pos, Damage dmg, float konkback,Vector3 AddForce )
    {
        return CreateAI(who , pos, dmg, konkback, AddForce,null,0);
    }
    public virtual GameObject CreateAI(TargetableObject who, Vector3 pos, Damage dmg, float konkback, Vector3 AddForce, GameUnitState unitState, float unitStateRate)
    {
        GameObject g = GetGameObject( pos);
        return g;
    }

    /// <summary>
    /// Only z is overridden; x and y come from the caller.
    /// </summary>
    protected GameObject GetGameObject( Vector3 pos)
    {
        if (LayerSetting.isSetLayer)
        {
            pos.z = LayerSetting.Layer;
        }
        else
        {
            pos.z = ExplosionLayer;
        }
        return ObjectPool.Create(this.gameObject, pos);
    }

    public void SetSpecialEfficacy(bool effect, float triggerFactor)
    {
        this.SpecialEfficacy = effect;
        this.TriggerFactor = triggerFactor;
    }

    protected virtual void CreateDamage(TargetableObject who, Vector3 pos, Damage dmg, float konkback, Vector3 addForce, GameUnitState unitState, float unitStateRate)
    {
        for (int i = 0; i < GameAISystem.AIList.Count; i++)
        {
            GameAI ai = GameAISystem.AIList[i];
            if (ai == null)
            {
                continue;
            }
            if (!ai.isActiveAndEnabled)
            {
                continue;
            }
            if (ai.isDead)
            {
                continue;
            }
            // Vector2.Distance drops z, so the layer depth never affects range, and units exactly
            // at Range are included.
            if (Vector2.Distance(pos, ai.transform.position) <= Range)
            {
                // With no attacker, every unit in range is hit, whatever its group.
                if (who == null)
                {
                    HitInfo h = HitInfo.Get(null, ai.Unit);
                    h.AttachState = unitState;
                    h.AttachStateRate = unitStateRate * TriggerFactor;
                    h.KonkBack = konkback * 1;
                    h.damage = dmg;
                    h.isSkill = isSkill;
                    h.Effect_BigImpact = isBigImpact;
                    h.TriggerFactor = TriggerFactor;
                    h.SpecialEfficacy = SpecialEfficacy;

                    for (int j = 0; j < Tags.Length; j++)
                    {
                        h.AddTag(Tags[j]);
                    }

                    OnUnitGetHit.Main(h);

                    if (ai.pj != null)
                    {
                        ai.pj.AddForce(addForce, addForce.magnitude, addForce.magnitude, 1);
                    }
                }
                else
                {
                    // Units in the attacker's own group are skipped.
                    if (ai.Group != who.Group)
                    {
                        HitInfo h = HitInfo.Get(who, ai.Unit);
                        h.AttachState = unitState;
                        h.AttachStateRate = unitStateRate * TriggerFactor;
                        h.KonkBack = konkback * 1;
                        h.damage = dmg;
                        h.isSkill = isSkill;
                        h.Effect_BigImpact = isBigImpact;
                        h.TriggerFactor = TriggerFactor;
                        h.SpecialEfficacy = SpecialEfficacy;

                        for (int j = 0; j < Tags.Length; j++)
                        {
                            h.AddTag(Tags[j]);
                        }

                        OnUnitGetHit.Main(h);

                        if (ai.pj != null)
                        {
                            ai.pj.AddForce(addForce, addForce.magnitude, addForce.magnitude, 1);
                        }
                    }

                }
                // OneTarget stops after the first unit hit.
                if (OneTarget && (who == null || ai.Group != who.Group))
                {
                    break;
                }
            }
        }
        // Resets the one-time settings, so a later call without SetSpecialEfficacy uses the
        // defaults; ExplosionDot sets them again before each tick.
        SpecialEfficacy = false;
        TriggerFactor = 1;
    }

    /// <summary>
    /// Finds every active ExplosionBase in the scene, subclasses included, and calls Kill on each.
    /// </summary>
    public static void ClearAll()
    {
        ExplosionBase[] expObjs = FindObjectsOfType<ExplosionBase>();
        foreach (ExplosionBase item in expObjs)
        {
            item.Kill();
        }
    }
}
