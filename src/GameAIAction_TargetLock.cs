/*
 * Locks the player's target onto this AI, or releases the lock if it is currently on this AI.
 */
using UnityEngine;

public class GameAIAction_TargetLock : GameAIAction {

    public bool isLock = true;
    protected override void Action(GameAI ai, float time)
    {
        
        if(isLock) {
            TargetSystem.TargetClick(ai.Unit);
        }
        else {
            // Another unit's lock is left alone; the lock is cleared only when it points at this
            // AI.
            if(TargetSystem.LockTarget == ai.Unit) {
                TargetSystem.ClearTarget();
            }

        }

    }
}
