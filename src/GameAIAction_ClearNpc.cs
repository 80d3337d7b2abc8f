/*
 * An action that clears NPCs through GameNpcSystem and then kills all allies via Enemys.
 */
using UnityEngine;

/// <summary>
/// 清除NPC
/// </summary>
public class GameAIAction_ClearNpc : GameAIAction
{
    protected override void Action(GameAI ai, float time)
    {
        GameNpcSystem.ClearNpc();
        Enemys.KillAllys();
    }
}
