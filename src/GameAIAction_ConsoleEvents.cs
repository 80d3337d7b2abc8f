/*
 * An action that fires each key in Cmds through EventConsole.CallEvent, in list order.
 */
using UnityEngine;

/// <summary>
/// 控制台事件
/// </summary>
public class GameAIAction_ConsoleEvents : GameAIAction
{
    public System.Collections.Generic.List<string> Cmds = new System.Collections.Generic.List<string>();

    protected override void Action(GameAI ai, float time)
    {
        for (int i = 0; i < Cmds.Count; i++)
        {
            string c = Cmds[i];
            EventConsole.CallEvent(c);
        }
    }
}
