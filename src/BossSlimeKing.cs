/*
 * Fades the slime king's head and body by changing material alpha each frame. Start fades the head
 * out over 2 seconds when HideHead is set, and DisplayHead fades it in. SlimeKingDie stops any
 * running fade, then fades the head in over 10% of the time, waits 65% and fades the body out over
 * 25%. With time 3, that is 0.3 s, 1.95 s and 0.75 s.
 */
using UnityEngine;
using System.Collections;

//史莱姆王
public class BossSlimeKing : MonoBehaviour {

    public Renderer Head;
    public Renderer Body;
    public bool HideHead = true;
    // Use this for initialization
    void Start () {
        if (HideHead)
        {
            StartCoroutine(FadeHeadDisable(2));
        }
    }

    void DisplayHead()
    {
        StartCoroutine(FadeHeadEnable(2));
    }

    void SlimeKingDie()
    {
        // Stops a head fade that may still be running, so it cannot fight the death sequence over
        // the head's alpha.
        StopAllCoroutines();
        StartCoroutine(DieCol(3));
    }

    IEnumerator FadeHeadEnable(float time)
    {
        for (float i = 0; i < time; i += Time.deltaTime)
        {
            Color color = Head.material.color;
            color.a = i / time;
            Head.material.color = color;
            yield return 0;
        }
    }

    IEnumerator FadeHeadDisable(float time)
    {
        for (float i = 0; i < time; i += Time.deltaTime)
        {
            Color color = Head.material.color;
            color.a = 1 - (i / time);
            Head.material.color = color;
            yield return 0;
        }
    }

    IEnumerator FadeBodyDisable(float time)
    {
        for (float i = 0; i < time; i += Time.deltaTime)
        {
            Color color = Body.material.color;
            color.a = 1 - (i / time);
            Body.material.color = color;
            yield return 0;
        }
    }

    IEnumerator DieCol(float time)
    {
        yield return StartCoroutine(FadeHeadEnable(time * 0.1f));
        for (float i = 0; i < time * 0.65f; i += Time.deltaTime)
        {
            yield return 0;
        }
        yield return StartCoroutine(FadeBodyDisable(time * 0.25f));
    }
}
