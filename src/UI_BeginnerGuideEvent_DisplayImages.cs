/*
 * Shows or hides every Image under ImageFolder with a half-second alpha fade that ignores
 * timeScale.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class UI_BeginnerGuideEvent_DisplayImages : UI_BeginnerGuideEvent 
{
    public Transform ImageFolder;

    public bool DisplayImages = true;

    public override IEnumerator Action()
    {
        // Images are activated first, inactive ones included, so that the fade-in below can find
        // them.
        if(DisplayImages)
        {
            foreach(var C in ImageFolder.GetComponentsInChildren<Image>(true))
            {
                C.gameObject.SetActive(true);
            }            
        }

        if (DisplayImages)
        {
            foreach (var C in ImageFolder.GetComponentsInChildren<Image>())
            {
                C.CrossFadeAlpha(1F, 0.5F, true);
            }
        }
        else
        {
            foreach (var C in ImageFolder.GetComponentsInChildren<Image>())
            {
                C.CrossFadeAlpha(0F, 0.5F, true);
            }
        }

        {
            // Waits 0.5 s of real time to match the fade, because the guide sets timeScale to 0.
            float time = 0;
            while (time < 0.5F)
            {
                yield return 0;
                time += Time.unscaledDeltaTime;
            }
        }

        // When hiding, the images are deactivated only after the fade-out has run.
        if (!DisplayImages)
        {
            foreach (var C in ImageFolder.GetComponentsInChildren<Image>(true))
            {
                C.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Deactivates every image at once, without a fade.
    /// </summary>
    public override void Stop()
    {
        foreach (var C in ImageFolder.GetComponentsInChildren<Image>(true))
        {
            C.gameObject.SetActive(false);
        }
    }
}
