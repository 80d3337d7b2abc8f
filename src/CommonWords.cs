/*
 * Static accessors for shared UI text: each property returns Language.GetText for a fixed numeric
 * text id. They call it on every read, so nothing is cached here. RomanNumbers turns small
 * integers into numerals for display.
 */
using UnityEngine;

public class CommonWords : MonoBehaviour
{
    /// <summary>
    /// The Value_ group reads ids 10001 to 10012 in declaration order, and each id is passed
    /// straight to Language.GetText.
    /// </summary>
    public static string Value_Dmg
    {
        get { return Language.GetText(10001); }
    }
    public static string Value_Hps
    {
        get { return Language.GetText(10002); }
    }
    public static string Value_HP
    {
        get { return Language.GetText(10003); }
    }
    public static string Value_Def
    {
        get { return Language.GetText(10004); }
    }
    public static string Value_Mov
    {
        get { return Language.GetText(10005); }
    }
    public static string Value_Hpr
    {
        get { return Language.GetText(10006); }
    }
    public static string Value_Mpr
    {
        get { return Language.GetText(10007); }
    }
    public static string Value_Cdr
    {
        get { return Language.GetText(10008); }
    }
    public static string Value_BaseHps
    {
        get { return Language.GetText(10009); }
    }
    public static string Value_EquipWeight
    {
        get { return Language.GetText(10010); }
    }
    public static string Value_Dodge
    {
        get { return Language.GetText(10011); }
    }
    public static string Value_SkillPower
    {
        get { return Language.GetText(10012); }
    }
    /// <summary>
    /// The Sys_ group uses ids from 10108 upward but not in declaration order, so check each id
    /// when adding a property instead of assuming the next number.
    /// </summary>
    public static string Sys_BaseValue
    {
        get { return Language.GetText(10108); }
    }
    public static string Sys_Affix
    {
        get { return Language.GetText(10109); }
    }
    public static string Sys_TecAffix
    {
        get { return Language.GetText(10115); }
    }
    public static string Sys_EquipAffix
    {
        get { return Language.GetText(10126); }
    }
    /// <summary>
    /// Ids need not follow position: this property sits after one reading 10126 yet reads 10110.
    /// </summary>
    public static string Sys_Skill
    {
        get { return Language.GetText(10110); }
    }

    public static string Sys_Info
    {
        get { return Language.GetText(10111); }
    }

    public static string Sys_Money
    {
        get { return Language.GetText(10117); }
    }
	public static string Sys_Badge
    {
        get { return Language.GetText(10138); }
    }
	public static string Sys_Diamond
    {
        get { return Language.GetText(10139); }
    }
	
    public static string Sys_TotalPrice
    {
        get { return Language.GetText(10118); }
    }

    public static string Sys_EquipSet{
        get { return Language.GetText(10136); }
    }

    public static string Sys_Gem
    {
        get { return Language.GetText(10139); }
    }

	
    /// <summary>
    /// The Time_ group reads ids 10101 to 10107 in order, one id per property.
    /// </summary>
    public static string Time_Second
    {
        get { return Language.GetText(10101); }
    }
    public static string Time_Minute
    {
        get { return Language.GetText(10102); }
    }
    public static string Time_Hour
    {
        get { return Language.GetText(10103); }
    }
    public static string Time_Day
    {
        get { return Language.GetText(10104); }
    }
    public static string Time_Week
    {
        get { return Language.GetText(10105); }
    }
    public static string Time_Month
    {
        get { return Language.GetText(10106); }
    }
    public static string Time_Year
    {
        get { return Language.GetText(10107); }
    }

    /// <summary>
    /// Only 1 to 10 are mapped. For 4 it returns "IV"; for 0, negatives, or 11 and up, no case
    /// matches and the empty string comes back.
    /// </summary>
    public static string RomanNumbers(int number)
    {
        // Starting from string.Empty is what makes an unmapped number return an empty string
        // instead of null.
        string re = string.Empty;
        switch (number) {
            case 1:
                re = "I";
                break;
            case 2:
                re = "II";
                break;
            case 3:
                re = "III";
                break;
            case 4:
                re = "IV";
                break;
            case 5:
                re = "V";
                break;
            case 6:
                re = "VI";
                break;
            case 7:
                re = "VII";
                break;
            case 8:
                re = "VIII";
                break;
            case 9:
                re = "IX";
                break;
            case 10:
                re = "X";
                break;
        }
        return re;

    }

}
