/*
 * Holds the static registry of achievement assets and the game-facing operations on it.
 * Data_LoadFidles fills LoadFields with every Data_Achievement under the Resources path
 * "GameData/Achievement". After Awake has set Main, LoadAchievement resets those assets and
 * appends them to AchievementList. For saving, the IDs of achievements whose reward was taken
 * become a comma list in an "R" node under "Achievement", and LoadXML sets those flags again.
 * DisplayUpdate finds achievements that have newly completed and queues popups for them, while
 * TecAchievementCheck passes technology levels into the collection counters that achievements
 * read.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using System;

public class AchievementSystem : MonoBehaviour {
    static AchievementSystem Main;
    public List<Data_Achievement> LoadFields = new List<Data_Achievement>();
    static List<Data_Achievement> AchievementList = new List<Data_Achievement>();
    static List<Data_Achievement> GetAchievementLs = new List<Data_Achievement>();
    public static bool LockDisplay = false;

    public static void LoadAchievement()
    {
        // This appends without clearing AchievementList, so calling it twice lists each asset
        // twice.
        foreach(var data in Main.LoadFields)
        {
            data.OnLoad();
            AchievementList.Add(data);
        }
    }
    void Awake()
    {
        Main = this;
    }

    public static List<Data_Achievement> GetAchievement()
    {
        // Both overloads clear and refill the same shared list, so a result kept by the caller
        // changes on the next call to either one.
        GetAchievementLs.Clear();
        foreach (Data_Achievement data in AchievementList)
        {
            if (data.isUnlock)
            {
                GetAchievementLs.Add(data);
            }
        }
        return GetAchievementLs;
    }

    public static List<Data_Achievement> GetAchievement(AchievementType typ)
    {
        GetAchievementLs.Clear();
        foreach (Data_Achievement data in AchievementList)
        {
            if (data.isUnlock && data.AchType == typ)
            {
                GetAchievementLs.Add(data);
            }
        }
        return GetAchievementLs;
    }

    static void SetGetReward(int id, bool isGet)
    {
        foreach (Data_Achievement data in AchievementList)
        {
            // Only the first achievement with a matching ID is changed, and an unknown ID changes
            // nothing.
            if (id == data.ID)
            {
                data.isGetReward = isGet;
                break;
            }
        }
    }

    public static void DisplayUpdate()
    {
        for(int i=0;i< AchievementList.Count;i++)
        {
            Data_Achievement data = AchievementList[i];
            // A complete achievement that is not yet announced gets its popup once, because
            // InitCheckComplete then sets isMsgCheck. When LockDisplay is true the flag is still
            // set, so that message is dropped rather than put off.
            if (data.isComplete && !data.isMsgCheck)
            {
                if (LockDisplay == false)
                {
                    AchievementDisplay.PlayMsg(data);
                }
                data.InitCheckComplete();
            }
        }
    }

    public static void LoadXML(XmlNode xml)
    {
        string value = (string)NodeXml.GetNodeVal(xml, "R");
        // For example, "3,7,x" marks the rewards of IDs 3 and 7 as taken, while "x" and empty
        // pieces fail TryParse and are skipped.
        string[] tmp = value.Split(',');
        foreach(var t in tmp)
        {
            int id;
            if(int.TryParse(t, out id))
            {
                SetGetReward(id, true);
            }
        }
    }
    public static NodeXml XmlData()
    {
        string value = string.Empty;
        foreach (Data_Achievement data in AchievementList)
        {
            if (data.isGetReward)
            {
                // The comma goes only between IDs, which gives "3,7" and not ",3,7".
                if (value.Length > 0)
                    value += ",";
                value += data.ID;
            }
        }
        NodeXml node_1 = new NodeXml("R",value);

        return new NodeXml("Achievement", new NodeXml[] { node_1 });
    }
    public static void TecAchievementCheck()
    {
        // Each troop technology at level 4 or higher passes 1 to CollectionSetMax for its matching
        // troop counter.
        if (Technology.GetTecLv(1) >= 4)
            InformationCollectionSystem.CollectionSetMax("TroopMax_Knight", 1);
        if (Technology.GetTecLv(2) >= 4)
            InformationCollectionSystem.CollectionSetMax("TroopMax_Archer", 1);
        if (Technology.GetTecLv(3) >= 4)
            InformationCollectionSystem.CollectionSetMax("TroopMax_FireWiz", 1);
        if (Technology.GetTecLv(4) >= 4)
            InformationCollectionSystem.CollectionSetMax("TroopMax_IceWiz", 1);
        if (Technology.GetTecLv(5) >= 4)
            InformationCollectionSystem.CollectionSetMax("TroopMax_Berserker", 1);
        if (Technology.GetTecLv(6) >= 4)
            InformationCollectionSystem.CollectionSetMax("TroopMax_Drummer", 1);
        if (Technology.GetTecLv(7) >= 4)
            InformationCollectionSystem.CollectionSetMax("TroopMax_Chef", 1);
        if (Technology.GetTecLv(8) >= 4)
            InformationCollectionSystem.CollectionSetMax("TroopMax_Priest", 1);
        if (Technology.GetTecLv(9) >= 4)
            InformationCollectionSystem.CollectionSetMax("TroopMax_Sage", 1);
        if (Technology.GetTecLv(10) >= 4)
            InformationCollectionSystem.CollectionSetMax("TroopMax_Pirate", 1);
        if (Technology.GetTecLv(11) >= 4)
            InformationCollectionSystem.CollectionSetMax("TroopMax_Clown", 1);
        if (Technology.GetTecLv(12) >= 4)
            InformationCollectionSystem.CollectionSetMax("TroopMax_Lencer", 1);

        int lv = 0;
        foreach(var data in TechnologySystem.GetTechnologyList(TechnologyType.Hero))
        {
            // This sums Level over all Hero technologies, so levels 2, 0 and 3 give 5.
            lv += data.Level;
        }
        InformationCollectionSystem.CollectionSetMax("Tec_HeroUnlock", lv);
    }


    public static void Clear()
    {
        // This resets only the runtime flags and keeps all assets in the list.
        foreach(var data in AchievementList)
        {
            data.OnLoad();
        }
    }

    public static void Data_LoadFidles()
    {
        // The instance is found by search instead of through Main, and LoadFields is replaced with
        // a new list.
        var field = FindObjectOfType<AchievementSystem>();
        field.LoadFields = new List<Data_Achievement>(Resources.LoadAll<Data_Achievement>("GameData/Achievement"));
    }

    public static void UpdateMsgCheck()
    {
        // Every achievement that is complete now counts as announced, so DisplayUpdate skips it,
        // while incomplete ones are set false and can still pop up later.
        foreach(var a in AchievementList)
        {
            a.InitCheckComplete();
        }
    }
}
