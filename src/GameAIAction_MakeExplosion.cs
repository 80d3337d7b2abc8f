/*
 * Spawns an explosion near the sensor target or the AI. Random spacing, height offset, power and
 * knockback set its point and strength. Special-efficacy settings are applied to the explosion
 * component just before CreateAI. The camera shakes when both shake values are positive.
 */
using UnityEngine;
public class GameAIAction_MakeExplosion : GameAIAction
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
    public ExplosionBase MakeExplosion;
    public Vector3 AddForce;
    public bool isTargetSensor = true;
    public bool SpecialEfficacy = true;
    public float TriggerFactor = 1f;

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
        // Power is scaled by ValueScale and then multiplied into TotalDamage: TotalDamage 40 with
        // Pow 1.5 deals 60.
        float Pow = Random.Range(PowerMin, PowerMax) * ValueScale;
        Vector3 dir = ai.transform.position - target;
        Vector3 d = new Vector3(dir.x, 0, 0).normalized;
        if (!isTargetSensor)
        {
            // When the sensor is not used, the spacing follows the AI's facing from its own
            // position.
            d = ai.pj.FaceForward;
        }
        Vector3 Apoint = target + d * Spa;
        float KB = Random.Range(KonkBackMin, KonkBackMax);
        if (DoFace) ai.pj.DoFace(-d);
        if (CreateGround)
        {
            // Ground explosions start at height 2, and the random y offset is added on top in the
            // next step.
            Apoint.y = 2f;
        }
        Apoint += Vector3.up * M_Y;
        TargetableObject Starter = ai.Proxy == null ? ai.Unit : ai.Proxy;
        // SetSpecialEfficacy is called on the same ExplosionBase right before CreateAI, whose
        // arguments do not include these settings.
        MakeExplosion.SetSpecialEfficacy(SpecialEfficacy, TriggerFactor);
        MakeExplosion.CreateAI(Starter, Apoint, ai.Values.TotalDamage * Pow, KB, AddForce, attachState, attachStateRate);

        if (Mathf.Min(ShakeTime, ShakePower) > 0f)
        {
            StageCamera.Shake(ShakeTime, ShakePower);
        }
    }
}
