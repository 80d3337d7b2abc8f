/*
 * Logs the acting AI together with this action to the Unity console.
 */
using UnityEngine;
public class GameAIAction_Debug : GameAIAction
{
    protected override void Action(GameAI ai, float time)
    {
        UnityEngine.Debug.Log(ai.ToString() + " " + this);
    }
}
