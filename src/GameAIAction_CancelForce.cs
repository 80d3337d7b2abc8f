/*
 * An action that cancels all momentum on the AI's Projection.
 */
using UnityEngine;

/// <summary>
/// 取消一切移动的惯性
/// </summary>
public class GameAIAction_CancelForce : GameAIAction
{
    protected override void Action(GameAI ai, float time)
    {
        ai.pj.CancelForce();
    }
}
