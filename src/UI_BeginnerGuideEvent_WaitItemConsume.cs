using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Waits, with the view unlocked, until Target.CurrentCount equals the current egg's Demand minus
/// EggSystem.CurrentItemCount; for example, Demand 10 with 4 items means a count of 6. Both sides
/// are re-read every frame.
/// </summary>
public class UI_BeginnerGuideEvent_WaitItemConsume : UI_BeginnerGuideEvent {
    public UI_ItemConsume Target;

    public override bool ViewLock
    {
        get
        {
            return false;
        }
    }

    public override IEnumerator Action()
    {
        while (Target.CurrentCount != (EggSystem.CurrentEgg.Demand - EggSystem.CurrentItemCount))
        {
            yield return 0;
        }
    }

    public enum State
    {
        Open,
        Close
    }
}
