/*
 * Defines the result of one damage application and the set of modifiers a buff carries. Also keeps
 * a static store of buff lists keyed by group name, which GameUnitValue merges into its totals.
 * Group buffs are added and removed by key, and adding first deletes any buff with the same key in
 * that group.
 */
using UnityEngine;
using System.Collections.Generic;

public class DamageResult
{
    public float dmg;
    public bool isMiss;
}

[System.Serializable]
public class GameUnitValueBuff 
{
    [System.NonSerialized]
    public string key;

    public float AddDamageScale; //攻擊力
    public float AddDefScale; //減傷
    public float AddHpr_B; //回血
    public float AddHpr_P; //回P
    public float AddItemFind;
    public float AddEquipFind;

    public float DropFoodRate; //掉落機率
    public float AddFoodCure; //食物效果
    public float ResistantKonkBack;
    /// <summary>
    /// MoveScale is multiplied rather than added, so it defaults to 1 to leave speed unchanged.
    /// </summary>
    public float MoveScale = 1;
    
}

public class GameUnitValueGroupBuff : MonoBehaviour
{

    static private Dictionary<string, List<GameUnitValueBuff>> dic = new Dictionary<string,List<GameUnitValueBuff>>();
    static private List<GameUnitValueBuff> BuffDel = new List<GameUnitValueBuff>();

    public static void AddBuff(GameUnitValueBuff buff, string key, string Group) 
    {
        DelBuff(key, Group);
        buff.key = key;
        GetGroup(Group).Add(buff);
    }

    public static List<GameUnitValueBuff> GetGroup(string Group) 
    {
        // An unknown group gets an empty list created and stored, so GetGroup always returns a
        // list.
        if (!dic.ContainsKey(Group)) 
        {
            dic[Group] = new List<GameUnitValueBuff>();
        }
        return dic[Group];
    }

    public static void DelBuff(string key, string Group)
    {
        BuffDel.Clear();
        var Buffs = GetGroup(Group);
        for (int i = 0; i < Buffs.Count; i++)
        {
            if (Buffs[i].key == key)
            {
                BuffDel.Add(Buffs[i]);
            }
        }

        for (int i = 0; i < BuffDel.Count; i++)
        {
            Buffs.Remove(BuffDel[i]);
        }
    }

    public static void Clear()
    {
        dic.Clear();
    }
}
