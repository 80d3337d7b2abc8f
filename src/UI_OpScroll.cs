/*
 * Opening scroll view that animates a scroll strip from 200 to 800 wide and back again. On enable
 * it starts the Street music if another track is playing, passes the display area and UI camera to
 * its talk points and close tip, and then runs the open coroutine. Close runs the reverse. The
 * static isUpdateTalkFrame flag is set only while the scroll is fully open, and it gates those
 * child components' Update.
 */
using UnityEngine;
using System.Collections;

public class UI_OpScroll : UI_View
{
    public RectTransform DisplayArea;
    public RectTransform TalkBubble;
    public RectTransform Scroll;
    public GameObject TipAnimation;
    public UnityEngine.UI.ScrollRect ScrollObj;
    public static bool isUpdateTalkFrame=false;

    protected override void OnEnable()
    {
        base.OnEnable();

        if (Music.CurrentMusicName != "Street")
            Music.Play("Street", 0f);

        foreach (var menuSelect in GetComponentsInChildren<UI_OpScroll_TalkPoint>())
        {
            menuSelect.Init(DisplayArea,UiLayer, TalkBubble);
        }
        GetComponentInChildren<UI_OpScroll_ColseTip>().Init(DisplayArea, UiLayer,TipAnimation);
        StartCoroutine(OpenScrollCoro());
    }

    public void Close()
    {
        StartCoroutine(CloseScrollCoro());
    }

    IEnumerator OpenScrollCoro()
    {
        ScreenEffect.FadeOut(1f);

        Vector2 size = Scroll.sizeDelta;
        size.x = 200;
        Scroll.sizeDelta = size;
        // The wait uses unscaled time, so the animation runs even while game time is paused or
        // scaled.
        for (float i = 0; i < 0.5f; i += Time.unscaledDeltaTime)
            yield return 0;
        for (float i = 0; i < 1; i += Time.unscaledDeltaTime)
        {
            // i/1 is the fraction of the one-second animation. The width is set to 800 after the
            // loop because the loop ends before i reaches 1.
            size.x = Mathf.Lerp(200,800,i/1);
            Scroll.sizeDelta = size;
            yield return 0;
        }
        size.x = 800;
        Scroll.sizeDelta = size;

        isUpdateTalkFrame = true;

        for (float i = 0; i < 1; i += Time.unscaledDeltaTime)
            yield return 0;

        // Scrolling and the tip are turned on only after a further second.
        ScrollObj.enabled = true;
        TipAnimation.SetActive(true);
    }

    IEnumerator CloseScrollCoro()
    {

        Vector2 size = Scroll.sizeDelta;
        for (float i = 0; i < 1; i += Time.unscaledDeltaTime)
        {
            size.x = Mathf.Lerp(800, 200, i / 1);
            Scroll.sizeDelta = size;
            yield return 0;
        }
        size.x = 200;
        Scroll.sizeDelta = size;
        // The flag is cleared before the fade, so talk points and the tip stop reacting while the
        // view closes.
        isUpdateTalkFrame = false;
        ScreenEffect.FadeIn(1f);
        for (float i = 0; i < 1; i += Time.unscaledDeltaTime)
            yield return 0;
        // The view is deactivated after the fade-in has run for one second.
        Hide();
    }
}
