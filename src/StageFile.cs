/*
 * A stage definition asset whose saved progress lives outside it, in StageSystem.FileData keyed by
 * ID. That record holds the unlock flag, the unlock level and per-level times. Init creates the
 * record with three level entries, XmlData writes it as nested nodes, and LoadXML fills the
 * existing entries back in, so Init must run first for the ID. Map card sprites load from
 * Resources on first access, fall back to "Error", and stay cached until Unload. DisplayCard picks
 * the cleared card from unlock level 4 upward.
 */
using UnityEngine;
using System.Collections.Generic;
[CreateAssetMenu(fileName = "StageData", menuName = "Data/Stage")]
public class StageFile : ScriptableObject {
    public int ID;
    public int DataKey;
    public string MapCardName;
    private Sprite _MapCard;
    public string MapCardClearName;
    private Sprite _MapCardClear;
    public bool isTestStage;
    public bool InitUnlock;

    public StageGroup[] Group_Hunting;
    public StageGroup[] Group_Expedition;

    public bool Unlock
    {
        get { return StageSystem.FileData[ID].Unlock; }
        set { StageSystem.FileData[ID].Unlock = value; }
    }
    /// <summary>
    /// Name and info come from the same language entry DataKey, at indices 0 and 1.
    /// </summary>
    public string StageName { get { return Language.GetText(DataKey, "@", 0); } }
    public string StageInfo { get { return Language.GetText(DataKey, "@", 1); } }
    string MapCardPath
    {
        get { return "Art/MapCard/" + MapCardName; }
    }
    public Sprite MapCard
    {
        get
        {
            if (_MapCard == null)
            {
                // Resources.Load returns null when no asset exists at the path, which triggers the
                // fallback.
                _MapCard = Resources.Load<Sprite>(MapCardPath);
                if (_MapCard == null)
                    _MapCard = Resources.Load<Sprite>("Error");
            }
            return _MapCard;
        }
    }
    string MapCardClearPath
    {
        get { return "Art/MapCard/" + MapCardClearName; }
    }
    public Sprite MapCardClear
    {
        get
        {
            if (_MapCardClear == null)
            {
                _MapCardClear = Resources.Load<Sprite>(MapCardClearPath);
                if (_MapCardClear == null)
                    _MapCardClear = Resources.Load<Sprite>("Error");
            }
            return _MapCardClear;
        }
    }

    public void Unload()
    {
        // Only the references are cleared, so the next access loads the sprites again.
        if (_MapCardClear != null)
            _MapCardClear = null;
        if (_MapCard != null)
            _MapCard = null;
    }
    public Sprite DisplayCard
    {
        get
        {
            // Level 4 is one past the three levels made in Init, so OnExpeditionStageClear(3)
            // switches to the cleared card.
            if (UnlockLevel >= 4)
                return MapCardClear;
            return MapCard;
        }
    }
    public int UnlockLevel
    {
        get { return StageSystem.FileData[ID].UnlockLevel;  }
        set { StageSystem.FileData[ID].UnlockLevel = value; }
    }
    Dictionary<int,StageFileInfo>  Info
    {
        get { return StageSystem.FileData[ID].Info;  }        
    }

    public void Init()
    {
        // Replaces any existing record, so all progress for this ID resets.
        StageSystem.FileData[ID] = new StageFileData();
        Unlock = InitUnlock;
        UnlockLevel = 1;
        for (int i = 1; i <= 3; i++)
            Info[i] = new StageFileInfo(i, 0, 0);
    }
    public NodeXml XmlData()
    {
        var StageList = new List<NodeXml>();
        foreach (var info in Info.Values)
            StageList.Add(info.XmlData());
        NodeXml InfoData = new NodeXml("Info", StageList);
        NodeXml idData = new NodeXml("ID", ID);
        NodeXml LevelData = new NodeXml("Level", UnlockLevel);
        return new NodeXml("Stage", idData,LevelData,InfoData);
    }
    public void LoadXML(System.Xml.XmlNode xml)
    {
        // Any stage found in save data is treated as unlocked, whatever InitUnlock says.
        Unlock = true;
        UnlockLevel = (int)NodeXml.GetNodeVal(xml, "Level");
        foreach (System.Xml.XmlNode n in NodeXml.GetNodes(xml, "Info/Stage"))
        {
            int lv = (int)NodeXml.GetNodeVal(n, "LV");
            // LV must be one of the keys 1 to 3 created in Init. Any other value throws
            // KeyNotFoundException.
            Info[lv].LoadXML(n);
        }
    }
    public void OnExpeditionStageClear(int level)
    {
        // Max stops progress from going backward: clearing level 1 while at level 3 leaves 3.
        UnlockLevel = Mathf.Max(UnlockLevel, level + 1);
    }
    public class StageFileInfo
    {
        public int Level;
        public int HuntingTime;
        public int ExpeditionTime;
        public StageFileInfo(int lv,int ht,int et)
        {
            Level = lv;
            HuntingTime = ht;
            ExpeditionTime = et;
        }
        /// <summary>
        /// Level is not read back because the entry already exists under that key.
        /// </summary>
        public void LoadXML(System.Xml.XmlNode xml)
        {
            HuntingTime = (int)NodeXml.GetNodeVal(xml, "HT");
            ExpeditionTime = (int)NodeXml.GetNodeVal(xml, "ET");
        }
        public NodeXml XmlData()
        {
            NodeXml Lv = new NodeXml("LV", Level);
            NodeXml HT = new NodeXml("HT", HuntingTime);
            NodeXml ET = new NodeXml("ET", ExpeditionTime);
            return new NodeXml("Stage", Lv, HT, ET);
        }
    }
}
/// <summary>
/// Defaults are unlocked, level 1 and no entries. Init then sets Unlock from InitUnlock and adds
/// entries 1 to 3.
/// </summary>
public class StageFileData
{
    public bool Unlock = true;
    public int UnlockLevel  =1;
    public Dictionary<int, StageFile.StageFileInfo> Info = new Dictionary<int, StageFile.StageFileInfo>();
}
