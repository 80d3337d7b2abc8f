using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Waits, with the view unlocked, until the barrack's CurrentTroopType equals Ttype, checking once
/// per frame.
/// </summary>
public class UI_BeginnerGuideEvent_WaitTroopTag : UI_BeginnerGuideEvent {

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
            if (barrack.CurrentTroopType == Ttype)
            {
                break;
            }
            yield return 0;
        }
    }
}
