/*
 * Lets a hit by this unit heal the unit by HpCure, a fraction of its max HP, at a mana cost. The
 * cure needs enough mana, a passed CureRate roll and CD seconds since the last cure.
 */
using UnityEngine;

public class GameUnitState_MpCureOnHit : GameUnitState {

    public float CostMp;
    public float CureRate = 0.5f;
    public float HpCure;
    public float CD = 10;
    private float CureTime;
    public GameObject Effect;

    private float timer;

    void Update() {
        timer += Time.deltaTime;
    }

    public override void OnThisHitSomeone(TargetableObject who, HitInfo hit)
    {
        if (ManaSystem.Mana < CostMp ) { return; }
        if (Random.Range(0f, 1f) <= CureRate)
        {
            // Both timer and CureTime start at 0, so with CD 10 the first cure can happen only
            // after 10 seconds.
            if (timer - CureTime < CD) { return; }
            CureTime = timer;
            ManaSystem.Cost(CostMp);
            HitInfo cure = HitInfo.Get(hit.Who, hit.Who);
            cure.Percentage = HpCure;
            OnUnitCure.Main(cure);
            if (Effect != null)
            {
                GameEffect.Create(Effect, hit.Who.transform.position);
            }
        }
    }
}
