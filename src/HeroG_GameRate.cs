/*
 * Exposes designer-set odds through static accessors that find the scene instance on first use and
 * cache it. Affix counts, affix levels and socket counts are drawn through WeightDice, with each
 * array index added as an outcome and its value as the weight. A context-menu action rescales the
 * weight arrays so that each one sums to 100.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class HeroG_GameRate : MonoBehaviour
{
    public AffixRate ArmsStrengt;
    public AffixRate EquipStrengt;
    public float[] ArmsSocketRate = new float[3] { 6, 3, 1 };
    public float _StoreAppearOnKillBoss = .5f;
    public float _StoreSetEquipRate = .01f;
    static HeroG_GameRate _m;
    /// <summary>
    /// FindObjectOfType runs only while the cached instance is null. After the first successful
    /// lookup, every accessor reuses the cache.
    /// </summary>
    static HeroG_GameRate main
    {
        get
        {
            if (_m == null)
            {
                _m = FindObjectOfType<HeroG_GameRate>();
            }
            return _m;
        }
    }

    public static AffixRate MainArmsStrengt
    {
        get { return main.ArmsStrengt; }
    }
    public static int GetEquipAffixCount()
    {
        return main.EquipStrengt.GetCount();
    }
    public static int GetEquipAffixLevel()
    {
        return main.EquipStrengt.GetLevel();
    }

    /// <summary>
    /// Returns an index into ArmsSocketRate. With the default weights 6, 3 and 1, index 0 carries
    /// the largest weight.
    /// </summary>
    public static int GetArmsSocket()
    {
        return AffixRate.NumDice(main.ArmsSocketRate);
    }

    public static float StoreAppearOnKillBoss { get { return main._StoreAppearOnKillBoss; } }
    public static float StoreEquipRate() { return main._StoreSetEquipRate; }
    

    [ContextMenu("Normalize")]
    public void Normalize() 
    {
        NormalizeArr(ArmsStrengt.AffixCountWeight);
        NormalizeArr(ArmsStrengt.AffixLevelWeight);

        NormalizeArr(EquipStrengt.AffixCountWeight);
        NormalizeArr(EquipStrengt.AffixLevelWeight);

        NormalizeArr(ArmsSocketRate);
    }

    /// <summary>
    /// Divides each entry by the array's total and multiplies by 100, so 6, 3, 1 becomes 60, 30,
    /// 10. An all-zero array turns every entry into NaN.
    /// </summary>
    private static void NormalizeArr(float[] arr) 
    {
        float sum = 0;
        foreach (var item in arr)
        {
            sum += item;
        }
        for (int i = 0; i < arr.Length; i++)
        {
            arr[i] = arr[i] / sum * 100;
        }
    }

    [Serializable]
    public class ArmsStrengthRate
    {
        public List<float> AffixCountWeight;
        public List<float> AffixLevelWeight;
    }
}

[Serializable]
public class AffixRate
{
    /// <summary>
    /// Results are zero-based indices, so the defaults give four count outcomes, 0 to 3, and five
    /// level outcomes, 0 to 4.
    /// </summary>
    public float[] AffixCountWeight = new float[4] {  45, 40, 10, 5 };
    public float[] AffixLevelWeight = new float[5] { 35, 30, 20, 10, 5 };

    public int GetCount()
    {
        return NumDice(AffixCountWeight);
    }
    public int GetLevel()
    {
        return NumDice(AffixLevelWeight);
    }
    public static int NumDice(float[] arr)
    {
        WeightDice<int> dice = new WeightDice<int>();
        for (int i = 0; i < arr.Length; i++)
        {
            dice.Add(i, arr[i]);
        }
        return dice.Cast();
    }
}
