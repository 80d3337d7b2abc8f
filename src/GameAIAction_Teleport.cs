/*
 * Moves the AI instantly to a spot a random distance beside a target point, usually the sensor
 * target. The move can be capped by the AI's move speed over the action time, or cancelled when
 * the spot is too far away. It then applies an offset and an optional random height, keeping the
 * AI's depth.
 */
using UnityEngine;

public class GameAIAction_Teleport :GameAIAction  {

    public float SpacingMin;
    public float SpacingMax;

    public bool isSensorTarget = true;

    public bool SetMoveY = true;
    public float HeightMin = 4.5f;
    public float HeightMax = 6.0f;

    public bool SpeedLimitByUnitValue = true;

    public float CancelDistance = 100f;

    public bool SpacingByDir = true;
    public Vector2 Offset = Vector2.zero;

    protected override void Action(GameAI ai, float time)
    {
        // Without the sensor target, the AI measures from its own position.
        var target = ai.transform.position;
        if(isSensorTarget) {
            target = Sensor.TargetPosition;    
        }

        // dir points from the target to the AI, so dir2 is +x or -x, the side of the target the AI
        // is on.
        var dir = (ai.transform.position - target);
        var dir2 = new Vector3(dir.x,0,0).normalized;
        var relo = Random.Range(SpacingMin,SpacingMax);
        // When the AI is level with the target in x, it lands to the left. It faces left times
        // relo, so a negative relo faces right.
        if(dir2 == Vector3.zero) {
            dir2 = Vector3.left;
            ai.pj.DoFace(dir2*relo);
        }
        else {
            ai.pj.DoFace(dir*-1);
        }
        
        if(SpacingByDir) {
            // This lands relo units on the AI's own side of the target: target x 10, AI at 4 and
            // relo 3 give x 7. The y comes from the sensor target even when isSensorTarget is off.
            target = target + dir2 * relo;
            target.y = Sensor.TargetPosition.y;
        }
        else {
            // This always lands to the right by relo, keeps the target's y, and faces that way.
            target =target + Vector3.right * relo;
            ai.pj.DoFace(Vector3.right*relo);
        }

        var best_pos = target;

        // This is a 2D distance from this component's transform; when it is larger than
        // CancelDistance, the AI does not move at all.
        if(Vector2.Distance(transform.position,best_pos) > CancelDistance) {
            return;
        }


        if(SpeedLimitByUnitValue) {
            dir = target - ai.transform.position;
            // If reaching the spot would need more than TotalMoveSpeed, the AI moves only speed *
            // time toward it: 10 units away, time 0.5 and speed 4 need 20, so it moves 2. A time
            // of 0 leaves the AI where it is.
            if(dir.magnitude/time > ai.Values.TotalMoveSpeed) {
                dir2 = new Vector3(dir.x,dir.y,0).normalized;
                best_pos = ai.transform.position + dir2 * ai.Values.TotalMoveSpeed*time;
            }
        }

        best_pos += (Vector3)Offset;
        // Depth never changes, and with SetMoveY the capped y is replaced by a random height
        // between HeightMin and HeightMax.
        best_pos.z = ai.transform.position.z;
        if(SetMoveY) {
            best_pos.y = Random.Range(HeightMin,HeightMax);
        }
        ai.transform.position = best_pos;
    }
}
