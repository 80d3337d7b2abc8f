/*
 * Starts one coroutine that, for AttackTime seconds, repeatedly damages every object of the Target
 * type whose position lies inside hitArea. It then turns off particle emission, waits two more
 * seconds and destroys its own game object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GroundFireAttack : MonoBehaviour
{
    public TargetType Target;
    public bool isAllyAttack = true;
    public float AttackTime = 1;
    public Damage Dmg;
    public float KonkBack;
    public float KonkBackTime;

    public Collider2D hitArea;
    public ParticleSystem particle;

    void Start()
    {
        StartCoroutine(Attack());
    }

    IEnumerator Attack()
    {
        float attackRate = 0;
        for (float i = 0; i < AttackTime; i += Time.deltaTime)
        {
            attackRate += Time.deltaTime;
            // attackRate sums frame time and is reset to 0 on each hit, so hits come roughly every
            // 0.25 s. With AttackTime 1 at 60 fps that is about four hits.
            if (attackRate >= 0.25f)
            {
                attackRate = 0;
                HitTargets();
            }
            yield return 0;
        }
        particle.enableEmission = false;
        for (float i = 0; i < 2; i += Time.deltaTime)
        {
            yield return 0;
        }
        Destroy(gameObject);
    }

    void HitTargets()
    {
        List<TargetableObject> list = TargetableObject.GetTargetableObjects(Target);
        foreach (TargetableObject item in list)
        {
            // Only the target's transform position is tested against hitArea, not the target's own
            // collider.
            if (hitArea.OverlapPoint(item.transform.position))
            {
                HitInfo info = HitInfo.Get(null, item);
                info.damage = Dmg;
                info.KonkBack = KonkBack;
                OnUnitGetHit.Main(info);
            }
        }
    }
}
