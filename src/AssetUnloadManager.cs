/*
 * Lets each game system free its textures, then asks Unity to unload any asset no longer
 * referenced, so memory use can be capped by calling UnloadAll.
 */
using UnityEngine;

/// <summary>
/// 尝试卸载素材管理类
/// 定期执行资源回收 这样可以控制资源使用上限
/// </summary>
public class AssetUnloadManager : MonoBehaviour
{
    /// <summary>
    /// 执行资源回收
    /// </summary>
    public static void UnloadAll()
    {
        PaperDollSystem.UnloadTextures();
        ItemSystem.UnloadTextures();
        ArmySystem.UnloadTextures();
        StageSystem.UnloadTextures();
        TechnologySystem.UnloadTextures();
        MonsterBookSystem.UnloadTexture();
        BuildingSystem.UnloadTextures();
        Resources.UnloadUnusedAssets();
    }
}
