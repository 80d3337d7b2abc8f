/*
 * An affix that, at stage start, spawns SummonList as allies at the holder's position. Each summon
 * is then moved to a random spot up to 4 units to either side over half a second.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 获取装备时召唤
/// </summary>
public class GameAffix_SummonsAwake : GameAffix
{
    public List<TargetableObject> SummonList;

    //开始时候调用
    public override void OnStageStart(GameUnitValue val, GameAffixInstance instance)
    {
        Vector3 pos = val.Unit.transform.position;
        List<TargetableObject> allys = Enemys.AddAlly(SummonList, pos).Units;
        foreach (var unit in allys)
        {
            Vector3 move = pos + Vector3.left * Random.Range(-4f, 4f);
            unit.GetComponent<Projection>().Move(move, true, 0.5f, true);
        }
    }
}
