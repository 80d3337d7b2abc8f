/*
 * Collects one battle's rewards (money, per-item counts and equipment) in static state, times the
 * battle, then hands everything to the game's persistent systems. StartBattle empties the item and
 * equipment lists and stamps the start time. AddMoney, AddItem and AddEquip accumulate rewards,
 * and EndBattle stamps the end time. SettleReward pays out, records statistics, resets and saves,
 * so it should follow EndBattle for PlayTime to cover the battle.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class StatisticsBattle : MonoBehaviour
{
    /// <summary>
    /// Holds an int as two fields whose scaled parts are recombined on each read.
    /// </summary>
    public class ValueLock
    {
        private int Val1;
        private int Val2;
        public ValueLock(int val){Val = val;}
        public int Val
        {
            get{
                return Val1/7537 + Val2/2329;
            }
            set
            {
                // Splits the value into a random part below it and the remainder, then scales
                // each. For 10 with a random 4: Val1 = 4*7537 = 30148 and Val2 = 6*2329 = 13974,
                // so the getter gives 30148/7537 + 13974/2329 = 4 + 6 = 10.
                Val1 = UnityEngine.Random.Range(0,value);
                Val2 = value - Val1;
                Val1 *= 7537;
                Val2 *= 2329;
            }
        }
    }

    private static int Money1;
    private static int Money2;
    private static Dictionary<Data_Item, ValueLock> GetItems = new Dictionary<Data_Item, ValueLock>();
    private static List<EquipReward> GetEquips = new List<EquipReward>();

    private static DateTime TimeStart;
    private static DateTime TimeEnd;

    /// <summary>
    /// Uses the same split-and-scale storage as ValueLock, on static fields, and every write,
    /// including AddMoney, picks a new random split.
    /// </summary>
    public static int Money
    {
        get{return Money1/7537 + Money2/2329;}
        set
        {
            Money1 = UnityEngine.Random.Range(0,value);
            Money2 = value - Money1;
            Money1 *= 7537;
            Money2 *= 2329;
        }
    }
    public static Dictionary<Data_Item, ValueLock> ItemLs
    {
        get{return GetItems;}
    }
    public static List<EquipReward> EquipLs
    {
        get{return GetEquips;}
    }

    public static int MoneyCount
    {
        get{return Money;}
    }
    public static float PlayTime
    {
        get { return ((float)(TimeEnd-TimeStart).TotalSeconds);}
    }

    /// <summary>
    /// Money is not cleared here; only SettleReward zeroes it.
    /// </summary>
    public static void StartBattle()
    {
        ClearReward();
        TimeStart = DateTime.Now;
    }
    public static void EndBattle()
    {
        // PlayTime measures from the last StartBattle to this point.
        TimeEnd = DateTime.Now;
		StageGroup group = Game.main.Group;
		// For Hunting stage groups, the group's stage count is offered to CollectionSetMax under
		// "HuntingLevel".
		if (group.GroupType == StageGroup.StageGroupType.Hunting)
		{
			InformationCollectionSystem.CollectionSetMax("HuntingLevel", group.StageCount);
		}
    }

    public static void ClearReward()
    {
        GetEquips.Clear();
        GetItems.Clear();
    }
    /// <summary>
    /// Items are keyed by their Data_Item, so repeated drops of the same item raise one count by 1,
    /// and a new key starts at 1.
    /// </summary>
    public static void AddItem(Data_Item item)
    {
        if (GetItems.ContainsKey(item))
        {
            GetItems[item].Val = GetItems[item].Val+1;
       }
        else
        {
            GetItems[item] = new ValueLock(1);
        }
    }
    /// <summary>
    /// Total units across all items, not the number of distinct items.
    /// </summary>
    private static int ItemCount
    {
        get
        {
            int count = 0;
            foreach (ValueLock vl in GetItems.Values)
            {
                count += vl.Val;
            }
            return count;
        }
    }
    public class EquipReward
    {
        public Data_Equip Equip;
        public int AffixLevel;
        public int AffixCount;

        public EquipReward(Data_Equip equip, int afxCnt, int afxLv)
        {
            Equip = equip;
            AffixLevel = afxLv;
            AffixCount = afxCnt;
        }
    }
    public static void AddEquip(Data_Equip equip,int afxCnt,int afxLv)
    {
        GetEquips.Add(new EquipReward(equip, afxCnt, afxLv));
    }
    public static void AddMoney(int money)
    {
        Money += money;
    }

    public static void SettleReward()
    {
        MissionMail.OnGameEnd(PlayTime);
        MainData.AddMoney(Money);
        foreach (KeyValuePair<Data_Item, ValueLock> kv in GetItems)
        {
            ItemSystem.AddItem(kv.Key.ID, kv.Value.Val);
        }
        foreach (EquipReward reward in GetEquips)
        {
            // Compares exact runtime types, so an equip of any other type, subclasses included, is
            // not granted, though it can still count toward "GetLegend".
            if (reward.Equip.GetType() == typeof(Data_EquipWeapon))
            {
                EquipSystem.AddNewWeapon(reward.Equip.ID,reward.AffixCount, reward.AffixLevel,false);
            }
            else if (reward.Equip.GetType() == typeof(Data_EquipArmor))
            {
                EquipSystem.AddNewArmor(reward.Equip.ID, reward.AffixCount, reward.AffixLevel, false);
            }
            else if (reward.Equip.GetType() == typeof(Data_EquipHelmet))
            {
                EquipSystem.AddNewHelmet(reward.Equip.ID, reward.AffixCount, reward.AffixLevel, false);
            }
            else if (reward.Equip.GetType() == typeof(Data_EquipAdornment))
            {
                EquipSystem.AddNewAdornment(reward.Equip.ID, reward.AffixCount, reward.AffixLevel, false);
            }
            else if (reward.Equip.GetType() == typeof(Data_EquipUnit))
            {
                EquipSystem.AddNewUnit(reward.Equip.ID, reward.AffixCount, reward.AffixLevel, false);
            }

            if (reward.Equip.isLegend)
            {
                InformationCollectionSystem.Collection("GetLegend", 1);
            }
        }
        // These statistics must be recorded before the reset below, because they read Money,
        // GetEquips and the item counts.
        InformationCollectionSystem.Collection("EquipCollect",GetEquips.Count);
        InformationCollectionSystem.Collection("ItemCollect", ItemCount);
        InformationCollectionSystem.Collection("GetMoney", Money);
        // After this reset a second call pays nothing, and the save then persists the settled
        // state.
        Money = 0;
        ClearReward();
        MainData.SaveXml();
    }












	
}
