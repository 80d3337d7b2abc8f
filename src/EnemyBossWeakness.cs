/*
 * A boss's hit area. It sends each hit to the boss and shows the returned damage at once, yellow
 * for skills, or adds it to the yielded total.
 */
using UnityEngine;

public class EnemyBossWeakness : TargetableObject
{
	public EnemyBoss Target;

	public override void OnHit(HitInfo hit)
	{
		if (isDead)
		{
			return;
		}
		float num = Target.OntHit(hit);
		if (!DmgDisplayYeild)
		{
			Color color = Color.white;
			if (hit.isSkill)
			{
				color = Color.yellow;
			}
			DisplayDamage(num, base.transform.position, color);
		}
		else
		{
			isYeildSkillDamage |= hit.isSkill;
			YeildDamage += num;
		}
	}
}
