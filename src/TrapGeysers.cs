/*
 * Trap that alternates an idle phase with emission off and an attack phase with emission on.
 * During the attack it hits allies inside hitArea every quarter second. Each coroutine starts the
 * other as it ends, so the cycle repeats.
 */
using UnityEngine;
using System.Collections;

public class TrapGeysers : Trap
{
    public ParticleSystem paritcle;

    public Collider2D hitArea;

    public float IdleTime = 1;
    public float AttackTime = 1;
    // Use this for initialization
    void Start()
    {
        StartCoroutine(Idle());
    }

    IEnumerator Idle()
    {
        paritcle.enableEmission = false;
        for (float i = 0; i < IdleTime; i += Time.deltaTime)
        {
            yield return 0;
        }
        StartCoroutine(Attack());
    }

    IEnumerator Attack()
    {
        float attackRate = 0;
        paritcle.enableEmission = true;
        for (float i = 0; i < AttackTime; i += Time.deltaTime)
        {
            attackRate += Time.deltaTime;
            // Resetting to 0 drops the overflow, so hits come at least 0.25 s apart; AttackTime 1
            // gives about three or four hits.
            if (attackRate >= 0.25f)
            {
                attackRate = 0;
                HitTargets();
            }
            yield return 0;
        }
        StartCoroutine(Idle());
    }

    void HitTargets()
    {
        foreach (var ally in Allys.Units)
        {
            // Tests only each ally's pivot point, not its collider.
            if (hitArea.OverlapPoint(ally.transform.position))
            {
                HitInfo info = HitInfo.Get(null, ally);
                info.damage = this.Dmg;
                OnUnitGetHit.Main(info);
            }
        }
    }
}
