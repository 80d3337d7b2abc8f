using System.IO;
using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;

[CustomEditor(typeof(Data_ItemMission))]
public class Data_ItemMissionDrawer : Editor
{
    public override void OnInspectorGUI()
    {
        if (GUILayout.Button("Set Mission File"))
        {
            Data_ItemMission myTarget = (Data_ItemMission)target;

            FileInfo UnitFile = new FileInfo("Assets/Resources/Base/Materials/Mission/" + myTarget.name + ".asset");
            if (!UnitFile.Exists)
            {
                if (!UnitFile.Directory.Exists)
                {
                    UnitFile.Directory.Create();
                }

                myTarget.IconName = myTarget.name;
                myTarget.ID = 4000 + myTarget.SortID;
                EditorUtils.SaveAndRefreshAsset(myTarget, UnitFile);
            }
        }
        EditorGUILayout.Space();

        DrawDefaultInspector();
    }
}
#endif

public class Data_ItemMission : Data_Item
{
    public enum MissionItemType
    {
        Consumables,
        Everlasting
    }

    public MissionItemType type;

    public string StageGroupPath;
    public StageGroup PlayStageGroup { get { return Resources.Load<StageGroup>(StageGroupPath); } }
    public Sprite DisplayMapCard { get { return PlayStageGroup.GroupCard; } }

    public override void Unload()
    {
        base.Unload();
    }



    #region 
    public string MapName
    {
        get
        {
            return ItemName;
        }
    }

    public string MapInfo
    {
        get
        {
            return ItemInfo;
        }
    }
    #endregion

    public override bool deleteable
    {
        get
        {
            return type == MissionItemType.Consumables;
        }
    }

    public void Cost()
    {
        if(type == MissionItemType.Consumables)
        {
            ItemSystem.CostItem(ID, 1);
            InformationCollectionSystem.Collection("PlayRiftStageCount", 1);
        }
    }
}
