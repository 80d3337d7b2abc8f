/*
 * Fires Count projectiles from the AI or StartPosition toward points around the sensor target,
 * each with its own random spacing, power and knockback. When the AI has a proxy, the proxy's AI
 * is the starter and supplies the damage. The attack sound message is sent once per action, not
 * once per projectile.
 */
using UnityEngine;

public class GameAIAction_MakeProjection : GameAIAction
{
    public float PowerMin = 1f;
    public float PowerMax = 1f;
    public float CreatePoint_FrontOffest;
    public float CreatePoint_UpOffset;
    public float SpacingMin, SpacingMax;
    public float KonkBackMin, KonkBackMax;
    public Vector2 TargetOffest;
    public Transform StartPosition;
    public GameUnitState AttachState;
    public float AttachStateRate;
    public bool AttackGround, DoFace = true;
    public AttackProjection MakeProjection;
    public bool isTargetSensor = true;
    public bool SpecialEfficacy = true;
    public float TriggerFactor = 1f;
    public int Count = 1;
    protected override void Action(GameAI ai, float time)
    {

        Vector3 target = (Vector3)Sensor.TargetPosition;
        if (!isTargetSensor)
        {
            target = ai.transform.position;
        }
        Vector3 dir = ai.transform.position - target;
        Vector3 d = new Vector3(dir.x, 0, 0).normalized;
        // With no horizontal gap, d falls back to the current facing.
        if (d == Vector3.zero)
        {
            d = ai.pj.FaceForward;
        }
        if (DoFace)
            ai.pj.DoFace(d * -1f);

        // DontRequireReceiver lets the message go out without an error when nothing handles
        // Sound_Attack.
        ai.SendMessage("Sound_Attack",SendMessageOptions.DontRequireReceiver);
        for (int i = 0; i < Count; i++)
        {
            float Spa = Random.Range(SpacingMin, SpacingMax);
            float Pow = Random.Range(PowerMin, PowerMax) * ValueScale;
            Vector3 Propoint = StartPosition == null ? ai.transform.position : StartPosition.position;
            // The launch offset is mirrored by facing: FaceForward.x -1 with a front offset of 0.5
            // starts the projectile 0.5 to the left.
            Propoint += new Vector3(ai.pj.FaceForward.x * CreatePoint_FrontOffest, CreatePoint_UpOffset, 0);
            // d points from the target toward the AI, so positive spacing aims past the target:
            // target at x 5, AI at x 2 and spacing 1 aim at x 6.
            Vector3 Apoint = target + -d * Spa + (Vector3)TargetOffest;
            if (AttackGround)
            {
                Apoint.y = 2f;
            }
            float KB = Random.Range(KonkBackMin, KonkBackMax);
            GameAI Starter = ai.Proxy == null ? ai : ai.Proxy.AI;

            MakeProjection.CreateAI(Starter, Propoint, Apoint, Starter.Values.TotalDamage * Pow, KB, Vector3.zero, AttachState, AttachStateRate, SpecialEfficacy, TriggerFactor);
        }
    }
}
