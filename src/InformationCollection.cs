/*
 * Counters that track player actions by key, each stored as a ScriptableObject asset.
 * InformationCollectionSystem groups the loaded assets by Key in a static dictionary, adds to or
 * raises counts when an action key is reported, and saves and restores the counts as one text node
 * of id,count pairs joined by '#'. A counter tied to a mission counts only while that mission is
 * accepted.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml;

public class InformationCollection : ScriptableObject
{
    /// <summary>
    /// ID is the number before the first underscore in the asset name, so "12_Kill" gives 12; a
    /// name without a leading number makes int.Parse throw.
    /// </summary>
    public int ID { get { return int.Parse(name.Split('_')[0]); } }
    public string Info { get { return Language.GetText(InfoKey); } }
    public string Key;
    public int Count;
    public int InfoKey;
    public NodeXml XmlData()
    {
        return new NodeXml(name, Count);
    }
    public Mission ActiveMission;
}

public class InformationCollectionSystem : MonoBehaviour
{
    static InformationCollectionSystem Main;
    static Dictionary<string, List<InformationCollection>> Dic = new Dictionary<string, List<InformationCollection>>();
    public static void LoadInformationCollection()
    {
        // Resets each count and appends the asset to its key's list; Awake must have set Main and
        // LoadFields must be filled first.
        foreach(InformationCollection ic in Main.LoadFields)
        {
            ic.Count = 0;
            if (!Dic.ContainsKey(ic.Key))
                Dic[ic.Key] = new List<InformationCollection>();
            Dic[ic.Key].Add(ic);
        }
    }
    void Awake()
    {
        Main = this;
    }

    public List<InformationCollection> LoadFields = new List<InformationCollection>();
    public static InformationCollection GetIcByID(int id)
    {
        // A linear search over every list, returning null when no asset has that ID.
        foreach(List<InformationCollection> icL in Dic.Values)
        {
            foreach(InformationCollection ic in icL)
            {
                if (ic.ID == id)
                    return ic;
            }
        }
        return null;
    }
    public static void Collection(string key,int count)
    {
        if (!Dic.ContainsKey(key))
            return;
        for(int i=0;i<Dic[key].Count;i++)
        {
            InformationCollection ic = Dic[key][i];
            // A counter with no mission always counts; one with a mission counts only while it is
            // accepted.
            if (ic.ActiveMission == null)
                ic.Count += count;
            else if (ic.ActiveMission.isAccept)
                ic.Count += count;
        }
        AchievementSystem.DisplayUpdate();
    }
    public static void CollectionSetMax(string key, int val)
    {
        if (!Dic.ContainsKey(key))
            return;
        for (int i = 0; i < Dic[key].Count; i++)
        {
            InformationCollection ic = Dic[key][i];
            if (ic.ActiveMission == null)
                ic.Count = Mathf.Max(ic.Count, val);
            else if (ic.ActiveMission.isAccept)
                ic.Count = Mathf.Max(ic.Count, val);
        }
        AchievementSystem.DisplayUpdate();
    }

    public static void Clear()
    {
        foreach (List<InformationCollection> icf in Dic.Values)
        {
            foreach (InformationCollection ic in icf)
            {
                ic.Count = 0;
            }
        }
    }
    public static NodeXml XmlData()
    {
        string val = string.Empty;
        foreach (List<InformationCollection> v in Dic.Values)
        {
            foreach (InformationCollection ic in v)
            {
                if (ic.Count > 0)
                {
                    // Zero counts and counters of unaccepted missions are left out; two counters
                    // might give "3,10#7,2".
                    if (ic.ActiveMission != null && !ic.ActiveMission.isAccept)
                        continue;
                    if (val.Length != 0)
                        val += "#";
                    val += ic.ID + "," + ic.Count;
                }
            }
        }
        return new NodeXml("InformationCollection", val);
    }
    public static void LoadXml(XmlNode xml)
    {
        string[] infos = xml.InnerText.Split('#');
        foreach (string info in infos)
        {
            string[] vals = info.Split(',');
            // Entries with fewer than two parts, such as the empty entry from an empty node, are
            // skipped; unparsable numbers become 0, and IDs with no asset are ignored.
            if (vals.Length < 2) continue;
            int id;
            int.TryParse(vals[0], out id);
            int count;
            int.TryParse(vals[1], out count);
            InformationCollection ic = GetIcByID(id);
            if (ic != null)
                ic.Count = count;
        }
    }
    //---------------------------------------------------
    public static void Data_LoadFidles()
    {
        InformationCollectionSystem ics = FindObjectOfType<InformationCollectionSystem>();
        // Replaces the scene system's list with every counter asset under the
        // GameData/InformationCollection resources path.
        ics.LoadFields = new List<InformationCollection>(UnityEngine.Resources.LoadAll<InformationCollection>("GameData/InformationCollection"));
    }
}
