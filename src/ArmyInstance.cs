/*
 * Holds one army unit: its class data, up to two equipment slots and its own affix list. A unit is
 * built either by rolling affixes from the class's affix table or by restoring them from an XML
 * node, and XmlData writes it back in the form the XML constructor reads. Affixes come from three
 * places: the unit's own list, each equipment slot and the class. The stat getters combine the
 * class's base values with an EquipValue built from the unit, which CompleteValue caches for one
 * frame. ArmyInfo formats those stats and the affix lists into display text.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml;

public class ArmyInstance
{
    //从xml读取的生成用
    public int ID;
    public Data_Unit Base;
    public EquipInstance_Unit Equip1;
    public EquipInstance_Unit Equip2;
    //------------
    public TroopType type { get { return Base.type; } }
    /// <summary>
    /// Set only from the saved "Read" value or by Read(); isRead also reports true for any unit
    /// whose ID is 0.
    /// </summary>
    bool read;
    public bool isRead
    {
        get
        {
            if (ID == 0)
            {
                return true;
            }
            return read;
        }
    }
    public EquipInstance[] Equips
    {
        get
        {
            // Empty slots are replaced with EquipSystem.Null_Unit, so the array always has two
            // entries and loops over equipment never meet null.
            return new EquipInstance[] { Equip1 != null ? Equip1 : EquipSystem.Null_Unit, Equip2 != null ? Equip2 : EquipSystem.Null_Unit };
        }
    }

    List<GameAffixInstance> Affixs = new List<GameAffixInstance>();
    /// <summary>
    /// Shared buffer reused by AllAffixs; each get clears and refills it, so a list returned
    /// earlier changes on the next call.
    /// </summary>
    List<GameAffixInstance> _AllAffixs = new List<GameAffixInstance>();
    public List<GameAffixInstance> AllAffixs
    {
        get
        {
            // Order is own affixes, then equipment affixes slot by slot, then the class's affixes.
            _AllAffixs.Clear();
            foreach (GameAffixInstance affix in Affixs)
            {
                _AllAffixs.Add(affix);
            }
            foreach (EquipInstance equip in Equips)
            {
                foreach (GameAffixInstance affix in equip.Affix)
                    _AllAffixs.Add(affix);
            }
            foreach (GameAffixInstance affix in Base.AffixList)
            {
                _AllAffixs.Add(affix);
            }
            return _AllAffixs;
        }
    }

    public ArmyInstance(Data_Unit b, AffixRate rate)
    {
        Base = b;
        ID = ArmySystem.AutoID;

        // Affix 506 is the socket affix; every unit built here gets one as its first entry, and
        // Socket later finds it by the same ID.
        GameAffix socket = GameAffixSystem.GetAntetypeAffix(506);
        if (Base.UnitAffixTable != null)
        {
            // With an affix table, the socket level is rolled from HeroG_GameRate, and a rate
            // (MainArmsStrengt when none is passed) decides how many table affixes to draw, each
            // with its own rolled level.
            Affixs.Add(socket.GetInstance(HeroG_GameRate.GetArmsSocket()));
            if (rate == null)
                rate = HeroG_GameRate.MainArmsStrengt;
            int count = rate.GetCount();
            foreach (var affix in b.UnitAffixTable.GetAffix(count))
            {
                int level = rate.GetLevel();
                Affixs.Add(affix.GetInstance(level));
            }
        }
        else
        {
            // Without a table the unit gets only the socket affix, at level 0.
            Affixs.Add(socket.GetInstance(0));
        }
    }
    public ArmyInstance(XmlNode xml)
    {
        ID = (int)NodeXml.GetNodeVal(xml, "ID");
        Base = ArmySystem.GetClassByID((int)NodeXml.GetNodeVal(xml, "Base"));
        List<XmlNode> affixes = NodeXml.GetNodes(xml, "AffixLs/Affix");
        foreach (XmlNode node in affixes)
        {
            GameAffixInstance affix = new GameAffixInstance(node);
            Affixs.Add(affix);
        }
        string s = (string)NodeXml.GetNodeVal(xml, "Equipls");
        // Equipment ids are comma-separated in slot order; num counts every entry, so a skipped
        // entry (0 or not an integer) still sends the next id to Equip2, and ids past the second
        // are ignored.
        string[] ids = s.Split(new char[1] { ","[0] });
        int num = 0;
        foreach (string id in ids)
        {
            int uid = 0;
            if (int.TryParse(id, out uid) && uid != 0)
            {
                if (num == 0) { Equip1 = EquipSystem.GetUnit(uid); }
                else if (num == 1) { Equip2 = EquipSystem.GetUnit(uid); }
            }
            num++;
        }
        string read_str = (string)NodeXml.GetNodeVal(xml, "Read");
        // Any value other than "1" leaves the unit unread.
        read = (read_str == "1");
    }


    public void Read()
    {
        read = true;
    }
    int ValueFrameCnt;
    EquipValue _Values;
    public EquipValue CompleteValue
    {
        get
        {
            // Rebuilt at most once per frame; within a frame every stat getter shares the same
            // EquipValue, so affix or equipment changes made mid-frame show only from the next
            // frame.
            if (ValueFrameCnt != Time.frameCount || _Values == null)
            {
                ValueFrameCnt = Time.frameCount;
                _Values = new EquipValue(this);
            }
            return _Values;
        }
    }
    public int Socket
    {
        get
        {
            // Returns the level of the first affix with ID 506, or 0 if the unit has none, which
            // can happen for units loaded from XML.
            foreach (GameAffixInstance affix in Affixs)
            {
                if (affix.Link.ID == 506)
                    return affix.Level;
            }
            return 0;
        }
    }

    public List<GameAffixInstance> EquipAffix
    {
        get
        {
            // Unlike AllAffixs, this builds a new list on each call and holds only equipment
            // affixes, so the caller may keep it.
            List<GameAffixInstance> _affix = new List<GameAffixInstance>();
            foreach (EquipInstance equip in Equips)
            {
                foreach (GameAffixInstance affix in equip.Affix)
                {
                    _affix.Add(affix);
                }
            }
            return _affix;
        }
    }

    public void AddFixedAffix(GameAffix affix)
    {
        Affixs.Add(affix.GetInstance(0));
    }

    public NodeXml XmlData()
    {
        List<NodeXml> Affix = new List<NodeXml>();
        foreach (GameAffixInstance aff in Affixs)
        {
            Affix.Add(aff.XmlData());
        }
        string EquipIDs = string.Empty;
        // Writes an id for both slots, empty ones through Null_Unit, so the string has two
        // comma-separated entries in slot order.
        foreach (EquipInstance equip in Equips)
        {
            if (EquipIDs.Length > 0) { EquipIDs += ","; }
            EquipIDs += equip.AutoID;
        }
        NodeXml id = new NodeXml("ID", ID);
        NodeXml classid = new NodeXml("Base", Base.UnitClassID);
        NodeXml par = new NodeXml("AffixLs", Affix);
        NodeXml eq = new NodeXml("Equipls", EquipIDs);
        NodeXml read_sta = new NodeXml("Read", read ? 1 : 0);
        return new NodeXml("unit", new NodeXml[] { id, classid, par, eq, read_sta });
    }

    public string ArmyInfo
    {
        get
        {
            List<GameAffixInstance> EquipAffix = this.EquipAffix;
            string info = RichText.Color(CommonWords.Sys_BaseValue, RichTextColor.orange);

            info += "\n" + CommonWords.Value_HP + ": " + Mathf.Round(ValueHP);
            // Defense is shown as a percentage with one decimal: 0.1234 becomes round(123.4) =
            // 123, then /10 = 12.3%.
            info += "\n" + CommonWords.Value_Def + ": " + Mathf.Round(ValueDef * 1000) / 10 + "%";
            info += "\n" + CommonWords.Value_Dmg + ": " + ValueDamage.DamageString;
            // Shown as an interval in seconds, the reciprocal of ValueHps rounded to two decimals:
            // ValueHps 4 gives 0.25.
            info += "\n" + CommonWords.Value_Hps + ": " + Mathf.Round(1 / ValueHps * 100) / 100 + "(" + CommonWords.Time_Second + ")";
            info += "\n" + CommonWords.Value_Mov + ": " + Mathf.Round(ValueMov * 10) / 10;
            if (ValueHpr > 0)
                info += "\n" + CommonWords.Value_Hpr + ": " + Mathf.Round(ValueHpr * 10) / 10;
            if (Affixs.Count > 0)
                info += "\n" + RichText.Color(CommonWords.Sys_Affix, RichTextColor.orange);
            foreach (GameAffixInstance affix in Affixs)
            {
                info += "\n" + affix.GetInfo();
            }
            if (EquipAffix.Count > 0)
                info += "\n" + RichText.Color(CommonWords.Sys_EquipAffix, RichTextColor.orange);
            foreach (GameAffixInstance affix in EquipAffix)
            {
                info += "\n" + affix.GetInfo();
            }
            // The class's extra affix text is appended only when it is not empty.
            string Other = Base.TecAffixInfo;
            if (Other.Length > 0f)
            {
                info += '\n' + Other;
            }

            return info;
        }
    }


    public float ValueHP
    {
        get
        {
            // The flat bonus is added before the percentage: base 100, B_HP 20 and P_HP 0.1 give
            // 120 × 1.1 = 132.
            return (Base.GetHP() + CompleteValue.B_HP) * (1 + CompleteValue.P_HP);
        }
    }
    public float ValueHps
    {
        get
        {
            return Base.GetHps() * (1f + CompleteValue.P_ATKSPD);
        }
    }
    public Damage ValueDamage
    {
        get
        {
            return (Base.GetAtk() + CompleteValue.B_DMG) * (1 + CompleteValue.P_DMG);
        }
    }
    public float ValueDef
    {
        get
        {
            // Reductions stack on the part that still gets through: base 0.2 and bonus 0.5 give 1
            // − 0.8 × 0.5 = 0.6. ValueCdr, ValueDodge and ValueManaReduce use the same rule.
            return 1 - (1 - Base.GetDef()) * (1 - CompleteValue.P_DEF);
        }
    }
    public float ValueMov
    {
        get
        {
            return Base.GetMov() * (1 + CompleteValue.P_MOV);
        }
    }
    public float ValueHpr
    {
        get
        {
            // Regeneration scales with the final HP, not the base: 132 HP with a combined rate of
            // 0.05 plus a flat 2 gives 8.6.
            return ValueHP * (Base.GetHpr_P() + CompleteValue.P_HPR) + CompleteValue.B_HPR;
        }
    }
    public float ValueCdr
    {
        get
        {
            return 1 - (1 - Base.GetCDr()) * (1 - CompleteValue.P_CDR);
        }
    }
    public float ValueSkillPower
    {
        get
        {
            return Base.GetSkillPower() + CompleteValue.P_SkillPower;
        }
    }
    public float ValueDodge
    {
        get
        {
            return 1 - (1 - Base.GetDodge()) * (1 - CompleteValue.P_Dodge);
        }
    }
    public float ValueManaReduce
    {
        get
        {
            return 1 - (1 - Base.GetManaReduce()) * (1 - CompleteValue.P_ManaReduce);
        }
    }


    /// <summary>
    /// Makes up to max draws and returns the index of the first draw at or below rate, or max if
    /// none succeed: with rate 0.5 and max 3, the results 0, 1, 2 and 3 have chances 0.5, 0.25,
    /// 0.125 and 0.125.
    /// </summary>
    private int EvolutionaryNumber(int max, float rate)//进化式随机数，次数越多越容易出高值
    {
        for (int i = 0; i < max; i++)
        {
            if (UnityEngine.Random.Range(0f, 1f) <= rate)
                return i;
        }
        return max;
    }
}
