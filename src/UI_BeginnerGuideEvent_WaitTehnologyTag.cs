using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Waits, with the view unlocked, until the technology UI's CurrentTag equals WaitTag, checking
/// once per frame.
/// </summary>
public class UI_BeginnerGuideEvent_WaitTehnologyTag : UI_BeginnerGuideEvent {

    public UI_Technology tec;
    public TechnologyType WaitTag;

    public override bool ViewLock
    {
        get
        {
            return false;
        }
    }

    public override IEnumerator Action()
    {
        while(tec.CurrentTag != WaitTag)
        {
            yield return 0;
        }
    }
}
