using System.Collections.Generic;
using System.IO;
using UnityEngine;
using System;

#if UNITY_EDITOR
using UnityEditor;

[CustomEditor(typeof(Data_Skill))]
public class Data_SkillDrawer : Editor
{
    public override void OnInspectorGUI()
    {
        if (GUILayout.Button("SetSkillFile"))
        {
            Data_Skill myTarget = (Data_Skill)target;

            FileInfo UnitFile = new FileInfo("Assets/Resources/Rune/Skill/" + myTarget.name + ".EquipSkill.asset");
            if (!UnitFile.Exists)
            {
                if (!UnitFile.Directory.Exists)
                {
                    UnitFile.Directory.Create();
                }

                myTarget.IconPath = "Art/UI/2D Light/Icon/RuneIcon" + "/" + myTarget.name;
                EditorUtils.SaveAndRefreshAsset(myTarget, UnitFile);
            }
        }
        EditorGUILayout.Space();

        DrawDefaultInspector();
    }
}
#endif

public class Data_Skill : MonoBehaviour
{
    public int NameKey;
    public string Name
    {
        get { return Language.GetText(NameKey, "@", 0); }
    }
    public string Info
    {
        get { return Language.GetText(NameKey, "@", 1); }
    }

    public string IconPath;
    private Sprite _SkillIcon;
    public Sprite SkillIcon
    {
        get
        {
            if(_SkillIcon == null)
            {
                _SkillIcon = Resources.Load<Sprite>(IconPath);
                if(_SkillIcon == null)
                {
                    _SkillIcon = Resources.Load<Sprite>("Error");
                }
            }
            return _SkillIcon;
        }
    }

    public float CostMana;
    public float CdTime;

    public void Unload()
    {
        if(_SkillIcon != null)
        {
            _SkillIcon = null;
        }
    }

    public FallingSymbolGroup AddSymbolGroup;

    public List<string> ConsoleEvents = new List<string>();

    public SkillEvent attackEvent;
    public FallingSymbolRespond Respond;
    public SkillEvent BonusEvent;

    public bool isCastByIntactTeam = false;
    public void OnSkillInit(GameUnitValue val)
    {
        if(attackEvent != null)
        {
            attackEvent.OnSkillInit(val);
        }
    }
    public void DoSkill(GameUnitValue val)
    {
        if (AddSymbolGroup != null)
        {
            FallingSystem.main.AddSymbolGroup(AddSymbolGroup, true, val, this);
            Sound.Play("SkillFull");
        }
        else if(attackEvent != null && AddSymbolGroup == null)
        {
            OnSkillCast.Main(val, attackEvent,UnityEngine.Random.Range(attackEvent.MinPower, attackEvent.MaxPower));
        }
        for(int i = 0; i < ConsoleEvents.Count;i++)
        {
            EventConsole.CallEvent(ConsoleEvents[i]);
        }
    }
}
