using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Blinks the any-key mark until a key is pressed, leaving the view unlocked.
/// </summary>
public class UI_BeginnerGuideEvent_WaitAnyKey : UI_BeginnerGuideEvent {

    public override bool ViewLock
    {
        get
        {
            return false;
        }
    }

    public override IEnumerator Action()
    {
        float time = 0;
        while (true)
        {
            if (Input.anyKeyDown)
            {
                break;
            }
            // time grows by 2 per second, so its rounded value changes every half second: the mark
            // is shown for the first 0.25 s, hidden until 0.75 s, and so on.
            time += Time.unscaledDeltaTime * 2F;
            WaitAnyKeyMark.SetActive(Mathf.RoundToInt(time) % 2 == 0);
            yield return 0;
            // Cleared after every frame, so the mark ends hidden once a key press breaks the loop.
            WaitAnyKeyMark.SetActive(false);
        }
    }
}
