/*
 * Bouncing badge for missions, chosen on enable. Achieved missions show the complete icon,
 * otherwise new missions show the new icon, otherwise the badge hides.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UI_MissionUpdateTip : MonoBehaviour {

    public Sprite NewIcon;
    public Sprite CompleteIcom;

    Image Img;

    public bool isComplete;
    public bool jump = true;

    public Vector2 initPos;

    public bool CheckMail;

    RectTransform rect;

    void OnEnable()
    {
        Img = GetComponent<Image>();
        rect = Img.rectTransform;

        Img.enabled = true;

        // initPos is captured on each enable. OnDisable restores it, so a bounce cut short does
        // not shift the base position.
        initPos = rect.anchoredPosition;
        if (MissionSystem.AnyMissionIsAchieve)
        {
            Img.sprite = CompleteIcom;
        }
        else if (MissionSystem.AnyMissionIsNew)
        {
            Img.sprite = NewIcon;
        }
        else
        {
            Img.enabled = false;
        }

        // With CheckMail set, new mail or a pending gift shows the new icon, but only when no
        // mission icon is already shown.
        if (CheckMail)
        {
            if (MailBoxSystem.AnyMailIsNew || GiftBoxSystem.HasGift)
            {
                if (!Img.enabled)
                {
                    Img.sprite = NewIcon;
                    Img.enabled = true;
                }
            }
        }

        if (jump)
        {
            StartCoroutine(Jump());
        }
    }

    void OnDisable()
    {
        rect.anchoredPosition = initPos;
    }

    /// <summary>
    /// Each cycle is one second of two hops with height |sin(2πi)|·15, peaking at 15 units at i =
    /// 0.25 and 0.75, then one second at rest. It keeps looping while the object is active, even
    /// when the image is hidden.
    /// </summary>
    IEnumerator Jump()
    {
        while (true)
        {
            for (float i = 0; i < 1; i += Time.deltaTime)
            {
                rect.anchoredPosition = initPos + Vector2.up * Mathf.Abs(Mathf.Sin(i * Mathf.PI * 2f)) * 15;
                yield return 0;
            }
            rect.anchoredPosition = initPos;
            for (float i = 0; i < 1; i += Time.deltaTime)
            {
                yield return 0;
            }
        }
    }
}
