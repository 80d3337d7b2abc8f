/*
 * Computes equipment-set bonuses from set definitions loaded once from Resources
 * "GameData/EquipSet" and kept in a static list. GetAffix counts, for each set, how many of the
 * given items belong to it. It then collects an affix instance for every bonus tier whose required
 * count is reached. GetEquipSet finds the first set that claims an item, and EquipSetInfo joins
 * the descriptions of the distinct sets used by a class's equipment.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 装备套偿系统
/// </summary>
public class EquipSetSystem : MonoBehaviour
{
    /// <summary>
    /// Filled lazily by EquipSetList on first access and never reloaded afterwards.
    /// </summary>
    private static List<Data_EquipSet> _EquipSetList;
    private static List<Data_EquipSet> EquipSetList
    {
        get
        {
            if (_EquipSetList == null) { _EquipSetList = new List<Data_EquipSet>(Resources.LoadAll<Data_EquipSet>("GameData/EquipSet")); }
            return _EquipSetList;
        }
    }

    //根据已有装备，获取属性
    public static List<GameAffixInstance> GetAffix(EquipInstance[] equips)
    {
        List<GameAffixInstance> EquipAffixs = new List<GameAffixInstance>();
        // Each set is judged on its own, so one item can count toward several sets at once.
        for (int i = 0; i < EquipSetList.Count; i++)
        {
            Data_EquipSet sets = EquipSetList[i];
            //测试套装组合
            int currentEquipCount = 0;
            for (int j = 0; j < equips.Length; j++)
            {
                EquipInstance tar = equips[j];
                // Two equipped instances of the same antetype both count toward the set.
                if (ContainsEquip(sets.Equips, tar)) { currentEquipCount++; }
            }
            //获取满足条件的HZ
            for (int j = 0; j < sets.Affix.Count; j++)
            {
                Data_EquipSet.EquipSetAffix setAffix = sets.Affix[j];
                // Tiers add up: a set with tiers at 2 and 4 items and 3 matching equips yields
                // only the 2-item affix, while 4 matching equips yield both.
                if (setAffix.EquipsCount <= currentEquipCount)
                {
                    EquipAffixs.Add(setAffix.Affix.GetInstance(0));
                }
            }
        }
        return EquipAffixs;
    }

    /// <summary>
    /// Matches the instance's Antetype reference against the set's item list with a linear scan.
    /// </summary>
    static bool ContainsEquip(List<Data_Equip> equipLs, EquipInstance instance)
    {
        for (int i = 0; i < equipLs.Count; i++)
        {
            if (instance.Antetype == equipLs[i])
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 判断一件装备是否共用另一件装备的套装
    /// </summary>
    /// <param name="equip"></param>
    /// <returns></returns>
    public static bool isEquipSet(EquipInstance equip)
    {
        for (int i = 0; i < EquipSetList.Count; i++)
        {
            if (EquipSetList[i].isEquipSet(equip)) { return true; }
        }
        return false;
    }

    /// <summary>
    /// Returns the first claiming set in load order, or null if none claims it, so an item listed
    /// in two sets only reports the first.
    /// </summary>
    public static Data_EquipSet GetEquipSet(EquipInstance equip)
    {
        for (int i = 0; i < EquipSetList.Count; i++)
        {
            if (EquipSetList[i].isEquipSet(equip)) { return EquipSetList[i]; }
        }
        return null;
    }

    //获取某职业的HZ说明
    public static string EquipSetInfo(Data_Class target)
    {
        List<Data_EquipSet> pool = new List<Data_EquipSet>();
        for (int i = 0; i < target.Equips.Length; i++)
        {
            Data_EquipSet eSet = GetEquipSet(target.Equips[i]);
            // Null results are skipped, and a set shared by several of the class's items is
            // described only once.
            if (eSet != null && !pool.Contains(eSet))
            {
                pool.Add(eSet);
            }
        }
        string strBuild = string.Empty;
        for (int i = 0; i < pool.Count; i++)
        {
            // Descriptions appear in the order their sets were first met in target.Equips.
            strBuild += pool[i].EquipSetInfo(target);
        }
        return strBuild;
    }
}
