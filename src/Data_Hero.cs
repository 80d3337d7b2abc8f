/*
 * Specialises a class as a hero whose stats, skill, range and look come from Equip_Weapon,
 * Equip_Helmet, Equip_Aromr and two Equip_Adronment slots. An unset slot reads as the matching
 * EquipSystem null item. The stat getters layer Technology bonuses over the equipment totals from
 * the base class. SetEquip copies the weapon, helmet and armour skins onto the base prefab's
 * UnitSkin before it is cloned. XmlData saves the slots as ids, and LoadXml restores them through
 * EquipSystem lookups.
 */
using System.Collections.Generic;
using UnityEngine;
using Meltenix;
using System.Xml;
public class Data_Hero : Data_Class{
    public AllyUnit HeroBase;
    public Data_Skill HeroSkill
    {
        get
        {
            // The skill comes wholly from the weapon's linked data, so changing the weapon changes
            // the skill.
            return Equip_Weapon.LinkData.skill;
        }
    }
    public override string SkillInfo
    {
        get
        {
            if(HeroSkill != null)
            {
                return HeroSkill.Name + "\n" + HeroSkill.Info;
            }
            // With no weapon skill the text is the literal None, rather than the empty string the
            // base class returns.
            return "None";
        }
    }
    public override AllyUnit BaseType { get { return HeroBase; } }
    ////裝備////
    EquipInstance_Weapon _Equip_Weapon;
    public EquipInstance_Weapon Equip_Weapon
    {
        get
        {
            // An unset slot reads as the shared null weapon, and the setter stores null as is, so
            // assigning null returns the slot to that item.
            return _Equip_Weapon==null?EquipSystem.Null_Weapon:_Equip_Weapon;
        }
        set
        {
            _Equip_Weapon = value;
        }
    }
    EquipInstance_Helmet _Equip_Helmet;
    public EquipInstance_Helmet Equip_Helmet
    {
        get
        {
            return _Equip_Helmet==null?EquipSystem.Null_Helmet:_Equip_Helmet;
        }
        set
        {
            _Equip_Helmet = value;
        }
    }
    EquipInstance_Aromr _Equip_Aromr;
    public EquipInstance_Aromr Equip_Aromr
    {
        get
        {
            return _Equip_Aromr==null?EquipSystem.Null_Armor:_Equip_Aromr;
        }
        set
        {
            _Equip_Aromr = value;
        }
    }
    EquipInstance_Adronment _Equip_Adronment1;
    public EquipInstance_Adronment Equip_Adronment1
    {
        get
        {
            return _Equip_Adronment1==null?EquipSystem.Null_Adronment:_Equip_Adronment1;
        }
        set
        {
            _Equip_Adronment1 = value;
        }
    }
    EquipInstance_Adronment _Equip_Adronment2;
    public EquipInstance_Adronment Equip_Adronment2
    {
        get
        {
            return _Equip_Adronment2==null ? EquipSystem.Null_Adronment : _Equip_Adronment2;
        }
        set
        {
            _Equip_Adronment2 = value;
        }
    }
    ////////////裝備速取////////////
    protected override void SetEquip()
    {
        // Skins are written onto the BaseType prefab itself; GetUnit and GetDisplay call this
        // before instantiating, so each copy carries the current equipment look.
        UnitSkin skin = BaseType.GetComponent<UnitSkin>();
        if(Equip_Weapon != null)
        {
            // Both branches leave the skin slot equal to the item's skin, so an item without a
            // skin clears whatever an earlier hero set on the shared prefab.
            if(Equip_Weapon.SkinData.LeftSkin != null)
            {
                skin.Skin_WeaponL = Equip_Weapon.SkinData.LeftSkin;
            }
            else
            {
                skin.Skin_WeaponL = null;
            }
            if(Equip_Weapon.SkinData.RightSkin != null)
            {
                skin.Skin_WeaponR = Equip_Weapon.SkinData.RightSkin;
            }
            else
            {
                skin.Skin_WeaponR = null;
            }
        }
        if(Equip_Helmet != null)
        {
            if(Equip_Helmet.SkinData.Skin != null)
            {
                skin.Skin_Head = Equip_Helmet.SkinData.Skin;
            }
            else
            {
                skin.Skin_Head = null;
            }
        }
        if(Equip_Aromr != null)
        {
            if(Equip_Aromr.SkinData.Skin != null)
            {
                skin.Skin_Body = Equip_Aromr.SkinData.Skin;
            }
            else
            {
                skin.Skin_Body = null;
            }
        }
       

    }
    public override AllyUnit GetUnit()
    {
        // The weapon's own AttachAI prefabs are added after the class-level ones already attached
        // by the base method.
        AllyUnit u = base.GetUnit();
        foreach(GameObject ai in Equip_Weapon.LinkData.AttachAI)
        {
            AttachAIObj(ai, u);
        }
        return u;
    }
    public override EquipInstance[] Equips
    {
        get
        {
            // A fresh array is built on each read, in the order armour, helmet, weapon and the two
            // adornment slots; AllEquipValues, AffixList and GetHps all iterate it.
            return new EquipInstance[]{Equip_Aromr,Equip_Helmet,Equip_Weapon,Equip_Adronment1,Equip_Adronment2};
        }
    }
    public override List<GameAffixInstance> AffixList
    {
        get
        {
            // Starts from the base list of building and set affixes, then adds each equipped
            // item's affixes and the hero-only building affixes at level 0, all on the one list
            // object the base class reuses.
            List<GameAffixInstance> list = base.AffixList;
            foreach(EquipInstance ei in Equips)
            {
                foreach(GameAffixInstance gai in ei.Affix)
                {
                    list.Add(gai);
                }
            }
            foreach(GameAffix ga in BuildingSystem.HeroAffix)
            {
                list.Add(ga.GetInstance(0));
            }
            return list;
        }
    }
    ///////英雄數值計算//////
    public override Damage GetAtk()
    {
        // The weapon-master multiplier (1 plus 0.01 a level) scales only the flat equipment
        // damage: B_DMG 10 at level 5 gives 10.5.
        Damage ma =AllEquipValues.B_DMG * Technology.Hero_WeaponMaster;
        Damage bh = Technology.Hero_BraveHeart_Damage;
        // BraveHeart damage is flat like Atk: Atk 10, BraveHeart 2 and 10.5 from equipment with
        // P_DMG 0.2 give 22.5 * 1.2 = 27.
        return (Atk + bh + ma) * (1 + AllEquipValues.P_DMG);
    }
    public override float GetHP()
    {
        float mab = AllEquipValues.B_HP;
        float mah = Technology.Hero_BraveHeart_HP;
        // Flat HP from equipment and BraveHeart is added to base HP before the percent bonus: 20 +
        // 100 + 10 with P_HP 0.1 gives 143.
        return (mab + HP + mah) * (1 + AllEquipValues.P_HP);
    }
    public override float GetDef()
    {
        float mab =AllEquipValues.P_DEF;
        float mah = Technology.Hero_BraveHeart_Def;
        // ArmorMaster closes part of the gap between the equipment defence and 1: P_DEF 0.5 with
        // ArmorMaster 0.2 becomes 0.5 + 0.5 * 0.2 = 0.6.
        mab += (1 - mab) * Technology.Hero_ArmorMaster;
        // The three sources then stack multiplicatively: Def 0.2, 0.6 and BraveHeart 0.1 give 1 -
        // 0.8 * 0.4 * 0.9 = 0.712.
        return 1 - (1 - Def)* (1 - mab) * (1 - mah);
    }
    public override float GetHps()
    {
        float spd = 1;
        foreach(EquipInstance ei in Equips)
        {
            // Each item's AtkSpdReduce cuts the rate by its fraction, and the cuts multiply: two
            // items at 0.1 leave 0.81.
            spd *= 1 - ei.AtkSpdReduce;
        }
        // A weapon base rate of 2 with P_ATKSPD 0.25 and that factor gives 2 * 1.25 * 0.81 =
        // 2.025.
        return Equip_Weapon.Base_Hps * (1 + AllEquipValues.P_ATKSPD) * spd; 
    }
    public override float GetRangMax()
    {
        return Equip_Weapon.LinkData.RangeMax;
    }
    public override float GetRangMin()
    {
        return Equip_Weapon.LinkData.RangeMin;
    }
    ////////////////////輸出////////////////////
    public NodeXml XmlData()
    {
        // Only each slot's AutoID is saved, including the placeholder's for empty slots. The tag
        // names, Helment and Aromr among them, are the ones LoadXml reads back.
        NodeXml nx_w = new NodeXml("Weapon", Equip_Weapon.AutoID);
        NodeXml nx_a = new NodeXml("Aromr", Equip_Aromr.AutoID);
        NodeXml nx_h = new NodeXml("Helment", Equip_Helmet.AutoID);
        NodeXml nx_ad1 = new NodeXml("Adronment1", Equip_Adronment1.AutoID);
        NodeXml nx_ad2 = new NodeXml("Adronment2", Equip_Adronment2.AutoID);
        return new NodeXml("Hero", new NodeXml[]{nx_w,nx_a,nx_h,nx_ad1,nx_ad2 });
    }
    public NodeXml XmlData_Hero()
    {
        // Each item writes its own node under a short key, and the five nodes are grouped under
        // HeroG, apart from the id-only node above.
        NodeXml _w = Equip_Weapon.XmlData_Hero("we");
        NodeXml _a = Equip_Aromr.XmlData_Hero("ar");
        NodeXml _h = Equip_Helmet.XmlData_Hero("he");
        NodeXml _d1 = Equip_Adronment1.XmlData_Hero("ad1");
        NodeXml _d2 = Equip_Adronment2.XmlData_Hero("ad2");
        return new NodeXml("HeroG", new NodeXml[] { _w, _a, _h, _d1, _d2 });
    }
    public void LoadXml(XmlNode xml)
    {
        // Each id is cast to int and resolved through EquipSystem; the result is stored as is, and
        // a null result later reads as the placeholder item.
        Equip_Weapon     = EquipSystem.GetWeapon((int)NodeXml.GetNodeVal(xml, "Weapon"));
        Equip_Helmet     = EquipSystem.GetHelment((int)NodeXml.GetNodeVal(xml, "Helment"));
        Equip_Aromr      = EquipSystem.GetArmor((int)NodeXml.GetNodeVal(xml, "Aromr"));
        Equip_Adronment1 = EquipSystem.GetAdronment((int)NodeXml.GetNodeVal(xml, "Adronment1"));
        Equip_Adronment2 = EquipSystem.GetAdronment((int)NodeXml.GetNodeVal(xml, "Adronment2"));
    }
    public void Clear()
    {
        // Clears the backing fields directly, so every slot reads as its null placeholder.
        _Equip_Weapon = null;
        _Equip_Helmet = null;
        _Equip_Aromr = null;
        _Equip_Adronment1 = null;
        _Equip_Adronment2 = null;
    }
    public override string ValueInfo
    {
        get
        {
            string info = base.ValueInfo;
            // The base text already ends in a newline, so this adds a blank line before the
            // equipment-set description.
            info += "\n" + EquipSetSystem.EquipSetInfo(this);
            return info;
        }
    }
}
