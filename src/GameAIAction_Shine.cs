/*
 * Flashes the screen shine effect in the given color for ShineTime.
 */
using UnityEngine;

public class GameAIAction_Shine : GameAIAction {

    public Color color;
    public float ShineTime = 0.05f;

    protected override void Action(GameAI ai, float time)
    {
        Effect_Shine.Shine( color ,ShineTime);
    }
}
