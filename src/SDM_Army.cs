using System.Collections.Generic;
using System.IO;
using System.Linq;
using System;
using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;

[CustomEditor(typeof(Data_Unit))]
public class Data_UnitDrawer : Editor
{
    public override void OnInspectorGUI()
    {
        if (GUILayout.Button("SetTroopFile"))
        {
            Data_Unit myTarget = (Data_Unit)target;

            FileInfo UnitFile = new FileInfo("Assets/Resources/Base/Troops/" + myTarget.Name + ".asset");
            if (!UnitFile.Exists)
            {
                if (!UnitFile.Directory.Exists)
                {
                    UnitFile.Directory.Create();
                }

                myTarget.IconName = myTarget.Name;
                EditorUtils.SaveAndRefreshAsset(myTarget, UnitFile);
            }
        }
        EditorGUILayout.Space();

        DrawDefaultInspector();
    }
}
#endif

public class Data_Unit : Data_Class
{
    #region 基本資訊
    public int UnitClassID;

    public string BattleIconName;
    private Sprite _BattleIcon;
    public Sprite BattleIcon
    {
        get
        {
            if(_BattleIcon == null)
            {
                _BattleIcon = Resources.Load<Sprite>(BattleIconPath);
                if(_BattleIcon == null)
                {
                    _BattleIcon = Resources.Load<Sprite>("Error");
                }
            }
            return _BattleIcon;
        }
    }

    public void Unload()
    {
        if (_BattleIcon != null) { _BattleIcon = null; }
    }

    private string BattleIconPath
    {
        get { return "Art/SkillIcon/" + BattleIconName; }
    }

    public TroopType type;
    #endregion

    #region 戰場ai

    public float RangeMin;
    public float RangeMax = 1.5f;
    public float AtkSpeed = 1;

    [System.Serializable]
    public class LevelSkin
    {
        public int Level;
        public AllyUnit Skin;
    }

    public List<LevelSkin> LvSkins = new List<LevelSkin>();

    [System.Serializable]
    public class LevelAffix
    {
        public int Level;
        public GameAffix Affix;
    }

    public List<LevelAffix> LvAffix = new List<LevelAffix>();

    [System.Serializable]
    public class LevelSkill
    {
        public int Level;
        public Data_Skill Skill;
    }

    public List<LevelSkill> LvSkill = new List<LevelSkill>();

    [System.Serializable]
    public class LevelTalent
    {
        public int Level;
        public List<GameUnitState> Talent;
    }

    public List<LevelTalent> LvTalent = new List<LevelTalent>();

    [System.Serializable]
    public class LevelAI
    {
        public int Level;
        public List<GameObject> AILs;
    }

    public List<LevelAI> LvAI = new List<LevelAI>();

    [System.Serializable]
    public class LevelTalentInfo
    {
        public int Level;
        public string KeyInfo;
    }

    public List<LevelTalentInfo> LvTalentKey = new List<LevelTalentInfo>();

    public AffixTable UnitAffixTable;
    private List<GameAffixInstance> _TecAffixLs = new List<GameAffixInstance>();
    private List<GameAffixInstance> TecAffixLs
    {
        get
        {
            _TecAffixLs.Clear();

            foreach (LevelAffix affix in LvAffix)
            {
                if (affix.Level <= TroopLevel)
                {
                    _TecAffixLs.Add(affix.Affix.GetInstance(0));
                }
            }
            return _TecAffixLs;
        }
    }



    public bool isUnlock
    {
        get
        {
            return ArmySystem.isUnlock(this);
        }
    }
    public Data_Technology TecUpgrade;
    #endregion

    #region Text

    public string TalenName
    {
        get
        {
            return Language.GetText(TalentKey, "@", 0);
        }
    }
    public string TalenInfo
    {
        get
        {
            return Language.GetText(TalentKey, "@", 1);
        }
    }
    public string ClassInfo
    {
        get
        {
            return Language.GetText(InfoKey);
        }
    }
    public override string SkillInfo
    {
        get
        {
            string all = string.Empty;
            if (Skill != null)
            {
                all += RichText.Color(Language.GetText(10120) + ":", RichTextColor.orange);
                all += RichText.Color(Skill.Name, RichTextColor.yellow)+"\n";
                all += Skill.Info;
            }
            if(all.Length > 0) { all += "\n"; }

            all += RichText.Color(Language.GetText(10121) + ":", RichTextColor.orange);
            all += RichText.Color(TalenName, RichTextColor.yellow)+"\n";
            all += TalenInfo;
            return all;
        }
    }

    #endregion

    #region Attributes
    public override Data_Skill Skill
    {
        get
        {
            int min = -1;
            Data_Skill skill = null;
            foreach (Data_Unit.LevelSkill level in LvSkill)
            {
                if (level.Level <= TroopLevel && level.Level > min)
                {
                    min = level.Level;
                    skill = level.Skill;
                }
            }
            return skill;
        }
    }

    public override List<GameAffixInstance> AffixList
    {
        get
        {
            List<GameAffixInstance> defaultAffix = base.AffixList;
            for (int i = 0; i < TecAffixLs.Count; i++)
            {
                defaultAffix.Add(TecAffixLs[i]);
            }
            List<GameAffix> lis = BuildingSystem.TeamAffix;
            for (int i = 0; i < lis.Count; i++)
            {
                defaultAffix.Add(lis[i].GetInstance(0));
            }
            return defaultAffix;
        }
    }
    public List<GameObject> AiList
    {
        get
        {
            int min = -1;
            List<GameObject> AI = new List<GameObject>();
            foreach (Data_Unit.LevelAI level in LvAI)
            {
                if (level.Level <= TroopLevel && level.Level > min)
                {
                    min = level.Level;
                    AI = level.AILs;
                }
            }
            return AI;
        }
    }

    public string TalentKey
    {
        get
        {
            int min = -1;
            string AI = string.Empty;
            foreach (Data_Unit.LevelTalentInfo level in LvTalentKey)
            {
                if (level.Level <= TroopLevel && level.Level > min)
                {
                    min = level.Level;
                    AI = level.KeyInfo;
                }
            }
            return AI;
        }
    }

    int ValueFrameCnt = 0;
    EquipValue _Values;
    public override EquipValue AllEquipValues
    {
        get
        {
            if (ValueFrameCnt != Time.frameCount || _Values == null)
            {
                ValueFrameCnt = Time.frameCount;
                _Values = base.AllEquipValues;
                _Values.Affix(TecAffixLs);
            }
            return _Values;
        }
    }

    public override GameUnitState[] EquipTalent
    {
        get
        {
            int min = -1;
            List<GameUnitState> AI = new List<GameUnitState>();
            foreach (Data_Unit.LevelTalent level in LvTalent)
            {
                if (level.Level <= TroopLevel && level.Level > min)
                {
                    min = level.Level;
                    AI = level.Talent;
                }
            }
            return AI.ToArray();
        }
    }
    #endregion

    #region Base Values

    public override AllyUnit BaseType
    {
        get
        {
            int TroopLevel = this.TroopLevel;

            int min = -1;
            AllyUnit AI = null;
            foreach (Data_Unit.LevelSkin level in LvSkins)
            {
                if (level.Level <= TroopLevel && level.Level > min)
                {
                    min = level.Level;
                    AI = level.Skin;
                }
            }
            return AI;
        }
    }

    public override int TroopLevel
    {
        get
        {
            if (TecUpgrade == null) return 0;
            return TecUpgrade.Level;
        }
    }


    public override EquipInstance[] Equips
    {
        get
        {
            return new EquipInstance[]{ Equip1, Equip2};
        }
    }

    private EquipInstance_Unit _Equip1;
    public EquipInstance_Unit Equip1
    {
        get { return _Equip1 == null ? EquipSystem.Null_Unit : _Equip1; }
        set
        {
            _Equip1 = value;
        }
    }
    private EquipInstance_Unit _Equip2;
    public EquipInstance_Unit Equip2
    {
        get { return _Equip2 == null ? EquipSystem.Null_Unit : _Equip2; }
        set
        {
            _Equip2 = value;
        }
    }
    #endregion



    public override Damage GetAtk()
    {
        Damage Bonus = AllEquipValues.B_DMG;
        Damage BaseValue = Atk * Technology.Hero_InspireMorale;

        return (BaseValue + Bonus) * (1 + AllEquipValues.P_DMG);
    }
    public override float GetDef()
    {
        float Bonus = AllEquipValues.P_DEF;
        return 1 - (1 - Def) * (1 - Bonus)* (1 - Technology.Hero_InspireMorale_Def);
    }
    public override float GetHP()
    {
        float BaseValue = HP * Technology.Hero_InspireMorale;
        return (BaseValue + AllEquipValues.B_HP) * (1 + AllEquipValues.P_HP);
    }
    public override float GetHps()
    {
        return AtkSpeed * ( 1 + AllEquipValues.P_ATKSPD);
    }
    public override float GetRangMax()
    {
        return RangeMax;
    }
    public override float GetRangMin()
    {
        return RangeMin;
    }

    public override AllyUnit GetUnit()
    {
        AllyUnit Ret = base.GetUnit();
        foreach (GameObject AI in AiList)
        {
            AttachAIObj(AI, Ret);
        }
        return Ret;
    }

    public string TecAffixInfo
    {
        get
        {
            List<GameAffixInstance> lis = TecAffixLs;
            if (TecAffixLs.Count > 0)
            {
                string str = RichText.Color(CommonWords.Sys_TecAffix, RichTextColor.orange);
                foreach (GameAffixInstance tAffix in lis)
                {
                    str += "\n" + tAffix.GetInfo();
                }
                return str;
            }
            return string.Empty;
        }
    }
}
