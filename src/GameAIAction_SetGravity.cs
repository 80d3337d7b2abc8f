/*
 * Replaces the AI's gravity vector with the configured one.
 */
using UnityEngine;

public class GameAIAction_SetGravity :GameAIAction  {

    public Vector3 Gravity;
    protected override void Action(GameAI ai, float time)
    {
        ai.pj.Gravity.Gravity = Gravity;
    }
}
