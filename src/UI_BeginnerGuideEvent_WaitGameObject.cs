using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Waits, with the view unlocked, until Target becomes active in the hierarchy (Open) or inactive
/// (Close).
/// </summary>
public class UI_BeginnerGuideEvent_WaitGameObject : UI_BeginnerGuideEvent {
    public GameObject Target;

    public State WaitState;

    public override bool ViewLock
    {
        get
        {
            return false;
        }
    }

    public override IEnumerator Action()
    {
        bool state;
        // state is the value being waited out: for Open it is false, so the loop runs while Target
        // is inactive. If Target is already in the wanted state, no frame passes.
        if (WaitState == State.Open)
        {
            state = false;
        }
        else
        {
            state = true;
        }

        while (state == Target.activeInHierarchy)
        {
            yield return 0;
        }
    }

    public enum State
    {
        Open,
        Close
    }
}
