/*
 * Darkens the stage lighting for DarkTime under a randomly numbered key.
 */
using UnityEngine;

public class GameAIAction_SetDark : GameAIAction {

    public float DarkTime = 1;

    protected override void Action(GameAI ai, float time)
    {
        // The int overload of Random.Range gives 0 to 99998, so calls usually get different keys.
        StageLighting.SetDark("dark"+Random.Range(0,99999),DarkTime);
    }
}
