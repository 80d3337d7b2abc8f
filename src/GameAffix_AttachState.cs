/*
 * An affix that attaches AttachState with the unit as both source and target. It passes a table
 * that maps each SetField name to the value at the same position, so fields [a, b] map to
 * Values[0] and Values[1].
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 挂载状态
/// </summary>
public class GameAffix_AttachState : GameAffix
{
    public GameUnitState AttachState;
    public List<string> SetField = new List<string>();

    public override void StateHandle(GameUnitValue val, GameAffixInstance instance)
    {
        AttachState.Attach(val, val, GetValueTavle(instance));
    }

    //获取状态参数
    Dictionary<string, float> GetValueTavle(GameAffixInstance instance)
    {
        Dictionary<string, float> table = new Dictionary<string, float>();
        int index = 0;
        foreach (var f in SetField)
        {
            table[f] = instance.Values[index];
            index++;
        }
        return table;
    }
}
