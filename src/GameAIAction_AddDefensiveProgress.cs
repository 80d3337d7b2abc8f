/*
 * An action that advances the defensive-process progress by one call each time it fires.
 */
using UnityEngine;

/// <summary>
/// 增加防御进度
/// </summary>
public class GameAIAction_AddDefensiveProgress : GameAIAction
{
    protected override void Action(GameAI ai, float time)
    {
        GameDefensiveProcess.AddProgress();
    }
}
