/*
 * Models one owned piece of equipment. It is built either by rolling stats from a Data_Equip
 * template with an affix count and level, or by reading a saved XML node, and it is written back
 * through XmlData or XmlData_Hero. Damage and experience are kept in scrambled form and decoded by
 * GetDamage and EquipExp. Level comes from the star-dependent exp table and scales damage,
 * defense, dodge and skill power by 10% per level. One subclass per slot binds the typed template,
 * re-resolves it from LinkID after an XML load, looks up skins, and for weapon, armor and helmet
 * adds a single gem affix.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class EquipInstance
{
    /// <summary>
    /// This static counter is shared by every instance and holds the next AutoID that the rolling
    /// constructor will hand out.
    /// </summary>
    public static int MaxAutoID = 0;
    public int AutoID = 1;
    public int LinkID = 0;
    /// <summary>
    /// A SkinID of 0 means the subclass SkinData returns the item's own template instead of a
    /// separate skin template.
    /// </summary>
    public int SkinID = 0;
    public bool UsingSkin = true;
    public bool isRead = false;
    //存入XML的變數
    /// <summary>
    /// 基礎【傷害】(*-0.231f,*-0.145f)
    /// </summary>
    private float[] Dmg = new float[2];
    /// <summary>
    /// Holds [first share × 97, second share × -177, plain value]. The EquipExp accessors write and
    /// check this layout.
    /// </summary>
    private int[] ExpData = new int[3];
    private float BaseDef;
    private float BaseSkillPower;
    private float BaseDodge;
    public List<GameAffixInstance> Affix = new List<GameAffixInstance>();
    /// <summary>
    /// Example: EquipExp 200, Star 2 and two affixes at levels 1 and 3 give 150 + 20 + (3+1) +
    /// (3+3) = 180, then the template AddExp is added.
    /// </summary>
    public int DisintegrationExp
    {
        get
        {
            float value = EquipExp * 0.75f;
            value += Star * 10;
            foreach (GameAffixInstance affix in Affix)
            {
                value += 3;
                value += affix.Level * 1;
            }
            return (int)Mathf.Round(value) + _equip.AddExp;
        }
    }


    public bool Lock = false;

    public Data_Equip Antetype;
    protected Data_Equip _equip;
    private EquipValue _Values;
    /// <summary>
    /// Records the frame in which _Values was built, so Values can tell whether its cache belongs
    /// to the current frame.
    /// </summary>
    private int ValueFrameCnt = 0;

    private List<string> AffixInfo = new List<string>();
    #region data
    public void SetDamage(float min, float max)
    {
        // Damage is stored multiplied by two different negative factors, and GetDamage divides
        // them back out. For example, min 10 is stored as -2.31.
        Dmg[0] = min * -0.231f;
        Dmg[1] = max * -0.145f;
    }
    public virtual bool isGemItem
    {
        get { return false; }
    }
    public float[] GetDamage
    {
        get
        {
            // Each call allocates a new decoded array, so reading [0] and [1] separately decodes
            // twice.
            return new float[] { Dmg[0] / -0.231f, Dmg[1] / -0.145f };
        }
    }
    public float AtkSpdReduce
    {
        get
        {
            return _equip.AtkSpdReduce;
        }
    }
    public bool Upgradable
    {
        get
        {
            return _equip.Upgradable;
        }
    }
    public int Level
    {
        get
        {
            // Returns a level from 0 to 5, looked up in the exp table chosen by the template's
            // Star.
            return ExpTable.GetLevel(EquipExp);
        }
    }
    protected int EquipExp
    {
        get
        {
            // Decodes by dividing each share back and summing. A mismatch with the plain copy in
            // ExpData[2] is reported through HeroG_Process, but the decoded value is still
            // returned.
            int CheckValue = ExpData[0] / 97 + ExpData[1] / -177;
            if (CheckValue != ExpData[2])
            {
                HeroG_Process.HaHa_IamCheater("Weapon" + LinkID + "_SetDmg=" + ExpData[2]);
            }
            return CheckValue;
        }
        set
        {
            // Splits the value into a random share and the remainder, then scales each by its
            // factor. Example: value 250 with a roll of 100 stores {9700, -26550, 250}, which
            // decodes as 100 + 150 = 250.
            ExpData[2] = value;
            ExpData[0] = Random.Range(0, value);
            ExpData[1] = value - ExpData[0];
            ExpData[0] *= 97;
            ExpData[1] *= -177;
        }
    }
    private EquipLevelExpTable ExpTable
    {
        get
        {
            // Reads Star from _equip, so the template must already be set before Level or any exp
            // query runs.
            return EquipSystem.GetExpTable(Star);
        }
    }
    public float ExpRate
    {
        get
        {
            return ExpTable.GetNextLevelRate(EquipExp);
        }
    }
    public string ItemName
    {
        get
        {
            return _equip.BaseName;
        }
    }
    public string ItemInfo
    {
        get
        {
            return _equip.text;
        }
    }
    public Sprite Icon
    {
        get
        {
            return _equip.Icon;
        }
    }
    public int Star
    {
        get
        {
            return _equip.Star;
        }
    }
    public bool isEquiping
    {
        get
        {
            bool result = false;
            // Compares by reference against the hero's equipped list. The continue does not end
            // the loop, but once result is true it stays true.
            foreach (EquipInstance Eitem in MainData.Hero.Equips)
            {
                if (Eitem == this)
                {
                    result = true;
                    continue;
                }
            }
            return result;
        }
    }

    public EquipValue Values
    {
        get
        {
            // Builds a fresh EquipValue at most once per frame. Stat changes made later in the
            // same frame are not reflected until the next frame.
            if (ValueFrameCnt != Time.frameCount || _Values == null)
            {
                ValueFrameCnt = Time.frameCount;
                _Values = new EquipValue(this);
            }
            return _Values;
        }
    }



    public EquipInstance(Data_Equip equip, int affixCnt, int affixLv, AffixTable table, bool isFixedAffixCnt)
    {
        // A template with ID 0 gets AutoID -1 and does not advance the shared counter.
        if (equip.ID == 0)
        {
            AutoID = -1;
        }
        else
        {
            AutoID = MaxAutoID;
            MaxAutoID += 1;
        }
        LinkID = equip.ID;
        _equip = equip;
        Antetype = equip;
        int Maxcnt = HeroG_GameRate.GetEquipAffixCount();
        // A fixed count skips the global cap from HeroG_GameRate; otherwise the requested count is
        // limited to that cap.
        int finalAffixCnt = isFixedAffixCnt ? affixCnt : Mathf.Min(affixCnt, Maxcnt);
        // Damage rolls are rounded to whole numbers. Defense, dodge and skill power are rounded to
        // two decimals, so 0.1234 becomes 0.12.
        float DmgMin = Mathf.Round(Random.Range(equip.DmgMin.Min, equip.DmgMin.Max));
        float DmgMax = Mathf.Round(Random.Range(equip.DmgMax.Min, equip.DmgMax.Max));
        SetDamage(DmgMin, DmgMax);
        BaseDef = Mathf.Round(Random.Range(equip.DefMin, equip.DefMax) * 100) / 100;
        BaseDodge = Mathf.Round(Random.Range(equip.DodgeMin, equip.DodgeMax) * 100) / 100;
        BaseSkillPower = Mathf.Round(Random.Range(equip.SkillPowerMin, equip.SkillPowerMax) * 100) / 100;

        // Fixed affixes are always added first and count toward finalAffixCnt. If they already
        // fill or exceed it, no random affixes are added.
        foreach (var AffixF in equip.FixedAffix)
        {
            Affix.Add(AffixF.GetInstance());
        }
        int restSlot = finalAffixCnt - equip.FixedAffix.Count;
        if (restSlot > 0)
        {
            // The affix level for random affixes is capped by the global limit, whatever affixLv
            // the caller passed.
            int finalLv = Mathf.Min(affixLv, HeroG_GameRate.GetEquipAffixLevel());
            foreach (GameAffix AffixA in table.GetAffix(restSlot))
            {
                Affix.Add(AffixA.GetInstance(finalLv));
            }
        }
    }
    /// <summary>
    /// This constructor leaves _equip and Antetype unset. Each subclass constructor resolves them
    /// from LinkID, and any member that reads _equip depends on that step.
    /// </summary>
    public EquipInstance(XmlNode xml)
    {
        AutoID = (int)NodeXml.GetNodeVal(xml, "ID");
        LinkID = (int)NodeXml.GetNodeVal(xml, "Link");
        SkinID = (int)NodeXml.GetNodeVal(xml, "Skin");
        UsingSkin = (bool)NodeXml.GetNodeVal(xml, "SkinSW");
        // Assigning through the setter re-scrambles the value with a new random split, so the
        // stored shares differ after every load.
        EquipExp = (int)NodeXml.GetNodeVal(xml, "Exp");
        BaseDef = (float)NodeXml.GetNodeVal(xml, "Def");
        BaseDodge = (float)NodeXml.GetNodeVal(xml, "Dodge");
        BaseSkillPower = (float)NodeXml.GetNodeVal(xml, "SkillPower");
        BaseSkillPower = (float)NodeXml.GetNodeVal(xml, "SkillPower");
        
        float DmgMin = (float)NodeXml.GetNodeVal(xml, "DmgMin");
        float DmgMax= (float)NodeXml.GetNodeVal(xml, "DmgMax");
        // The XML holds plain damage values, which SetDamage encodes again.
        SetDamage(DmgMin, DmgMax);
        foreach (XmlNode node in NodeXml.GetNodes(xml, "AffixLs/Affix"))
        {
            GameAffixInstance AffixIns = new GameAffixInstance(node);
            Affix.Add(AffixIns);
        }
        string readbool = (string)NodeXml.GetNodeVal(xml, "Read");
        // XmlData writes these flags as 1 or 0, so only the text "1" counts as true.
        isRead = readbool == "1";
        string Lockbool = (string)NodeXml.GetNodeVal(xml, "Lock");
        Lock = Lockbool == "1";
    }


    #endregion
    #region function

    public void AddExp(int exp)
    {
        // Runs the getter's consistency check first, then the setter stores the new total with a
        // fresh random split.
        EquipExp += exp;
    }
    public List<string> GetAffixInfo()
    {
        // The same list object is reused, so a list returned by an earlier call is cleared and
        // refilled here.
        AffixInfo.Clear();
        foreach (GameAffixInstance affix in Affix)
        {
            AffixInfo.Add(affix.GetInfo());
        }
        return AffixInfo;
    }

    /// <summary>
    /// Writes every field that the XML constructor reads back: damage decoded, experience as the
    /// plain total, and flags as 1 or 0.
    /// </summary>
    public NodeXml XmlData()
    {
        NodeXml[] XnodeAffixs = new NodeXml[Affix.Count];
        for (int i = 0; i < Affix.Count; i++)
        {
            XnodeAffixs[i] = Affix[i].XmlData();
        }
        NodeXml id = new NodeXml("ID", AutoID);
        NodeXml link = new NodeXml("Link", LinkID);
        NodeXml dmgMin = new NodeXml("DmgMin", GetDamage[0]);
        NodeXml dmgMax = new NodeXml("DmgMax", GetDamage[1]);
        NodeXml def = new NodeXml("Def", BaseDef);
        NodeXml skin = new NodeXml("Skin", SkinID);
        NodeXml skinBool = new NodeXml("SkinSW", UsingSkin);
        NodeXml exp = new NodeXml("Exp", EquipExp);
        NodeXml affix = new NodeXml("AffixLs", XnodeAffixs);
        NodeXml Dodge = new NodeXml("Dodge", BaseDodge);
        NodeXml SkillPower = new NodeXml("SkillPower", BaseSkillPower);
        NodeXml lockbool = new NodeXml("Lock", Lock ? 1 : 0);
        NodeXml readbool = new NodeXml("Read", isRead ? 1 : 0);
        return new NodeXml("Equip", new NodeXml[] {  id, link, dmgMin, dmgMax, def, skin, skinBool, exp, affix,Dodge, SkillPower,readbool,lockbool });
    }
    /// <summary>
    /// The caller chooses the tag name. SkinSW, Read and Lock are left out, unlike in XmlData.
    /// </summary>
    public NodeXml XmlData_Hero(string TagName)
    {
        NodeXml[] XnodeAffixs = new NodeXml[Affix.Count];
        for (int i = 0; i < Affix.Count; i++)
        {
            XnodeAffixs[i] = Affix[i].XmlData();
        }
        NodeXml id = new NodeXml("ID", AutoID);
        NodeXml link = new NodeXml("Link", LinkID);
        NodeXml dmgMin = new NodeXml("DmgMin", GetDamage[0]);
        NodeXml dmgMax = new NodeXml("DmgMax", GetDamage[1]);
        NodeXml def = new NodeXml("Def", BaseDef);
        NodeXml skin = new NodeXml("Skin", SkinID);
        NodeXml exp = new NodeXml("Exp", EquipExp);
        NodeXml affix = new NodeXml("AffixLs", XnodeAffixs);
        NodeXml Dodge = new NodeXml("Dodge", BaseDodge);
        NodeXml SkillPower = new NodeXml("SkillPower", BaseSkillPower);
        return new NodeXml(TagName, new NodeXml[] { id, link, dmgMin, dmgMax, def, skin, exp, affix, Dodge, SkillPower});
    }
    /// <summary>
    /// Builds rich text in this order: optional set name, base values, affixes, and the localized
    /// description.
    /// </summary>
    public virtual string CompleteInformation
    {
        get
        {
            Data_EquipSet set = EquipSetSystem.GetEquipSet(this);
            string SetInfo = set == null ? string.Empty : RichText.Color("(" + set.EquipSetName + ")", RichTextColor.yellow) + "\n";

            string BaseInfo = SetInfo + RichText.Color(CommonWords.Sys_BaseValue, RichTextColor.orange) + "\n";
            string BaseValue = string.Empty;
            BaseValue += CommonWords.Value_Dmg + ":" + ValueDmg.DamageString + "\n";
            if (AtkSpdReduce > 0)
            {
                // Shown as a percentage with one decimal. For example, 0.0456 becomes Round(45.6)
                // / 10 = 4.6%.
                BaseValue += CommonWords.Value_EquipWeight + ":" + (Mathf.Round(AtkSpdReduce * 1000) / 10) + "%\n";
            }
            if (ValueDef > 0)
            {
                BaseValue += CommonWords.Value_Def + ":" + (Mathf.Round(ValueDef * 1000) / 10) + "%\n";
            }
            BaseInfo += BaseValue;


            string AffixName = string.Empty;
            string AffixInfo = string.Empty;
            List<string> AffixList = GetAffixInfo();
            if (AffixList.Count > 0)
            {
                AffixName = RichText.Color(CommonWords.Sys_Affix, RichTextColor.orange) + "\n";
            }
            foreach (string info in AffixList)
            {
                AffixInfo += info + "\n";
            }
            string AffixFinal = AffixName + RichText.Color(AffixInfo, RichTextColor.lightblue);

            string GameInfoName = RichText.Color(CommonWords.Sys_Info, RichTextColor.orange) + "\n" + ItemInfo;

            string result = BaseInfo + AffixFinal + GameInfoName;
            return result;
        }
    }
    public string LevelString
    {
        get
        {
            // Levels 1 to 4 show "+n". Level 5, the table's highest, shows "Max".
            if (Level == 0)
            {
                return string.Empty;
            }
            else if (Level < 5)
            {
                return "+" + Level;
            }
            else
            {
                return "Max";
            }
        }
    }
    /// <summary>
    /// An item can be deleted only when the hero is not wearing it and it is not locked.
    /// </summary>
    public bool Deleteable
    {
        get
        {
            if (isEquiping)
            {
                return false;
            }
            else
            {
                return !Lock;
            }
        }
    }
    public void Read()
    {
        isRead = true;
    }
    public virtual void GemUpgarde()
    {
    }
    #endregion

    public Damage ValueDmg
    {
        get
        {
            // Each level adds 10% to the base damage, so level 3 multiplies it by 1.3.
            return new Damage(GetDamage[0], GetDamage[1]) * (1 + Level * 0.1f);
        }
    }
    public bool Equipable
    {
        get
        {
            return _equip.Equipable;
        }
    }
    public float ValueDef
    {
        get
        {
            // A base of zero or less yields 0 without scaling.
            return BaseDef > 0 ? BaseDef * (1 + Level * 0.1f) : 0;
        }
    }
    public float ValueDodge
    {
        get
        {
            return BaseDodge > 0 ? BaseDodge * (1 + Level * 0.1f) : 0;
        }
    }
    public float ValueSkillPower
    {
        get
        {
            return BaseSkillPower > 0 ? BaseSkillPower * (1 + Level * 0.1f) : 0;
        }
    }
    /// <summary>
    /// Previews the level after adding exp without changing the stored experience.
    /// </summary>
    public int GetNextLevel(int AddExp)
    {
        return ExpTable.GetLevel(EquipExp + AddExp);
    }
    public float GetNextExpRate(int AddExp)
    {
        return ExpTable.GetNextLevelRate(EquipExp + AddExp);
    }
}
#region 饰品
public class EquipInstance_Adronment : EquipInstance
{
    public Data_EquipAdornment LinkData;
    public EquipInstance_Adronment(Data_Equip equip, int affixCnt, int affixLv, AffixTable table, bool isFixedAffixCnt)
        : base(equip, affixCnt, affixLv, table, isFixedAffixCnt)
    {
        // The as cast gives null when the template passed in is not an adornment.
        LinkData = equip as Data_EquipAdornment;
    }
    public EquipInstance_Adronment(XmlNode xml)
        : base(xml)
    {
        // Resolves the template here because the base XML constructor does not set _equip.
        _equip = EquipSystem.GetAntetype_Adornment(LinkID);
        LinkData = _equip as Data_EquipAdornment;
        Antetype = LinkData;
    }
    public Data_EquipAdornment SkinData
    {
        get
        {
            if (SkinID == 0)
            {
                return LinkData;
            }
            else
            {
                return EquipSystem.GetAntetype_Adornment(SkinID);
            }
        }
    }
}
#endregion
#region 盔甲
public class EquipInstance_Aromr : EquipInstance
{
    public Data_EquipArmor LinkData;
    public EquipInstance_Aromr(Data_Equip equip, int affixCnt, int affixLv, AffixTable table, bool isFixedAffixCnt)
        : base(equip, affixCnt, affixLv, table, isFixedAffixCnt)
    {
        LinkData = equip as Data_EquipArmor;
    }
    public EquipInstance_Aromr(XmlNode xml)
        : base(xml)
    {
        _equip = EquipSystem.GetAntetype_Armor(LinkID);
        LinkData = _equip as Data_EquipArmor;
        Antetype = LinkData;
    }
    public Data_EquipArmor SkinData
    {
        get
        {
            if (SkinID == 0)
            {
                return LinkData;
            }
            else
            {
                return EquipSystem.GetAntetype_Armor(SkinID);
            }
        }
    }
    public override void GemUpgarde()
    {
        // Armor uses gem affix 3002 and adds it at level 0 only once. isGemItem checks the same
        // ID.
        GameAffix gemAffix = GameAffixSystem.GetAntetypeAffix(3002);
        foreach (GameAffixInstance af in Affix)
        {
            if (af.Link.ID == gemAffix.ID)
            {
                return;
            }
        }
        Affix.Add(gemAffix.GetInstance(0));
    }
    public override bool isGemItem
    {
        get
        {
            foreach (GameAffixInstance af in Affix)
            {
                if (af.Link.ID == 3002)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
#endregion
#region 頭盔
public class EquipInstance_Helmet : EquipInstance
{
    public Data_EquipHelmet LinkData;
    public EquipInstance_Helmet(Data_Equip equip, int affixCnt, int affixLv, AffixTable table, bool isFixedAffixCnt)
        : base(equip, affixCnt, affixLv, table, isFixedAffixCnt)
    {
        LinkData = equip as Data_EquipHelmet;
    }
    public EquipInstance_Helmet(XmlNode xml)
        : base(xml)
    {
        _equip = EquipSystem.GetAntetype_Helment(LinkID);
        LinkData = _equip as Data_EquipHelmet;
        Antetype = LinkData;
    }
    public Data_EquipHelmet SkinData
    {
        get
        {
            if (SkinID == 0)
            {
                return LinkData;
            }
            else
            {
                return EquipSystem.GetAntetype_Helment(SkinID);
            }
        }
    }
    /// <summary>
    /// Helmets use gem affix 3003, following the same add-once rule as armor and weapons.
    /// </summary>
    public override void GemUpgarde()
    {
        GameAffix gemAffix = GameAffixSystem.GetAntetypeAffix(3003);
        foreach (GameAffixInstance af in Affix)
        {
            if (af.Link.ID == gemAffix.ID)
            {
                return;
            }
        }
        Affix.Add(gemAffix.GetInstance(0));
    }
    public override bool isGemItem
    {
        get
        {
            foreach (GameAffixInstance af in Affix)
            {
                if (af.Link.ID == 3003)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
#endregion
#region 簡易單位
public class EquipInstance_Unit : EquipInstance
{
    public Data_EquipUnit LinkData;
    public EquipInstance_Unit(Data_Equip equip, int affixCnt, int affixLv, AffixTable table, bool isFixedAffixCnt)
        : base(equip, affixCnt, affixLv, table, isFixedAffixCnt)
    {
        LinkData = equip as Data_EquipUnit;
    }
    public EquipInstance_Unit(XmlNode xml)
        : base(xml)
    {
        _equip = EquipSystem.GetAntetype_Unit(LinkID);
        LinkData = _equip as Data_EquipUnit;
        Antetype = LinkData;
    }
    public Data_EquipUnit SkinData
    {
        get
        {
            if (SkinID == 0)
            {
                return LinkData;
            }
            else
            {
                return EquipSystem.GetAntetype_Unit(SkinID);
            }
        }
    }
    /// <summary>
    /// Checks by reference every equip list of every army, unlike isEquiping, which looks only at
    /// the hero.
    /// </summary>
    public bool isEquip()
    {
        foreach(ArmyInstance army in ArmySystem.InstanceLs)
        {
            foreach(EquipInstance equip in army.Equips)
            {
                if(this==equip )
                {
                    return true;
                }
            }
        }
        return false;
    }
}
#endregion
#region 武裝
public class EquipInstance_Weapon : EquipInstance
{
    public Data_EquipWeapon LinkData;

    public EquipInstance_Weapon(Data_Equip equip, int affixCnt, int affixLv, AffixTable table, bool isFixedAffixCnt)
        : base(equip, affixCnt, affixLv, table, isFixedAffixCnt)
    {
        LinkData = equip as Data_EquipWeapon;
    }
    public EquipInstance_Weapon(XmlNode xml)
        : base(xml)
    {
        _equip = EquipSystem.GetAntetype_Weapon(LinkID);
        LinkData = _equip as Data_EquipWeapon;
        Antetype = LinkData;
    }

    public Data_EquipWeapon SkinData
    {
        get
        {
            if (SkinID == 0)
            {
                return LinkData;
            }
            else
            {
                return EquipSystem.GetAntetype_Weapon(SkinID);
            }
        }
    }
    public WeaponType Type
    {
        get { return LinkData.Type; }
    }
    public float Base_Hps
    {
        get
        {
            return LinkData.AttackSpeed;
        }
    }
    public override string CompleteInformation
    {
        get
        {
            Data_EquipSet set = EquipSetSystem.GetEquipSet(this);
            string SetInfo = set == null ? string.Empty : RichText.Color("(" + set.EquipSetName + ")", RichTextColor.yellow) + "\n";

            string BaseInfo = SetInfo + RichText.Color(CommonWords.Sys_BaseValue, RichTextColor.orange) + "\n";
            string BaseValue = string.Empty;
            BaseValue += CommonWords.Value_Dmg + ":" + ValueDmg.DamageString + "\n";
            // Shows the reciprocal of AttackSpeed rounded to two decimals, so the default 0.8
            // displays as 1.25.
            BaseValue += CommonWords.Value_BaseHps + ":" + (Mathf.Round(1 / LinkData.AttackSpeed * 100) / 100) + "(" + CommonWords.Time_Second + ")" + "\n";
            if (ValueDef > 0)
            {
                BaseValue += CommonWords.Value_Def + ":" + (Mathf.Round(ValueDef * 1000) / 10) + "%\n";
            }
            BaseInfo += BaseValue;
            string SkillInfo = string.Empty;
            if (LinkData.skill != null)
            {
                SkillInfo += RichText.Color(CommonWords.Sys_Skill + "\n", RichTextColor.orange);
                SkillInfo += RichText.Color(LinkData.skill.Name, RichTextColor.yellow) + "\n";
                SkillInfo += LinkData.skill.Info + "\n";
            }
            
            string AffixName = string.Empty;
            string AffixInfo = string.Empty;
            List<string> AffixList = GetAffixInfo();
            if (AffixList.Count > 0)
            {
                AffixName = RichText.Color(CommonWords.Sys_Affix, RichTextColor.orange) + "\n";
            }
            foreach (string info in AffixList)
            {
                AffixInfo += info + "\n";
            }
            string AffixFinal = AffixName + RichText.Color(AffixInfo, RichTextColor.lightblue);

            string GameInfoName = RichText.Color(CommonWords.Sys_Info, RichTextColor.orange) + "\n" + ItemInfo;

            // Weapons place the skill block after the affixes and before the description.
            string result = BaseInfo + AffixFinal + SkillInfo + GameInfoName;
            return result;
        }
    }
    public override void GemUpgarde()
    {
        // Weapons use gem affix 3001 and add it at level 0 only once.
        GameAffix gemAffix = GameAffixSystem.GetAntetypeAffix(3001);
        foreach (GameAffixInstance af in Affix)
        {
            if (af.Link.ID == gemAffix.ID)
            {
                return;
            }
        }
        Affix.Add(gemAffix.GetInstance(0));
    }
    public override bool isGemItem
    {
        get
        {
            foreach (GameAffixInstance af in Affix)
            {
                if (af.Link.ID == 3001)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
#endregion
