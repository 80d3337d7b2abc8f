/*
 * Passes when this object is at least half a screen width plus 0.5 from the camera and
 * StageCamera.NoneLook is above 1.
 */
using UnityEngine;

public class GameAICondition_OutScreen :GameAICondition {
    public override bool Check(GameAI ai)
    {
        float size = ViewInfo.ScreenWorldSize.x/2f + 0.5f;
        // The distance is 2D, so a vertical gap counts as well. Example: a screen 16 wide gives a
        // threshold of 8.5.
        if(Vector2.Distance(transform.position,StageCamera.main.transform.position) >= size&&StageCamera.NoneLook > 1f) {
            return true;
        }
        else {
            return false;
        }
    }
}
