/*
 * Three chase actions, debut, die and lose, each passing the AI's EnemyUnit and the action time to
 * the matching GameChaseProcess call. The debut also turns the unit toward the allies' focus
 * point.
 */
using UnityEngine;

/// <summary>
/// 追捕登场
/// </summary>
public class GameAIAction_ChaseDebut : GameAIAction
{
    protected override void Action(GameAI ai, float time)
    {
        GameChaseProcess.Debut(ai.GetComponent<EnemyUnit>(), time);
        if (ai.pj != null) { ai.pj.DoFace(Allys.AllyFocus - ai.transform.position); }
    }
}

/// <summary>
/// 追捕成功
/// </summary>
public class GameAIAction_ChaseDie : GameAIAction
{
    protected override void Action(GameAI ai, float time)
    {
        GameChaseProcess.Die(ai.GetComponent<EnemyUnit>(), time);
    }
}

/// <summary>
/// 追捕失败
/// </summary>
public class GameAIAction_ChaseLose : GameAIAction
{
    protected override void Action(GameAI ai, float time)
    {
        GameChaseProcess.Lose(ai.GetComponent<EnemyUnit>(), time);
    }
}
