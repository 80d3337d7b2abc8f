/*
 * Optionally runs for DurationTime seconds. When this unit lands a skill hit and PowerScale is
 * positive, it sends an extra non-counterable hit between the same parties, dealing the original
 * damage times PowerScale.
 */
using UnityEngine;

public class GameUnitState_SkillPower : GameUnitState {
    public float DurationTime = 0f;
    public float PowerScale;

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
        if (!hit.isSkill) { return; }

        if (PowerScale > 0)
        {
            HitInfo power = HitInfo.Get(hit.Who,hit.Target);
            power.damage = hit.damage * PowerScale;
            power.CanBeCounter = false;
            OnUnitGetHit.Main(power);
        }
    }
}
