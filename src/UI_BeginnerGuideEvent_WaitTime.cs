using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Holds the sequence for waitTime seconds of real time; a value of zero or less ends at once.
/// </summary>
public class UI_BeginnerGuideEvent_WaitTime : UI_BeginnerGuideEvent {

    public float waitTime = 1.0F;

    public override bool ViewLock
    {
        get
        {
            return false;
        }
    }

    public override IEnumerator Action()
    {
        // Unscaled time is needed because the guide sets timeScale to 0.
        for(float i = 0; i < waitTime; i += Time.unscaledDeltaTime)
        {
            yield return 0;
        }
    }
}
