/*
 * Applies a heal HitInfo. It notifies the target's AI, then whichever AllyUnit, AllyTeam and
 * EnemyUnit components the target has; a team also shows a cure effect on each living member.
 * Finally it hands the HitInfo to Recover.
 */
using UnityEngine;

public class OnUnitCure
{
    public static void Main(HitInfo hit)
    {
        TargetableObject t = hit.Target;
        // A null target returns before Recover is reached.
        if (t == null) return;
        t.AI.OnGetHit(hit);

        AllyUnit ally = t.GetComponent<AllyUnit>();

        if (ally != null) ally.OnCure(hit);

        // Checked on the target object itself, so a team is cured only when the target is the
        // team.
        AllyTeam Team = t.GetComponent<AllyTeam>();
        if (Team != null)
        {
            Team.Cure(hit);
            foreach (var unit in Team.Units)
            {
                if (!unit.isDead)
                {
                    GameEffect.Attach("Effect_Buff_Cure", unit, Vector3.up * 0.5f);
                }
            }
        }

        EnemyUnit enemy = t.GetComponent<EnemyUnit>();

        if (enemy != null) enemy.OnCure(hit);

        HitInfo.Recover(hit);
    }
}
