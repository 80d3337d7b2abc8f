/*
 * Starts the rock golem's back-hand attack. It aims at the sensor target flattened to a height of
 * 2, turns the golem to face it, and hands the timing, damage, explosion and a random knockback to
 * the hand component.
 */
using UnityEngine;


public  class GameAIAction_RockGolemBackHand : GameAIAction{


    public BossRockGolemHandBack Hand;

    public ExplosionBase ExplosionObject;
    public float KonkbackMin;
    public float KonkbackMax;
    public float attackPoint = 0.75f;
    public float damageScale = 1;
    protected override void Action(GameAI ai, float time)
    {
        Vector3 targetPos = Sensor.TargetPosition;
        targetPos.y = 2;
        // dir points from the target to the golem, so -dir faces the target.
        var dir = (ai.transform.position - targetPos);
        ai.pj.DoFace(-dir);
        // The knockback is a float drawn from KonkbackMin to KonkbackMax, both ends inclusive.
        Hand.SetAttack(ai,time,attackPoint,targetPos,ai.Values.TotalDamage*damageScale,ExplosionObject, Random.Range(KonkbackMin,KonkbackMax));

    }

}
