/*
 * Walks or jumps the AI to a point spaced from the sensor target, capped by its scaled move speed.
 * The move is cancelled when the point is beyond CancelDistance.
 */
using UnityEngine;
public class GameAIAction_Move : GameAIAction
{
    public float SpacingMin;
    public float SpacingMax;
    public float Yoffset;
    public bool MoveGround;
    public float MoveTimeScale = 0.75f;
    public bool Jump = true;
    public float SpeedScale = 1f;
    public bool SpeedLimitByUnitValue = true;
    public float CancelDistance = 100f;
    public bool SpacingByDir = true;
    protected override void Action(GameAI ai, float time)
    {
        float Speed = ai.Values.TotalMoveSpeed * SpeedScale;
        Vector3 target = (Vector3)Sensor.TargetPosition;
        Vector3 dir = ai.transform.position - target;
        Vector3 d = new Vector3(dir.x, 0, 0).normalized;
        float Spa = Random.Range(SpacingMin, SpacingMax);
        if (d == Vector3.zero)
        {
            // When the AI stands on the target's x, it spaces along -x and the sign of the spacing
            // decides the facing.
            d = Vector3.left;
            ai.pj.DoFace(d * Spa);
        }
        else
            ai.pj.DoFace(dir * -1f);

        if (SpacingByDir)
        {
            target += d * Spa;
        }
        else
        {
            target += Vector3.right * Spa;
            ai.pj.DoFace(Vector3.right * Spa);
        }

        Vector3 P = target;
        // Ground moves fix the height at 2, and Yoffset is added only when it is positive.
        if (MoveGround) P.y = 2f;
        if (Yoffset > 0f) P += Vector3.up * Yoffset;

        if (Vector2.Distance(transform.position, P) > CancelDistance) return;

        if (SpeedLimitByUnitValue)
        {
            dir = target - ai.transform.position;
            // Speed cap example: 8 units to the target in time 2 needs speed 4. With Speed 2.5 the
            // AI goes 5 units horizontally at its own height, which drops the MoveGround and
            // Yoffset heights.
            if (dir.magnitude / time > Speed)
            {
                d = new Vector3(dir.x, 0, 0).normalized;
                P = ai.transform.position + d * Speed * time;
            }
        }

        P.z = ai.transform.position.z;
        ai.pj.Move(P, Jump, time * MoveTimeScale, false);
    }

}
