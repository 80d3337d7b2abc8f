/*
 * When this unit is killed, has a ReviveRate chance to revive the hit's target and end this state.
 */
using UnityEngine;

public class GameUnitState_Revive : GameUnitState
{
    public float ReviveRate = 0.1f;

    public override void OnSomeoneKillThis(TargetableObject who, HitInfo hit)
    {
        if (Random.Range(0f, 1f) < ReviveRate)
        {
            hit.Target.Revive(hit.Target);
            StateEnd();
        }
    }
}
