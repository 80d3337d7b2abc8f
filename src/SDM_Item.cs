using System.IO;
using System;
using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;

[CustomEditor(typeof(Data_ItemEgg))]
public class Data_ItemEggDrawer : Editor
{
    public override void OnInspectorGUI()
    {
        if (GUILayout.Button("SetEggFile"))
        {
            Data_ItemEgg myTarget = (Data_ItemEgg)target;

            FileInfo UnitFile = new FileInfo("Assets/Resources/Base/Materials/Eggs/" + myTarget.name + ".asset");
            if (!UnitFile.Exists)
            {
                if (!UnitFile.Directory.Exists)
                {
                    UnitFile.Directory.Create();
                }

                myTarget.IconName = myTarget.name;
                myTarget.ID = 5000 + myTarget.SortID;
                myTarget.EggTextureName = myTarget.name + "#3";
                EditorUtils.SaveAndRefreshAsset(myTarget, UnitFile);
            }
        }
        EditorGUILayout.Space();

        DrawDefaultInspector();
    }
}
#endif

public class Data_Item : ScriptableObject
{
    public int ID;
    #region Attributes
    string IconPath
    {
        get { return "Art/ItemIcon/" + IconName; }
    }
    public string IconName;
    private Sprite _DisplayIcon;
    public Sprite DisplayIcon
    {
        get
        {
            if(_DisplayIcon == null)
            {
                _DisplayIcon = Resources.Load<Sprite>(IconPath);
                if(_DisplayIcon == null)
                {
                    _DisplayIcon = Resources.Load<Sprite>("Error");
                }
            }
            return _DisplayIcon;
        }
    }

    public int Star = 1;
    public int MaxCount = 99;
    public int SortID;
    #endregion
    
    #region Price

    public int Price;
    #endregion

    public bool ImportantItems;
    
    #region Text
    int TextKey
    {
        get
        {
            return 24000 + ID;
        }
    }
    public string ItemName
    {
        get
        {
            return Language.GetText(TextKey, "@", 0);
        }
    }

    public string ItemInfo
    {
        get
        {
            return Language.GetText(TextKey, "@", 1);
        }
    }
    #endregion

    public virtual void Unload()
    {
        if (_DisplayIcon != null) { _DisplayIcon = null; }
    }

    public virtual bool deleteable
    {
        get
        {
            return true;
        }
    }

    [NonSerialized]
    public int EditorCheckTime = 0;
}
