/*
 * A registry of GameAffix definitions keyed by ID. Awake stores the scene instance as Main, and
 * the first lookup builds the dictionary from Main's LoadFields, so Awake must run first.
 * Data_LoadFidles fills LoadFields on the scene's component from Resources "GameData/EquipAffix".
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 词缀
/// </summary>
public class GameAffixSystem : MonoBehaviour
{
    //词缀数据，以ID做为key
    static GameAffixSystem Main;
    static Dictionary<int, GameAffix> _AffixList;
    public List<GameAffix> LoadFields = new List<GameAffix>();
    static Dictionary<int, GameAffix> AffixList
    {
        get
        {
            if (_AffixList == null) { LoadAffix(); }
            return _AffixList;
        }
    }

    void Awake()
    {
        Main = this;
    }

    public static void LoadAffix()
    {
        _AffixList = new Dictionary<int, GameAffix>();
        foreach (var arr in Main.LoadFields)
        {
            // When two entries share an ID, the later one wins.
            _AffixList[arr.ID] = arr;
        }
    }

    /// <summary>
    /// 通过ID获取词缀模块
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static GameAffix GetAntetypeAffix(int id)
    {
        // An unknown id throws KeyNotFoundException.
        return AffixList[id];
    }

    /// <summary>
    /// 设置挂载组件的参数
    /// </summary>
    public static void Data_LoadFidles()
    {
        GameAffixSystem gsa = FindObjectOfType<GameAffixSystem>();
        gsa.LoadFields = new List<GameAffix>(Resources.LoadAll<GameAffix>("GameData/EquipAffix"));
    }
}
