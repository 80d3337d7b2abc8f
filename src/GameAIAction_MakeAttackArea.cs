/*
 * Spawns an attack area near the sensor target or the AI, with random spacing, height offset,
 * power and knockback. The area is credited to the AI's proxy when one is set and can be parented
 * to the AI. The camera shakes when both shake values are positive.
 */
using UnityEngine;
public class GameAIAction_MakeAttackArea : GameAIAction
{
    public float PowerMin;
    public float PowerMax;
    public float SpacingMin;
    public float SpacingMax;
    public float YoffsetMin;
    public float YoffsetMax;
    public float KonkBackMin;
    public float KonkBackMax;
    public float ShakeTime, ShakePower;
    public bool CreateGround;
    public GameUnitState attachState;
    public float attachStateRate;
    public AttackArea MakeAttackArea;
    public Vector3 AddForce;
    public bool LinkParent;
    public bool isTargetSensor = true;
    public float EndTime = 1f;
    public bool SpecialEfficacy = true;

    public bool DoFace = true;
    protected override void Action(GameAI ai, float time)
    {
        Vector3 target = (Vector3)Sensor.TargetPosition;
        if (!isTargetSensor)
        {
            target = ai.transform.position;
        }
        float Spa = Random.Range(SpacingMin, SpacingMax);
        float M_Y = Random.Range(YoffsetMin, YoffsetMax);
        float Pow = Random.Range(PowerMin, PowerMax) * ValueScale;
        Vector3 dir = ai.transform.position - target;
        Vector3 d = new Vector3(dir.x, 0, 0).normalized;
        // When the AI is directly above or below the target, the spacing direction defaults to +x.
        if (d.x == 0) d.x = 1f;
        if (!isTargetSensor)
        {
            d = ai.pj.FaceForward;
        }
        // Example: target at x 5 and AI at x 2 give d = -1, so spacing 1.5 puts the area at x 3.5,
        // between them.
        Vector3 Apoint = target + d * Spa + Vector3.up * M_Y;
        float KB = Random.Range(KonkBackMin, KonkBackMax);
        if (DoFace) ai.pj.DoFace(-d);
        if (CreateGround)
        {
            // Ground areas sit at height 2 plus the random offset, regardless of the target's
            // height.
            Apoint.y = 2f + M_Y;
        }
        // Ownership goes to the proxy when one is present, but damage still comes from this AI's
        // TotalDamage.
        TargetableObject Starter = ai.Proxy == null ? ai.Unit : ai.Proxy;
        if (LinkParent)
            MakeAttackArea.CreateAI(Starter, Apoint, ai.Values.TotalDamage * Pow, KB, attachState, attachStateRate, time * EndTime, AddForce, ai.pj.FaceForward, SpecialEfficacy, ai.transform);
        else
            MakeAttackArea.CreateAI(Starter, Apoint, ai.Values.TotalDamage * Pow, KB, attachState, attachStateRate, time * EndTime, AddForce, ai.pj.FaceForward, SpecialEfficacy);

        // Min above zero requires both shake time and shake power to be positive.
        if (Mathf.Min(ShakeTime, ShakePower) > 0f)
        {
            StageCamera.Shake(ShakeTime, ShakePower);
        }
    }
}
