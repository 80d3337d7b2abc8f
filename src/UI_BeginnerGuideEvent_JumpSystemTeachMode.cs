using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Passes the inspector values to JumpSystem.SetTeachingModel and ends after one frame; the
/// inherited ViewLock keeps the view locked for that frame.
/// </summary>
public class UI_BeginnerGuideEvent_JumpSystemTeachMode : UI_BeginnerGuideEvent {

    public bool isJumpDragableSet;
    public float isJumpTimerScale;

    public override IEnumerator Action()
    {
        JumpSystem.SetTeachingModel(isJumpDragableSet, isJumpTimerScale);
        yield return 0;
    }
}
