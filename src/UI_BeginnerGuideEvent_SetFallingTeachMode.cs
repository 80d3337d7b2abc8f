using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Sets the falling system's teach mode to TeachMode, then ends after one frame with the view
/// locked.
/// </summary>
public class UI_BeginnerGuideEvent_SetFallingTeachMode : UI_BeginnerGuideEvent {

    public FallingSystem falling;

    public bool TeachMode;

    public override IEnumerator Action()
    {
        falling.SetTeachMode(TeachMode);

        yield return 0;
    }
}
