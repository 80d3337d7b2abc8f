/*
 * Hits by this unit can summon the Summons list at the attacker or at the target. An attacker in
 * the "Ally" group gets them as allies, and any other attacker gets them as enemies. Each summoned
 * unit can take on scaled damage and max HP from the attacker, and it gets a random push. CDCount
 * is set to CD on each summon and counted down to zero in Update.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameUnitState_SummonsOnHit : GameUnitState
{
    public float Rate = 0.5f, CD = 1f;
    float CDCount = 0;

    public bool CreateOnTarget;

    public bool SetDamage;
    public bool SetHP;
    public float DamageScaleByCreater = 1f;
    public float HPByCreater = 1f;

    public Vector2 ForceMin, ForceMax;

    public List<TargetableObject> Summons = new List<TargetableObject>();

    public GameObject PlayEffect;

    public override void OnThisHitSomeone(TargetableObject who, HitInfo hit)
    {
        // The chance is rolled before the cooldown test. Only the Mathf.Max clamp in Update brings
        // CDCount to exactly 0, which lets a summon happen again.
        if (Random.Range(0f, 1f) <= Rate && CDCount == 0f)
        {
            CDCount = CD;
            Vector3 sc = CreateOnTarget ? hit.Target.transform.position : hit.Who.transform.position;
            EnemyTeam et = null;

            if (hit.Who.Group == "Ally")
            {
                et = Enemys.AddAlly(Summons, sc);
            }
            else 
            {
                et = Enemys.SummonEnemys(Summons, sc ,false);
            }

            if (PlayEffect != null)
            {
                GameEffect.Create(PlayEffect, sc);
            }

            foreach (TargetableObject tar in et.Units)
            {
                // The two axes are drawn separately. For example, ForceMin (1,0) and ForceMax
                // (3,2) give x between 1 and 3 and y between 0 and 2.
                Vector2 force = new Vector2(Random.Range(ForceMin.x, ForceMax.x), Random.Range(ForceMin.y, ForceMax.y));

                if (SetDamage)
                {
                    //對召喚物屬性修正
                    tar.Value.UnitDamage = hit.Who.Value.UnitDamage * DamageScaleByCreater;
                }
                if (SetHP)
                {
                    // Setting HpNow along with HpMax makes the summon start at full health at the
                    // new maximum.
                    tar.Value.HpMax = tar.Value.HpNow = hit.Who.Value.HpMax * HPByCreater;
                }

                tar.AI.pj.AddForce(force, force.magnitude, force.magnitude, 1);

            }
        }
    }

    void Update()
    {
        if (CDCount > 0f) { CDCount = Mathf.Max(0f, CDCount - Time.deltaTime); }
    }
}
