using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Shows or hides one localized Text with a short fade, looking the string up by Key each time it
/// is shown.
/// </summary>
public class UI_BeginnerGuideEvent_DisplayText : UI_BeginnerGuideEvent 
{
    public Text txt;

    public string Key;

    public bool DisplayText = true;

    public override IEnumerator Action()
    {
        if (DisplayText)
        {
            txt.text = Language.GetText(Key);
            txt.gameObject.SetActive(true);
            // Snaps alpha to 0 so the fade-in starts from transparent even if the text was already
            // visible.
            txt.CrossFadeAlpha(0f, 0F, true);
            txt.CrossFadeAlpha(1f, 0.25F, true);

            float moveTime  = 0.25F;

            // Holds the step for 0.25 s of real time, the length of the fade.
            for (float i = 0; i < moveTime; i += Time.unscaledDeltaTime)
            {
                yield return 0;
            }
        }
        else
        {
            txt.CrossFadeAlpha(0f, 0.25F, true);
        }

        // When hiding, the object is switched off in the same frame the fade-out begins.
        if (!DisplayText)
        {
            txt.gameObject.SetActive(false);
        }
    }

    public override void Stop()
    {
        txt.gameObject.SetActive(false);
    }
}
