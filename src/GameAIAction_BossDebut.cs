/*
 * Two boss actions: the debut passes the EnemyUnit, music name and time to GameBossProcess and
 * faces the allies' focus.
 */
using UnityEngine;

/// <summary>
/// Boss登场
/// </summary>
public class GameAIAction_BossDebut : GameAIAction
{
    public string PlayMusic = "Boss_Dragon";

    protected override void Action(GameAI ai, float time)
    {
        GameBossProcess.Debut(ai.GetComponent<EnemyUnit>(), PlayMusic, time);
        if (ai.pj != null) { ai.pj.DoFace(Allys.AllyFocus - ai.transform.position); }
    }

}

/// <summary>
/// Boss死亡
/// </summary>
public class GameAIAction_BossDie : GameAIAction
{
    protected override void Action(GameAI ai, float time)
    {
        GameBossProcess.Die(ai.GetComponent<EnemyUnit>(), time);
        // Drops temporary time scales without restoring any forced gravity.
        ai.ClearTemporarilyTimeScale();
    }
}
