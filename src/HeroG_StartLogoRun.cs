/*
 * Shows a sequence of startup logos. Play turns this object on and starts a coroutine that waits
 * waitTime, then fades each LogoList entry in, holds it, fades it out and hides it, and finally
 * turns this object off again.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class HeroG_StartLogoRun : MonoBehaviour {

	public GameObject[] LogoList;

    private Image NowImage;

    private float FadeTime = 1.0f;
    private float DisplayTime = 1.5f;

    private float waitTime = 1.5f;

    /// <summary>
    /// 호출하면 재생됩니다.
    /// </summary>
    public void Play()
    {
        // Activation comes first because Unity cannot start a coroutine on an inactive object.
        gameObject.SetActive(true);
        StartCoroutine(Coro());
    }

    IEnumerator Coro()
    {
        for (float time = 0.0f; time < waitTime; time += Time.deltaTime)
        {
            yield return 0;
        }
        
        foreach (var l in LogoList)
        {
            NowImage = l.GetComponent<Image>();
            
            l.SetActive(true);

            // This snaps alpha to zero at once, so every fade-in starts from invisible.
            NowImage.CrossFadeAlpha(0.0f, 0.0f, true);
            NowImage.CrossFadeAlpha(1.0f, FadeTime, true);
            for (float time = 0.0f; time < (FadeTime + DisplayTime); time += Time.deltaTime)
            {
                yield return 0;
            }

            NowImage.CrossFadeAlpha(0.0f, FadeTime, true);
            // It waits waitTime (1.5 s) after a 1 s fade-out, so the logo stays invisible for 0.5
            // s before it is deactivated.
            for (float time = 0.0f; time < waitTime; time += Time.deltaTime)
            {
                yield return 0;
            }
            l.SetActive(false);
        }

        gameObject.SetActive(false);
    }
}
