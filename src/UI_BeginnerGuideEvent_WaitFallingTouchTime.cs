using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Waits each frame, with the view unlocked, until the falling system's HeadIsPerfect becomes true.
/// </summary>
public class UI_BeginnerGuideEvent_WaitFallingTouchTime : UI_BeginnerGuideEvent {

    public FallingSystem falling;

    public override bool ViewLock
    {
        get
        {
            return false;
        }
    }

    public override IEnumerator Action()
    {
        while(!falling.HeadIsPerfect)
        {
            yield return 0;
        }
    }
}
