using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Waits, with the view unlocked, until the stage select UI's Mode equals the configured Mode,
/// checking once per frame.
/// </summary>
public class UI_BeginnerGuideEvent_WaitTeleoprtMode : UI_BeginnerGuideEvent {

    public UI_StageSelect StageSelect;
    public StageGameMode Mode;

    public override bool ViewLock
    {
        get
        {
            return false;
        }
    }

    public override IEnumerator Action()
    {
        while(StageSelect.Mode != Mode)
        {
            yield return 0;
        }
    }
}
