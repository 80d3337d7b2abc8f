/*
 * Lets the player choose which item fills one of the hero's equipment slots, and shows how the
 * hero's stats change. Display records the slot type and the parent view, snapshots the hero's
 * current stats as a baseline, builds a grid of candidate items over several frames, and shows the
 * equipped item's details. Each grid cell calls SelectEquip, which writes the choice straight onto
 * the hero, refreshes the details and re-colours every stat against the baseline. A stat turns
 * green if it is higher, red if it is lower, and white if it is equal at one decimal. Close hides
 * the view and hands control back to the parent.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using UnityEngine.UI;

public class UI_HeroEquipSelect : MonoBehaviour {

    public UI_HeroEquipSelectField FieldAssets;

    public UI_Slider ItemListSlider;
    public UI_Slider EquipInfoSlider;

    public Image EquipIcon;
    public Text EquipName;
    public Text EquipInfo;

    public Text Value_Dmg;

    public Text Value_Hps;

    public Text Value_HP;

    public Text Value_Def;

    public Text Value_Dodge;

    public Text Value_Skill;

    /// <summary>
    /// Read from MainData on every access, so this always reflects whatever hero MainData currently
    /// holds.
    /// </summary>
    Data_Hero Hero { get { return MainData.Hero; } }

    List<UI_HeroEquipSelectField> Fields = new List<UI_HeroEquipSelectField>();

    /// <summary>
    /// Baseline stats taken in Display. DieplayValue compares the live stats against these, so they
    /// stay fixed while the player tries items, until the next Display call.
    /// </summary>
    Damage initDmg;
    float initHps;
    float initHP;
    float initDef;
    float initDodge;
    float initSkill;

    /// <summary>
    /// Maps the slot string in type to the matching hero field. A type outside the five cases
    /// yields null.
    /// </summary>
    public EquipInstance currentEquip
    {
        get
        {
            EquipInstance equip = null;

            switch (type)
            {
                case "Helmet":
                    equip = Hero.Equip_Helmet;
                    break;
                case "Weapon":
                    equip = Hero.Equip_Weapon;
                    break;
                case "Armor":
                    equip = Hero.Equip_Aromr;
                    break;
                case "Adronment1":
                    equip = Hero.Equip_Adronment1;
                    break;
                case "Adronment2":
                    equip = Hero.Equip_Adronment2;
                    break;
            }
            return equip;
        }
    }

    /// <summary>
    /// Must run before the other methods here, because it sets type and parent, which currentEquip,
    /// SelectEquip and Close rely on. The baseline is read before the view can change any
    /// equipment.
    /// </summary>
    public void Display(UI_HeroEquip p,string EquipType)
    {
        type = EquipType;
        parent = p;

        initDmg = Hero.GetAtk();
        initHP = Hero.GetHP();
        initDef = Hero.GetDef();
        initHps = Hero.GetHps();
        initDodge = Hero.GetDodge();
        initSkill = Hero.GetSkillPower();

        gameObject.SetActive(true);

        // DrawFields spreads cell creation over frames, so DisplayEquipInfo runs at once while the
        // grid is still filling.
        StartCoroutine(DrawFields());
        DisplayEquipInfo();

        CheckEquipAchievement();
    }

    public void Close()
    {
        gameObject.SetActive(false);
        parent.DisplayState();
    }

    IEnumerator DrawFields()
    {
        // Removes cells left from an earlier Display so items from different slots never mix.
        ClearFields();

        List<EquipInstance> equip = new List<EquipInstance>();

        // Each list starts with that slot's null item, so grid cell 0 always lets the player empty
        // the slot.
        switch (type)
        {
            case "Helmet":
                equip.Add(EquipSystem.Null_Helmet);

                foreach (var e in EquipSystem.Helmets)
                {
                    // Only items with a non-zero LinkID that are marked Equipable are offered.
                    if (e.LinkID != 0 && e.Equipable)
                    {
                        equip.Add(e);
                    }
                }
                break;
            case "Weapon":
                equip.Add(EquipSystem.Null_Weapon);

                foreach (var e in EquipSystem.Weapons)
                {
                    if (e.LinkID != 0 && e.Equipable)
                    {
                        equip.Add(e);
                    }
                }
                break;
            case "Armor":

                equip.Add(EquipSystem.Null_Armor);

                foreach (var e in EquipSystem.Armors)
                {
                    if (e.LinkID != 0 && e.Equipable)
                    {
                        equip.Add(e);
                    }
                }
                break;
            // Both adornment slots share one source list. An item worn in the other adornment slot
            // is left out, so one item cannot fill both slots. Only LinkID is checked here, not
            // Equipable. A type that names neither adornment slot gets just the null item.
            default:

                equip.Add(EquipSystem.Null_Adronment);

                foreach (var e in EquipSystem.Adornments)
                {
                    if (e != EquipSystem.Null_Adronment)
                    {
                        if (type == "Adronment1" && Hero.Equip_Adronment2 != e)
                        {
                            if (e.LinkID != 0)
                            {
                                equip.Add(e);
                            }
                        }
                        else if (type == "Adronment2" && Hero.Equip_Adronment1 != e)
                        {
                            if (e.LinkID != 0)
                            {
                                equip.Add(e);
                            }
                        }
                    }
                }
                break;
        }

        for (int i = 0; i < equip.Count; i++)
        {
            var e = equip[i];

            // The grid is four cells wide with 80-unit spacing, and rows grow downward. For
            // example, i = 5 gives x = 1 and y = 1, so the cell sits at (80, -80).
            float x = i % 4;
            float y = Mathf.Floor(i / 4f);

            var field = FieldAssets.Create(new Vector2(80 * x, 80 * -y), e, this);

            Fields.Add(field);
            // Reloads the slider after each cell so the scroll range grows as the grid fills.
            ItemListSlider.LoadSubs();

            // Yields after every cell, so one cell appears per frame.
            yield return 0;

        }


    }

    public void DisplayEquipInfo()
    {
        DieplayValue();

        EquipInstance equip = currentEquip;

        EquipIcon.sprite = equip.Icon;
        EquipIcon.color = EquipIcon.sprite == null ? Color.clear : Color.white;
        EquipName.text = equip.ItemName;
        EquipInfo.text = equip.CompleteInformation;

        // The info box is resized to the text's preferred height, and the slider is given that
        // height as its scroll length.
        Vector2 size = EquipInfo.rectTransform.sizeDelta;

        size.y = EquipInfo.preferredHeight;

        EquipInfo.rectTransform.sizeDelta = size;

        EquipInfoSlider.LoadSubs(size.y);
    }

    /// <summary>
    /// Defense, dodge and skill power are shown as percentages with one decimal, e.g. 0.1234
    /// becomes 12.3%. The Hps line shows 1 / GetHps with two decimals, e.g. GetHps 0.8 shows 1.25
    /// seconds.
    /// </summary>
    public void DieplayValue()
    {

        Value_Dmg.text = CommonWords.Value_Dmg + " : " + Hero.GetAtk().DamageString;

        Value_HP.text = CommonWords.Value_HP + " : " + Hero.GetHP();

        Value_Def.text = CommonWords.Value_Def + " : " + (Mathf.Round(Hero.GetDef() * 1000f) / 10f) +"%";

        Value_Hps.text = CommonWords.Value_Hps + " : " + (Mathf.Round(1f/Hero.GetHps() * 100f) / 100f) + "("+CommonWords.Time_Second+")";

        Value_Dodge.text = CommonWords.Value_Dodge + " : " + (Mathf.Round(Hero.GetDodge() * 1000f) / 10f) + "%";

        Value_Skill.text = CommonWords.Value_SkillPower + " : " + (Mathf.Round(Hero.GetSkillPower() * 1000f) / 10f) + "%";


        // - Check upValue - //
        Value_Dmg.color = Equal(Hero.GetAtk().Mean, initDmg.Mean) ? Color.white : (MoreThen(Hero.GetAtk().Mean, initDmg.Mean) ? Color.green : Color.red);
        // Defense, Hps, dodge and skill power are scaled by 100 before comparing, so the
        // one-decimal rounding in Equal and MoreThen works at a tenth of a percent. Damage is
        // compared by its Mean, and HP is compared raw.
        Value_HP.color = Equal(Hero.GetHP(), initHP) ? Color.white : (MoreThen(Hero.GetHP(), initHP) ? Color.green : Color.red);
        Value_Def.color = Equal(Hero.GetDef() * 100, initDef * 100) ? Color.white : (MoreThen(Hero.GetDef() * 100, initDef * 100) ? Color.green : Color.red);
        Value_Hps.color = Equal(Hero.GetHps() * 100, initHps * 100) ? Color.white : (MoreThen(Hero.GetHps() * 100, initHps * 100) ? Color.green : Color.red);
        Value_Dodge.color = Equal(Hero.GetDodge() * 100, initDodge * 100) ? Color.white : (MoreThen(Hero.GetDodge() * 100, initDodge * 100) ? Color.green : Color.red);
        Value_Skill.color = Equal(Hero.GetSkillPower() * 100, initSkill * 100) ? Color.white : (MoreThen(Hero.GetSkillPower() * 100, initSkill * 100) ? Color.green : Color.red);
    }

    /// <summary>
    /// Rounds both values to one decimal before comparing. For example, 3.16 against 3.14 becomes
    /// 3.2 against 3.1, so this is true; 3.14 against 3.12 rounds to 3.1 for both, so it is false.
    /// </summary>
    bool MoreThen(float f1, float f2)
    {
        return Mathf.Round(f1 * 10) / 10f > Mathf.Round(f2 * 10) / 10f;
    }

    /// <summary>
    /// Uses the same one-decimal rounding as MoreThen, so the two never both return true for one
    /// pair of values.
    /// </summary>
    bool Equal(float f1, float f2)
    {
        return Mathf.Round(f1 * 10) / 10f == Mathf.Round(f2 * 10) / 10f;
    }


    /// <summary>
    /// Clears every cell's highlight first; the clicked cell highlights itself after this returns.
    /// The cast requires equip to be the subclass for the current slot, otherwise it throws
    /// InvalidCastException.
    /// </summary>
    public void SelectEquip(EquipInstance equip, RectTransform current)
    {

        foreach (var item in Fields)
        {
            item.CancelSelect();
        }

        switch (type)
        {
            case "Helmet":
                Hero.Equip_Helmet = (EquipInstance_Helmet)equip;
                break;
            case "Weapon":
                Hero.Equip_Weapon = (EquipInstance_Weapon)equip;
                break;
            case "Armor":
                Hero.Equip_Aromr = (EquipInstance_Aromr)equip;
                break;
            case "Adronment1":
                Hero.Equip_Adronment1 = (EquipInstance_Adronment)equip;
                break;
            case "Adronment2":
                Hero.Equip_Adronment2 = (EquipInstance_Adronment)equip;
                break;
        }
        

        DisplayEquipInfo();
        // Achievements are rechecked after every change, not only when the view opens.
        CheckEquipAchievement();
    }

    /// <summary>
    /// Destroy removes the objects at the end of the frame, but the list is emptied at once so new
    /// cells are tracked from a fresh start.
    /// </summary>
    void ClearFields()
    {
        foreach (var item in Fields)
        {
            Destroy(item.gameObject);
        }
        Fields.Clear();
    }

    string type;

    UI_HeroEquip parent;

    /// <summary>
    /// Reads LinkData from the helmet, weapon and armor slots, so each must hold an object (a
    /// slot's null item counts). Records 1 under a key when all three are legendary, when weapon
    /// max damage exceeds 200, or when defense exceeds 0.5 (shown as 50%).
    /// </summary>
    void CheckEquipAchievement()
    {
        if (Hero.Equip_Helmet.LinkData.isLegend && Hero.Equip_Weapon.LinkData.isLegend && Hero.Equip_Aromr.LinkData.isLegend)
        {
            InformationCollectionSystem.CollectionSetMax("IamLegend", 1);
        }

        if (Hero.Equip_Weapon.ValueDmg.Max > 200)
        {
            InformationCollectionSystem.CollectionSetMax("SupperWeapon", 1);
        }

        if (Hero.GetDef() > 0.5f)
        {
            InformationCollectionSystem.CollectionSetMax("SupperArmor", 1);
        }

    }
}
