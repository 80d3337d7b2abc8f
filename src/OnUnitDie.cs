/*
 * Handles a unit's death. It sends Sound_Die and disables the unit's 2D collider, then calls
 * OnEnemyDie and/or OnAllyDie depending on which components the unit has. A unit with both
 * components gets both.
 */
using UnityEngine;

public class OnUnitDie
{
    public static void Main(HitInfo hit)
    {
        Component Target = hit.Target;

        // DontRequireReceiver makes a unit without a Sound_Die handler simply play nothing.
        Target.SendMessage("Sound_Die", SendMessageOptions.DontRequireReceiver);
        SetCollider(Target);

        EnemyUnit enemy = Target.GetComponent<EnemyUnit>();
        if (enemy != null)
        {
            OnEnemyDie.Main(hit);
        }

        AllyUnit ally = Target.GetComponent<AllyUnit>();
        if (ally != null)
        {
            OnAllyDie.Main(ally, hit);
        }
    }

    static void SetCollider(Component Target)
    {
        if (Target.GetComponent<Collider2D>() != null)
        {
            Target.GetComponent<Collider2D>().enabled = false;
        }
    }
}
