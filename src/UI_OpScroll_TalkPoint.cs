/*
 * Talk point on the opening scroll that pops up a speech bubble while its own position is inside
 * the display area. Init gives it the area, the camera and its own copy of the template bubble.
 * Update, gated by UI_OpScroll.isUpdateTalkFrame, compares inside/outside with the previous result
 * and starts the grow-in or shrink-out coroutine, stopping whichever one was running. After
 * growing, LinkCoro keeps the bubble following the point until the next show or hide stops it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UI_OpScroll_TalkPoint : MonoBehaviour
{
    RectTransform DisplayArea;
    Camera DisplayCam;
    bool pevDisplay;
    public int MsgKey;
    RectTransform TalkBubble;
    public Vector2 Offest;
    public RectTransform OffsetTarget;
    /// <summary>
    /// Length in seconds of the grow and shrink animations, shared by all talk points.
    /// </summary>
    static float playTime = 0.3f;

    string DiaplsyMsg
    {
        get
        {
            return Language.GetText(MsgKey);
        }
    }

    Vector2 OffsetDiff
    {
        get
        {
            // An assigned OffsetTarget replaces Offest with its anchored position.
            if (OffsetTarget == null)
                return Offest;
            return OffsetTarget.anchoredPosition;

        }
    }

    Vector3 ScreenPoint
    {
        get
        {
            return DisplayCam.WorldToScreenPoint(this.transform.position);
        }
    }

    Vector2 UI_Position
    {
        get
        {
            Vector3 v = DisplayCam.WorldToViewportPoint(this.transform.position);
            // Maps viewport 0..1 onto an 800 by 450 space, so the viewport centre becomes (400,
            // 225).
            return new Vector2(800*v.x, 450*v.y);
        }
    }

    public void Init(RectTransform displayArea, Camera displayCam, RectTransform bubble)
    {
        DisplayArea = displayArea;
        DisplayCam = displayCam;
        // The template is cloned only once; later Init calls keep the first copy, which is
        // parented beside the template and hidden.
        if (TalkBubble == null)
        {
            GameObject go = (GameObject)Instantiate(bubble.gameObject, Vector3.zero, Quaternion.identity);
            TalkBubble = go.GetComponent<RectTransform>();
            TalkBubble.SetParent(bubble.parent);
            TalkBubble.localScale = Vector3.one;
            go.gameObject.SetActive(false);
        }
    }

    void Update()
    {
        if (!UI_OpScroll.isUpdateTalkFrame)
            return;

        if (DisplayArea == null)
            return;
        bool contain           = RectTransformUtility.RectangleContainsScreenPoint(DisplayArea, ScreenPoint, DisplayCam);
        // pevDisplay starts false, so a point that is already inside shows its bubble on the first
        // checked frame.
        if (pevDisplay != contain)
        {
            if (contain)
                OnBubbleDisplay();
            else
                OnBubbleHide();
            pevDisplay = contain;
        }
    }

    void OnBubbleDisplay()
    {
        // Stopping all coroutines also ends LinkCoro or a half-finished animation, so two
        // coroutines never move the bubble at once.
        StopAllCoroutines();
        StartCoroutine(DisplayCoro());
    }

    void OnBubbleHide()
    {
        StopAllCoroutines();
        StartCoroutine(HideCoro());
    }

    IEnumerator DisplayCoro()
    {
        TalkBubble.gameObject.SetActive(true);
        Text txt = TalkBubble.GetComponentInChildren<Text>();
        txt.text = DiaplsyMsg;
        // Lines are counted by newlines, so "a\nb" gives 2 and the text box is 30 units tall per
        // line.
        int EnterCount = 1;

        for (int i = 0; i < txt.text.Length; i++)
        {
            if (txt.text[i] + "" == "\n")
            {
                EnterCount++;
            }
        }

        txt.rectTransform.sizeDelta = new Vector2(100, 30 * EnterCount);
        Vector2 size = txt.rectTransform.sizeDelta;
        // The width comes from the text's preferred width at that height. The bubble's target adds
        // 30 in each direction and 10 more in width, so 120x60 text gives a 160x90 bubble.
        size.x = txt.preferredWidth;
        txt.rectTransform.sizeDelta = size;
        // The text stays hidden while the bubble grows.
        txt.enabled = false;
        Vector2 targetSize = size + Vector2.one * 30 + Vector2.right * 10;
        TalkBubble.sizeDelta = Vector2.zero;
        // As port rises from 0 toward 1, the bubble grows from zero size and slides from the point
        // out to its offset.
        for (float i = 0; i < playTime; i = Mathf.Min(i + Time.deltaTime, playTime))
        {
            float port = (i / playTime);
            TalkBubble.sizeDelta = Vector2.Lerp(Vector2.zero, targetSize, port);
            Vector2 thisPos = UI_Position;
            TalkBubble.anchoredPosition = Vector2.Lerp(thisPos, thisPos + OffsetDiff, port);
            yield return 0;
        }
        StartCoroutine(LinkCoro());
        txt.enabled = true;
        // Alpha is set to zero at once and then faded in over half a second, ignoring the time
        // scale.
        txt.CrossFadeAlpha(0, 0, true);
        txt.CrossFadeAlpha(1, 0.5f, true);
    }

    IEnumerator HideCoro()
    {
        Text txt = TalkBubble.GetComponentInChildren<Text>();
        txt.enabled = false;
        Vector2 size = TalkBubble.sizeDelta;
        Vector2 startPos = TalkBubble.anchoredPosition;
        // Shrinks toward the point's current position, then deactivates the bubble.
        for (float i = 0; i < playTime; i += Time.deltaTime)
        {
            float port = (i / playTime);
            TalkBubble.anchoredPosition = Vector2.Lerp(startPos, UI_Position, port);
            TalkBubble.sizeDelta = Vector2.Lerp(size, Vector2.zero, port);
            yield return 0;
        }

        TalkBubble.gameObject.SetActive(false);
    }

    /// <summary>
    /// Runs until the next show or hide stops it, placing the bubble again every frame so it
    /// follows a moving point.
    /// </summary>
    IEnumerator LinkCoro()
    {
        while (true)
        {
            TalkBubble.anchoredPosition = UI_Position + OffsetDiff;
            yield return 0;
        }
    }
}
