/*
 * Turns a trail renderer on or off. When turned on, it can also switch the trail off again on its
 * own after EndTime seconds, counted down in LateUpdate.
 */
using UnityEngine;

public class GameAIAction_Tail : GameAIAction {
    public TrailRenderer Tail;
    public bool isActive;
    public float EndTime;
    /// <summary>
    /// Seconds left before the trail is switched off; 0 means no countdown is running.
    /// </summary>
    float endTimeCount;
    protected override void Action(GameAI ai, float time)
    {
        if(isActive) {
            // With EndTime 0 or less, no countdown starts, so the trail stays on until an inactive
            // instance or a forced stop turns it off.
            endTimeCount = EndTime;
            Tail.enabled = true;
           
        }
        else {
            Tail.enabled = false;
        }
    }

    void LateUpdate() {
        // The countdown ends at exactly 0, so it fires only once per activation.
        if(endTimeCount > 0) {
            endTimeCount -= Time.deltaTime;
            if(endTimeCount <= 0f) {
                endTimeCount = 0;
                Tail.enabled = false;
            }
        }
    }
    public override void OnActionForciblyStop()
    {
        // Only instances that switch the trail on switch it off when the action is cut short.
        if(isActive && Tail.enabled) {
            Tail.enabled = false;
        }
    }
}
