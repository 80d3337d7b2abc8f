/*
 * Skips event system processing on frames with no left mouse button held or released and no key
 * held.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CustomInputModule : StandaloneInputModule {

    public override void Process()
    {
        if (!Input.GetMouseButton(0) && !Input.GetMouseButtonUp(0) && !Input.anyKey)
            return;
        base.Process();
    }
}
