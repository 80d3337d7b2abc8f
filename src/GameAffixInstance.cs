/*
 * Holds one affix on an item: a link to its GameAffix definition, a level, and the numbers that
 * definition reads. The hook methods pass this instance to the shared definition, so per-item
 * values drive shared logic. The XmlNode constructor reads Link ID, Level and Values and resolves
 * the ID through GameAffixSystem, and XmlData writes the same layout.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using Meltenix.Transcoding;

/// <summary>
/// 词缀实例
/// </summary>
[System.Serializable]
public class GameAffixInstance
{
    public GameAffix Link;
    public int Level;
    public List<float> Values = new List<float>();

    public GameAffixInstance(GameAffix affix, List<float> vals, int level)
    {
        Link = affix;
        // Keeps the caller's list itself, so later changes to it appear here.
        Values = vals;
        Level = level;
    }

    public GameAffixInstance(XmlNode xml)
    {
        int antetypeID = (int)NodeXml.GetNodeVal(xml, "Link");
        Level = (int)NodeXml.GetNodeVal(xml, "Level");
        List<XmlNode> nodes = NodeXml.GetNodes(xml, "Values/Value");
        for (int i = 0; i < nodes.Count; i++)
        {
            Values.Add((float)NodeXml.GetNodeVal(nodes[i]));
        }
        // Resolved after the values are read; an unknown ID throws from the dictionary lookup.
        Link = GameAffixSystem.GetAntetypeAffix(antetypeID);
    }

    public void StateHandle(GameUnitValue val)
    {
        Link.StateHandle(val, this);
    }

    public void OnStageStart(GameUnitValue val)
    {
        Link.OnStageStart(val, this);
    }
    public void OnThisHitSomeone(HitInfo hit)
    {
        Link.OnThisHitSomeone(hit, this);
    }
    public void OnSomeoneHitThis(HitInfo hit)
    {
        Link.OnSomeoneHitThis(hit, this);
    }

    /// <summary>
    /// For each value index, placeholders are replaced using the absolute value: {i} as is, {%i}
    /// times 100 with "%", and {%-i} as (1 - |v|) times 100. Example: -0.25 gives "0.25", "25%" and
    /// "75%".
    /// </summary>
    public string GetInfo()
    {
        string info = Link.Info + string.Empty;
        for (int i = 0; i < Values.Count; i++)
        {
            string _t = "{" + i + "}";
            info = StringUtility.Change(info, _t, Mathf.Abs(Values[i]) + string.Empty);
            _t = "{%" + i + "}";
            info = StringUtility.Change(info, _t, Mathf.Abs(Values[i]) * 100 + "%");
            _t = "{%-" + i + "}";
            info = StringUtility.Change(info, _t, (1 - Mathf.Abs(Values[i])) * 100 + "%");
        }
        return info;
    }

    //数据化
    public NodeXml XmlData()
    {
        NodeXml link = new NodeXml("Link", Link.ID);
        NodeXml level = new NodeXml("Level", Level);
        NodeXml[] nodes = new NodeXml[Values.Count];
        for (int i = 0; i < Values.Count; i++)
        {
            nodes[i] = new NodeXml("Value", Values[i]);
        }
        NodeXml val = new NodeXml("Values", nodes);
        return new NodeXml("Affix", link, level, val);
    }

    /// <summary>
    /// Same as XmlData but leaves out Level.
    /// </summary>
    public NodeXml XmlData_Hero()
    {
        NodeXml link = new NodeXml("Link", Link.ID);
        NodeXml[] nodes = new NodeXml[Values.Count];
        for (int i = 0; i < Values.Count; i++)
        {
            nodes[i] = new NodeXml("Value", Values[i]);
        }
        NodeXml val = new NodeXml("Values", nodes);
        return new NodeXml("Affix", link, val);
    }
}
