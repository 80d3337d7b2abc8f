using System.IO;

#if UNITY_EDITOR
using UnityEditor;
using UnityEngine;

[CustomEditor(typeof(Data_ItemUnlockStage))]
public class Data_ItemUnlockStageDrawer : Editor
{
    public override void OnInspectorGUI()
    {
        if (GUILayout.Button("Set Package File"))
        {
            Data_ItemUnlockStage myTarget = (Data_ItemUnlockStage)target;

            FileInfo UnitFile = new FileInfo("Assets/Resources/Base/Materials/USPackage/" + myTarget.name + ".asset");
            if (!UnitFile.Exists)
            {
                if (!UnitFile.Directory.Exists)
                {
                    UnitFile.Directory.Create();
                }

                myTarget.IconName = myTarget.name;
                myTarget.ID = 3000 + myTarget.SortID;
                EditorUtils.SaveAndRefreshAsset(myTarget, UnitFile);
            }
        }
        EditorGUILayout.Space();

        DrawDefaultInspector();
    }
}
#endif

public class Data_ItemUnlockStage : Data_Item
{
    public HeroG_UnlockPackage UnlockPackage;
}
