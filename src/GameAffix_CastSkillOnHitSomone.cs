/*
 * An affix that may cast a skill when its holder lands a hit. Values[0] is the base chance,
 * Values[1] the power, and later values fill the SetField names.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 击中时施放技能
/// </summary>
public class GameAffix_CastSkillOnHitSomone : GameAffix
{
    public SkillEvent skill;
    public float CD = 1f;
    /// <summary>
    /// Lives on the shared definition, so every instance linking to it shares one cooldown; it is
    /// reset at stage start.
    /// </summary>
    float FinalTime;
    public List<string> SetField = new List<string>();

    float Rate(GameAffixInstance instance)
    {
        return instance.Values[0];
    }
    float Power(GameAffixInstance instance)
    {
        return instance.Values[1];
    }

    public override void OnStageStart(GameUnitValue val, GameAffixInstance instance)
    {
        FinalTime = 0;
    }
    public override void OnThisHitSomeone(HitInfo hit, GameAffixInstance instance)
    {
        if (MainData.time - FinalTime < CD) { return; }
        // Example: base chance 0.3 with TriggerFactor 0.5 gives a 15% chance.
        float rate = Rate(instance) * hit.TriggerFactor;
        if (Random.Range(0f, 1f) < rate)
        {
            FinalTime = MainData.time;
            OnSkillCast.Main(hit.Who.Value, skill, Power(instance), GetValueTavle(instance));
        }
    }

    //获取技能参数
    Dictionary<string, float> GetValueTavle(GameAffixInstance instance)
    {
        Dictionary<string, float> table = new Dictionary<string, float>();
        // Starts at 2 because the first two values are the chance and the power.
        int index = 2;
        foreach (var f in SetField)
        {
            table[f] = instance.Values[index];
            index++;
        }
        return table;
    }
}
