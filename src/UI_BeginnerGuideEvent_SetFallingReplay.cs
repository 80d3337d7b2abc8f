using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Calls BeginnerGuidPlayTimeStart on the falling system and finishes after one frame, with the
/// view locked.
/// </summary>
public class UI_BeginnerGuideEvent_SetFallingReplay : UI_BeginnerGuideEvent {

    public FallingSystem falling;

    public override IEnumerator Action()
    {
        falling.BeginnerGuidPlayTimeStart();
        yield return 0;
    }
}
