/*
 * Flies the AI to a point spaced from the sensor target or from itself. The move can be capped by
 * the unit's move speed, gets a random flight height when SetMoveY is on, and is handed to pj.Move
 * with a scaled duration.
 */
using UnityEngine;
public class GameAIAction_Fly : GameAIAction
{
    public float SpacingMin;
    public float SpacingMax;
    public bool isSensorTarget = true;
    public bool SetMoveY = true;
    public float HeightMin = 4.5f;
    public float HeightMax = 6f;
    public float MoveTimeScale = 0.75f;
    public bool SpeedLimitByUnitValue = true;
    public float CancelDistance = 100f;
    public bool SpacingByDir = true;
    public Vector2 Offset = Vector2.zero;
    public bool lookAt = true;

    protected override void Action(GameAI ai, float time)
    {
        Vector3 target = (Vector3)ai.transform.position;
        if (isSensorTarget)
            target = (Vector3)Sensor.TargetPosition;

        Vector3 dir = ai.transform.position - target;
        Vector3 d = new Vector3(dir.x, 0, 0).normalized;
        float Spa = Random.Range(SpacingMin, SpacingMax);
        // When there is no horizontal gap, including when the sensor target is not used, the
        // spacing follows the current facing instead.
        if (d == Vector3.zero)
        {
            d = ai.pj.FaceForward;
        }
        else if (lookAt) ai.pj.DoFace(dir * -1f);
        if (SpacingByDir)
        {
            target += d * Spa;
            // The spaced point takes the sensor target's height, which SetMoveY can later replace.
            target.y = Sensor.TargetPosition.y;
        }
        else
        {
            target += Vector3.right * Spa;
            if (lookAt) ai.pj.DoFace(Vector3.right * Spa);
        }


        Vector3 P = target;

        // A point farther than CancelDistance from this object cancels the move entirely.
        if (Vector2.Distance(transform.position, P) > CancelDistance) return;

        if (SpeedLimitByUnitValue)
        {
            dir = target - ai.transform.position;
            // Speed cap example: covering 10 units in time 2 needs speed 5. With TotalMoveSpeed 3
            // the point is pulled back to 6 units along the same direction, height included.
            if (dir.magnitude / time > ai.Values.TotalMoveSpeed)
            {
                d = new Vector3(dir.x, dir.y, 0).normalized;
                P = ai.transform.position + d * ai.Values.TotalMoveSpeed * time;
            }
        }

        P += (Vector3)Offset;

        P.z = ai.transform.position.z;
        // SetMoveY replaces the height after Offset is added, so Offset.y has no effect when it is
        // on.
        if (SetMoveY) P.y = Random.Range(HeightMin, HeightMax);

        ai.pj.Move(P, false, time * MoveTimeScale, false);
    }

}
