using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Sets whether the falling system accepts touches, then ends after one frame with the view locked.
/// </summary>
public class UI_BeginnerGuideEvent_SetFallingTouchable : UI_BeginnerGuideEvent {

    public FallingSystem falling;

    public bool Touchable;

    public override IEnumerator Action()
    {
        falling.SetTouchable(Touchable);
        yield return 0;
    }
}
