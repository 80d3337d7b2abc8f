/*
 * Shakes the stage camera for ShakeTime with strength ShakePower.
 */
using UnityEngine;

public class GameAIAction_ScreenShake : GameAIAction {
    
    public float ShakeTime = 0.2f;
    public float ShakePower = 0.05f;

    protected override void Action(GameAI ai, float time)
    {
        StageCamera.Shake(ShakeTime,ShakePower);
    }
}
