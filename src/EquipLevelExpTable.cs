/*
 * Stores the exp needed to pass each of five equipment levels. GetLevel adds these amounts
 * cumulatively to map total exp to a level from 0 to 5, and GetNextLevelRate gives the fraction of
 * progress within the current level, which is 1 at the cap.
 */
using UnityEngine;
public class EquipLevelExpTable : ScriptableObject
{
    public int Lv1 = 100;
    public int Lv2 = 200;
    public int Lv3 = 300;
    public int Lv4 = 400;
    public int Lv5 = 500;
    private int[] LvExpArr
    {
        get
        {
            return new int[] { Lv1, Lv2, Lv3, Lv4, Lv5 };
        }
    }
    /// <summary>
    /// With the defaults, 250 exp passes the first threshold of 100 and falls under the second of
    /// 300, so the level is 1. Exp of 1500 or more returns 5.
    /// </summary>
    public int GetLevel(int exp)
    {
        int[] arrr = LvExpArr;
        int Value = 0;
        for (int i = 0; i < arrr.Length; i++)
        {
            Value += arrr[i];
            if (exp < Value)
            {
                return i;
            }
        }
        return 5;
    }
    public float GetNextLevelRate(int exp)
    {
        int Lv = GetLevel(exp);
        if (Lv == 5)
        {
            return 1;
        }
        // Subtracts the exp needed to reach this level: 250 - 100 = 150, and 150 / 200 gives 0.75.
        exp -= GetLevelDemandExp(Lv);
        return (float)exp / LvExpArr[Lv];
    }
    private int GetLevelDemandExp(int lv)
    {
        lv = Mathf.Clamp(lv, 0, 5);
        int[] arrr = LvExpArr;
        int Value = 0;
        for (int i = 0; i < lv; i++)
        {
            Value += arrr[i];
        }
        return Value;
    }
}
