/*
 * Holds one numbered tutorial sequence. Action runs each active child event in hierarchy order,
 * finishing one before starting the next, and locks the view around steps whose ViewLock is true.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UI_BeginnerGuideEventPacka : MonoBehaviour {

    public int key;

    /// <summary>
    /// If not empty, this is reported to InformationCollectionSystem when the sequence starts.
    /// </summary>
    public string AddIC;

    public IEnumerator Action(UI_BeginnerGuide main)
    {
        foreach (var C in GetComponentsInChildren<UI_BeginnerGuideEvent>())
        {
            // Each event receives the guide's shared mask and any-key mark just before it runs.
            C.UIMask = main.UIMask;
            C.WaitAnyKeyMark = main.AnyKeyMark;
            if (C.ViewLock)
            {
                main.SetViewLock(true);
            }
            yield return StartCoroutine(C.Action());
            if (C.ViewLock)
            {
                main.SetViewLock(false);
            }
        }
    }

    public void Stop()
    {
        foreach (var C in GetComponentsInChildren<UI_BeginnerGuideEvent>())
        {
            C.Stop();
        }
    }
}
