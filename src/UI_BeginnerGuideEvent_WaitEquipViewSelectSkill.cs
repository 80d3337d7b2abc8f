using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Waits, with the view unlocked, until the hero equipment view reports isSelectSkill; if it
/// already does, the step ends without a frame.
/// </summary>
public class UI_BeginnerGuideEvent_WaitEquipViewSelectSkill : UI_BeginnerGuideEvent {

    public UI_HeroEquip heroEquipView;

    public override bool ViewLock
    {
        get
        {
            return false;
        }
    }

    public override IEnumerator Action()
    {
        while (!heroEquipView.isSelectSkill)
        {
            yield return 0;
        }
    }
}
