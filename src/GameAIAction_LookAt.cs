/*
 * Turns the AI toward the sensor target, or away from it when isLook is off. With no horizontal
 * gap it keeps its current facing.
 */
using UnityEngine;
public class GameAIAction_LookAt : GameAIAction
{
    public bool isLook = true;
    protected override void Action(GameAI ai, float time)
    {
        Vector3 target = (Vector3)Sensor.TargetPosition;
        Vector3 dir = ai.transform.position - target;
        if (dir.x == 0) return;
        Vector3 d = new Vector3(dir.x, 0, 0).normalized;
        ai.pj.DoFace(isLook ? -d : d);
    }
}
