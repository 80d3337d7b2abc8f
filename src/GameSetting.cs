/*
 * Holds five player options in static fields and mirrors them in PlayerPrefs. Load passes each
 * field's current value as the fallback, so a key never stored leaves the field as it is and, on a
 * first run, the initialisers act as the defaults. Save writes all five and then calls
 * PlayerPrefs.Save to write them to disk.
 */
using UnityEngine;

/// <summary>
/// Player options kept between runs in PlayerPrefs under "GameSetting_" + name; Load reads them
/// at start and Save writes them.
/// </summary>
public static class GameSetting
{
    public static bool IsYeildDamage = false;
    public static bool BattleUI_Flip = false;
    public static bool isLagcyHpBar = false;
    public static bool stageLight = true;
    public static float DamageDisplayMultiples = 1f;

    const string Key = "GameSetting_";

    public static void Load()
    {
        IsYeildDamage = GetBool("IsYeildDamage", IsYeildDamage);
        BattleUI_Flip = GetBool("BattleUI_Flip", BattleUI_Flip);
        isLagcyHpBar = GetBool("isLagcyHpBar", isLagcyHpBar);
        stageLight = GetBool("stageLight", stageLight);
        DamageDisplayMultiples = PlayerPrefs.GetFloat(Key + "DamageDisplayMultiples", DamageDisplayMultiples);
    }

    public static void Save()
    {
        SetBool("IsYeildDamage", IsYeildDamage);
        SetBool("BattleUI_Flip", BattleUI_Flip);
        SetBool("isLagcyHpBar", isLagcyHpBar);
        SetBool("stageLight", stageLight);
        PlayerPrefs.SetFloat(Key + "DamageDisplayMultiples", DamageDisplayMultiples);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// A bool is stored as the int 1 or 0; any stored non-zero value reads back as true, so a
    /// stored 5 also gives true.
    /// </summary>
    static bool GetBool(string name, bool defaultValue)
    {
        return PlayerPrefs.GetInt(Key + name, defaultValue ? 1 : 0) != 0;
    }

    static void SetBool(string name, bool value)
    {
        PlayerPrefs.SetInt(Key + name, value ? 1 : 0);
    }
}
