/*
 * Base for one tutorial step: the package fills UIMask and WaitAnyKeyMark, checks ViewLock, then
 * runs Action as a coroutine, and Stop is called when a guide is cut short.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UI_BeginnerGuideEvent : MonoBehaviour {

    [System.NonSerialized]
    public UI_BeginnerGuideTarget UIMask;

    [System.NonSerialized]
    public GameObject WaitAnyKeyMark;

    /// <summary>
    /// True by default, so the view stays locked while a step runs unless a subclass overrides
    /// this.
    /// </summary>
    public virtual bool ViewLock
    {
        get
        {
            return true;
        }
    }

    public virtual IEnumerator Action()
    {
        yield return 0;
    }

    public virtual void Stop()
    {
        
    }
}
