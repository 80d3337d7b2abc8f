/*
 * 裝備物件，輔助
 * 只是一個裝備種類的資料集
 * 存放共同屬性
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Template data for one equipment kind, kept as a ScriptableObject asset; EquipInstance rolls its
/// per-item stats between the Min and Max pairs below.
/// </summary>
public class Data_Equip : ScriptableObject
{
    public int ID = 0;
    public bool Unlock = false;
    public Sprite Icon;
    public Damage DmgMin, DmgMax;
    public float DefMin = 0, DefMax = 0;
    public float SkillPowerMin = 0, SkillPowerMax = 0;
    public float DodgeMin = 0, DodgeMax = 0;
    public float AtkSpdReduce = 0;

    public int Star = 1;
    public bool Equipable = true;
    public bool Upgradable = true;
    public bool isLegend = false;
    public int AddExp = 0;

    public List<AffixField> FixedAffix;

    public int Price = 2000;
    /// <summary>
    /// An empty array tells InfoText that the localized text has not been loaded yet; it starts
    /// empty for that reason.
    /// </summary>
    private string[] _InfoText=new string[0];
    /// <summary>
    /// This key looks up the localized name and description. The base class returns 0, and each
    /// subclass returns its own range offset plus ID.
    /// </summary>
    public virtual int ItemInfo
    {
        get
        {
            return 0;
        }
    }
    private string[] InfoText
    {
        get
        {
            if (_InfoText.Length == 0)
            {
                // Split always yields at least one element, so the text is fetched only once per
                // asset. Part 0 is the name and part 1 is the description.
                _InfoText = Language.GetText(ItemInfo).Split('@');
            }
            return _InfoText;
        }
    }
    public string text
    {
        get
        {
            // If the text has no '@' part, this returns an error marker with the key appended, so
            // the missing entry can be found.
            return InfoText.Length > 1 ? InfoText[1] : "ItemTextError" + ItemInfo;            
        }
    }
    public string BaseName
    {
        get
        {
            return InfoText.Length > 0 ? InfoText[0] : "ItemNameError" + ItemInfo;            
        }
    }
    [System.Serializable]
    public class AffixField
    {
        public GameAffix Affix;
        public int LevelMin;
        public int LevelMax;

        public GameAffixInstance GetInstance()
        {
            // The int Random.Range excludes its upper bound, so the +1 makes LevelMax reachable.
            // For example, LevelMin 2 and LevelMax 4 roll 2, 3 or 4.
            return Affix.GetInstance(UnityEngine.Random.Range(LevelMin, LevelMax + 1));
        }
    }
}

//飾品
public class Data_EquipAdornment : Data_Equip
{
    public override int ItemInfo
    {
        get
        {
            // Adornment keys start at 170000, so ID 12 reads text key 170012.
            return 170000 + ID;
        }
    }
}

//盔甲
public class Data_EquipArmor : Data_Equip
{
    public PaperDollFitting Skin;

    public override int ItemInfo
    {
        get
        {
            return 150000 + ID;
        }
    }
}

//頭盔
public class Data_EquipHelmet : Data_Equip
{
    public PaperDollFitting Skin;

    public override int ItemInfo
    {
        get
        {
            return 160000 + ID;
        }
    }
}

//簡易單位設定
public class Data_EquipUnit : Data_Equip
{
    public override int ItemInfo
    {
        get
        {
            return 180000 + ID;
        }
    }
}

//武器
public class Data_EquipWeapon : Data_Equip
{
    public WeaponType Type;
    public PaperDollFitting LeftSkin;
    public PaperDollFitting RightSkin;

    public float AttackSpeed = 0.8f;

    public float RangeMax;
    public float RangeMin;
    public Data_Skill skill;

    public GameObject[] AttachAI;

    public override int ItemInfo
    {
        get
        {
            // Weapon keys start at 100000. The other kinds use 150000, 160000, 170000 and 180000,
            // so their key ranges stay apart.
            return 100000 + ID;
        }
    }
}
