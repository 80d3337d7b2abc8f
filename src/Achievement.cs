/*
 * Defines an achievement asset whose goal Count is compared with the running Count of its
 * InformationCollection IC, and it counts as complete once IC.Count reaches Count. The numeric ID
 * comes from the asset name, and adding 30000 to it gives the key for three text fields. The
 * achievement stays locked, with zero progress, until IC is set and its predecessor Pev is
 * complete. Two flags that are not serialized track whether the reward was taken and whether
 * completion was already announced.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Data_Achievement : ScriptableObject
{
    public InformationCollection IC;
    public int Count;
    public int Badge = 10;
    [NonSerialized]
    public bool isGetReward;
    [NonSerialized]
    public bool isMsgCheck;
    public Data_Achievement Pev;
    public UnitType unitType;
    public enum UnitType
    {
        Count,
        Time
    }
    public AchievementType AchType;
    public List<MissionReward> Reward = new List<MissionReward>();

    static int KeyStart { get { return 30000; } }
    public bool isComplete { get { return Count <= IC.Count; } }

    public void OnLoad()
    {
        isMsgCheck = isGetReward = false;
    }

    public int ID
    {
        get
        {
            // A name like "12_Boss" gives 12, and a name without an underscore must be all digits
            // or int.Parse throws.
            return this.name.Contains("_") ? int.Parse(this.name.Split('_')[0]) : int.Parse(this.name);
        }
    }

    public string AchievementName
    {
        get
        {
            return Language.GetText(KeyStart + ID, "@", 0);
        }
    }
    public string AchievementInfo1
    {
        get
        {
            return Language.GetText(KeyStart + ID, "@", 1);
        }
    }
    public string AchievementInfo2
    {
        get
        {
            return Language.GetText(KeyStart + ID, "@", 2);
        }
    }

    public float Progess
    {
        get
        {
            // For example, Count 10 and IC.Count 25 give Current 10 and progress 1.0.
            return isUnlock ? (float)Current / (float)Count : 0;
        }
    }
    public int Current
    {
        get
        {
            return Mathf.Min(this.Count, IC.Count);
        }
    }

    public void InitCheckComplete()
    {
        // This sets the flag only when the achievement is complete already, so one that completes
        // later still counts as unannounced.
        isMsgCheck = isComplete;
    }
    public bool isUnlock
    {
        get
        {
            if (this.IC == null)
                return false;
            if (Pev != null && !Pev.isComplete)
                return false;
            return true;
        }
    }
}
