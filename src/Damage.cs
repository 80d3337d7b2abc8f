/*
 * Damage range with random rolling, optionally taken from the hero's total damage, plus operators
 * that build new ranges without changing their operands.
 */
using System;
using UnityEngine;

[Serializable]
public class Damage{
    public float Min;
    public float Max;

    /// <summary>
    /// When set, GetDamage ignores Min and Max and rolls from the hero's TotalDamage times
    /// ReferHeroScale.
    /// </summary>
    public bool ReferHero;
    public float ReferHeroScale = 1;

    public Damage(float min, float max)
    {
        Max = max;
        Min = min;
    }

    public float Mean
    {
        get
        {
            return (Min + Max) / 2;
        }
    }
    public float GetDamage()
    {
        if (!ReferHero)
        {
            // An inverted range returns Min instead of rolling; float Random.Range includes both
            // ends.
            if (Max < Min)
            {
                return Min;
            }
            return UnityEngine.Random.Range(Min, Max);
        }
        else
        {
            // The scaled value is a clone with ReferHero false, so the recursive call rolls its
            // range and stops there.
            Damage r = AllyUnit.Hero.Value.TotalDamage * ReferHeroScale;
            return r.GetDamage();
        }
    }

    /// <summary>
    /// Copies only Min and Max; ReferHero and ReferHeroScale fall back to false and 1.
    /// </summary>
    public Damage Clone()
    {
        Damage clone = new Damage(Min, Max);
        return clone;
    }

    public string DamageString
    {
        get
        {
            // One decimal place, e.g. 12.34 and 20 give "12.3~20".
            return Mathf.Round(Min * 10)/10 +"~"+Mathf.Round(Max*10)/10;
        }
    }

    public static Damage operator*(Damage a, float b)
    {
        Damage clone = a.Clone();

        clone.Max *= b;
        clone.Min *= b;
        return clone;
    }

    /// <summary>
    /// Adds the bounds separately; the result takes neither side's ReferHero settings.
    /// </summary>
    public static Damage operator +(Damage a, Damage b)
    {
        Damage clone = a.Clone();

        clone.Max += b.Max;
        clone.Min += b.Min;
        return clone;
    }
}
