using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Waits, with the view unlocked, until the barrack's current class has a non-zero ID and its type
/// equals Ttype. A class with ID 0 never ends the step.
/// </summary>
public class UI_BeginnerGuideEvent_WaitTroopSelectType : UI_BeginnerGuideEvent {

    public UI_BarrackUnit barrack;
    public TroopType Ttype;

    public override bool ViewLock
    {
        get
        {
            return false;
        }
    }

    public override IEnumerator Action()
    {
        while (true)
        {
            if(barrack.CurrentClass.ID != 0 && barrack.CurrentClass.type == Ttype)
            {
                break;
            }
            yield return 0;
        }
    }
}
