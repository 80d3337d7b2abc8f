/*
 * Starts the rock golem's front-hand attack. It turns to face the sensor target and passes the
 * unmodified target position, the scaled damage and a random knockback to the hand component.
 * Unlike the back hand, it keeps the target's real height and sends no explosion.
 */
using UnityEngine;

public class GameAIAction_RockGolemFrontHand : GameAIAction {
    public BossRockGolemHandFront Hand;

    public float KonkbackMin;
    public float KonkbackMax;
    public float attackPoint = 0.75f;
    public float damageScale = 1;

    protected override void Action(GameAI ai, float time)
    {
        Vector3 targetPos = Sensor.TargetPosition;
        var dir = (ai.transform.position - targetPos);
        ai.pj.DoFace(-dir);
        // Damage is TotalDamage * damageScale; the knockback falls anywhere from KonkbackMin to
        // KonkbackMax.
        Hand.SetAttack(ai,time,attackPoint,targetPos,ai.Values.TotalDamage*damageScale, Random.Range(KonkbackMin,KonkbackMax));
    }

}
