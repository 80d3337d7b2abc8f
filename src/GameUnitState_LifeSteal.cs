/*
 * Optionally runs for DurationTime seconds, and each time this unit hits someone it has a
 * LifeStealRate chance to send a fixed cure.
 */
using UnityEngine;

public class GameUnitState_LifeSteal : GameUnitState
{
    public float DurationTime = 0f;
    public float LifeStealRate = 0.25f;
    public float LifeStealPoint = 3;

    public override void OnStateStart()
    {
        // 存活 DurationTime 秒，並且累加存活時間     
        if (DurationTime > 0)
        {
            PlayDuration(DurationTime);
        }
    }

    public override void OnThisHitSomeone(TargetableObject who, HitInfo hit)
    {
        // if 機率 < LifeStealRate
        if (Random.Range(0f, 1f) < LifeStealRate)
        {
            // The cure reverses the original hit's two parties, and both Damage arguments are
            // LifeStealPoint, so the amount is fixed rather than ranging.
            HitInfo cure = HitInfo.Get(hit.Target, hit.Who);
            cure.damage = new Damage(LifeStealPoint, LifeStealPoint);
            OnUnitCure.Main(cure);
        }
    }
}
