/*
 * Casts a skill event with optional field overrides. Names in Dic are matched to public int or
 * float fields of the skill instance, and the originals are saved into the shared static Init.
 * Power is scaled, DoEvent runs, and then the originals are written back. SetSkillPower sets a
 * multiplier that lasts for one cast only, since Main resets it to 1 afterwards.
 */
using UnityEngine;
using System.Collections.Generic;

public class OnSkillCast
{
    static Dictionary<string, float> Init = new Dictionary<string, float>();
    static Dictionary<string, float> DicEmpty = new Dictionary<string, float>();

    static float SkillPower = 1f;

    public static void SetSkillPower(float power)
    {
        SkillPower = power;
    }

    public static void Main(GameUnitValue who, SkillEvent skill, float power)
    {
        Main(who, skill, power, DicEmpty);
    }

    public static void Main(GameUnitValue who, SkillEvent skill, float power, Dictionary<string, float> Dic)
    {
        Init.Clear();
        // A null caster returns here, before SkillPower is reset, so a pending multiplier carries
        // over to the next cast.
        if (who == null) return;
        SetValue(skill, Dic, true);

        // Example: power 2, TotalSkillPower 0.5 and SkillPower 1 give 2 × 1.5 = 3.
        power = power * (1 + who.TotalSkillPower * SkillPower);

        if (who.Group == "Ally" && who.Team != null)
        {
            if (who.Team == AllyTeam.Hero)
            {
                power *= Technology.Hero_SynchronizationSouls;
                InformationCollectionSystem.Collection("HeroUsingSkill", 1);
            }
            else
                InformationCollectionSystem.Collection("TroopsUsingSkill", 1);
        }

        skill.Instance.DoEvent(who, power);

        // Restores from Init with backup off, so Init is not written to while it is being
        // iterated.
        SetValue(skill, Init, false);
        SkillPower = 1f;
    }

    static void SetValue(SkillEvent skill, Dictionary<string, float> valueSetting, bool backup)
    {
        // An empty dictionary skips reflection, which makes the default no-override call cheap.
        if (valueSetting.Count == 0) return;

        skill = skill.Instance;

        var t = skill.GetType();
        var fs = t.GetFields();

        foreach (var f in fs)
        {
            foreach (var pair in valueSetting)
            {
                if (pair.Key == f.Name)
                {
                    float val = pair.Value;

                    if (f.FieldType == typeof(int))
                    {
                        // Int fields receive the value truncated, so 2.7 becomes 2.
                        if (backup) Init[f.Name] = (int)f.GetValue(skill);
                        f.SetValue(skill, (int)val);
                    }
                    else if (f.FieldType == typeof(float))
                    {
                        if (backup) Init[f.Name] = (float)f.GetValue(skill);
                        f.SetValue(skill, val);
                    }
                    else
                    {
                        // A matching field of any other type is logged and left unchanged.
                        Debug.LogWarning("StateSetWarning");
                    }

                    break;
                }
            }
        }
    }
}
