using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Waits, with the view unlocked, until the smithy upgrade view's SelectCount is no longer zero.
/// </summary>
public class UI_BeginnerGuideEvent_WaitSmithyUpgradeSelect : UI_BeginnerGuideEvent {

    public UI_SmithyUpgradeSelect upgardeView;

    public override bool ViewLock
    {
        get
        {
            return false;
        }
    }

    public override IEnumerator Action()
    {
        while (upgardeView.SelectCount == 0)
        {
            yield return 0;
        }
    }
}
