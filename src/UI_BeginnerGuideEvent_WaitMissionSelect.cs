using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Waits, with the view unlocked, until the mission UI has a CurrentMission set.
/// </summary>
public class UI_BeginnerGuideEvent_WaitMissionSelect : UI_BeginnerGuideEvent {

    public UI_Mission MissionUI;

    public override bool ViewLock
    {
        get
        {
            return false;
        }
    }

    public override IEnumerator Action()
    {
        while(MissionUI.CurrentMission == null)
        {
            yield return 0;
        }
    }
}
