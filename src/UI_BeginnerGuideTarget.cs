using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Draws the guide mask. Frame marks a rectangle, and the RectTransforms _1 to _9 are sized from it
/// so that together they cover the whole view. The mask can be faded, moved with a short animation,
/// and set to block or pass raycasts.
/// </summary>
public class UI_BeginnerGuideTarget : MonoBehaviour {

    public RectTransform Frame;
    public RectTransform _1;
    public RectTransform _2;
    public RectTransform _3;
    public RectTransform _4;
    public RectTransform _5;
    public RectTransform _6;
    public RectTransform _7;
    public RectTransform _8;
    public RectTransform _9;

    public void Move(Vector2 pos, Vector2 size)
    {
        // Fades to 0.75 over 0.5 s while the rectangle moves over 0.25 s.
        FadeColor(0.75f, 0.5f);
        StartCoroutine(DoMove(pos, size, 0.25f));
    }

    public void FadeOut()
    {
        FadeColor(0f, 0.5f);
    }

    public void Hide()
    {
        FadeColor(0f, 0f);
    }

    private void FadeColor(float alpha, float time)
    {
        foreach(var C in GetComponentsInChildren<Image>())
        {
            // _5 is left out of every fade.
            if(C.rectTransform == _5)
            {
                continue;
            }
            C.CrossFadeAlpha(alpha, time, true);
        }
    }

    public void FillShelter(bool isShlter)
    {
        // Only the images on Frame and _5 switch raycast blocking here.
        Frame.GetComponent<Image>().raycastTarget = isShlter;
        _5.GetComponent<Image>().raycastTarget = isShlter;
    }

    IEnumerator DoMove(Vector2 pos, Vector2 size, float time)
    {
        Vector2 initPos = Frame.anchoredPosition;
        Vector2 initSize = Frame.sizeDelta;

        // Lerps position and size by real time, then snaps to the exact values after the loop.
        for(float i = 0; i < time; i += Time.unscaledDeltaTime)
        {
            float port = i / time;

            Vector2 Mpos = Vector2.Lerp(initPos, pos, port);
            Vector2 Msize = Vector2.Lerp(initSize, size, port);

            SetPositionAndSize(Mpos, Msize);
            yield return 0;
        }
        SetPositionAndSize(pos, size);
    }

    public void SetPositionAndSize(Vector2 pos, Vector2 size)
    {
        Frame.anchoredPosition = pos;
        _5.sizeDelta = Frame.sizeDelta = size;

        // The sizes split the view into three widths and three heights. With a UiViewScale of
        // (800, 600), pos (300, 200) and size (100, 50), _1 is (250, 175) and _9 is (450, 375), so
        // 250 + 100 + 450 = 800 and 175 + 50 + 375 = 600.
        _1.sizeDelta = pos - size / 2F;
        _9.sizeDelta = (ViewInfo.UiViewScale - pos - size / 2F);

        // Each remaining piece takes one width and one height from _1, size or _9.
        _2.sizeDelta = new Vector2(size.x, _1.sizeDelta.y);
        _3.sizeDelta = new Vector2(_9.sizeDelta.x, _1.sizeDelta.y);
        _4.sizeDelta = new Vector2(_1.sizeDelta.x, size.y);
        _6.sizeDelta = new Vector2(_9.sizeDelta.x, size.y);
        _7.sizeDelta = new Vector2(_1.sizeDelta.x, _9.sizeDelta.y);
        _8.sizeDelta = new Vector2(size.x, _9.sizeDelta.y);
    }
}
