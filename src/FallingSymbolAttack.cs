/*
 * Casts the attack skill when a symbol is hit, with its power lerped from the skill's minimum to
 * maximum by the score.
 */
using UnityEngine;
public class FallingSymbolAttack : FallingSymbolEvent {
    public SkillEvent attackEvent;
    public override void OnHit(GameUnitValue val, float score)
    {
        if (score == 0) return;
        OnSkillCast.Main(val, attackEvent, Mathf.Lerp(attackEvent.MinPower, attackEvent.MaxPower, score));
    }

    public override void OnMiss()
    {
        
    }
}
