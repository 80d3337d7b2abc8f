/*
 * Hides the tip animation when this object leaves the scroll's display area while the scroll is
 * open. Init must supply the area, camera and tip before Update can test anything.
 */
using UnityEngine;

public class UI_OpScroll_ColseTip : MonoBehaviour
{
    RectTransform DisplayArea;
    Camera DisplayCam;
    GameObject TipAnimation;
    /// <summary>
    /// Starts true, so an object already inside raises no event, and one outside triggers the hide
    /// on the first checked frame.
    /// </summary>
    bool pevDisplay=true;
    Vector3 ScreenPoint
    {
        get
        {
            return DisplayCam.WorldToScreenPoint(this.transform.position);
        }
    }

    public void Init(RectTransform displayArea, Camera displayCam,GameObject tipAni)
    {
        DisplayArea = displayArea;
        DisplayCam = displayCam;
        TipAnimation = tipAni;
    }

    void Update()
    {
        if (!UI_OpScroll.isUpdateTalkFrame)
            return;

        if (DisplayArea == null)
            return;
        bool contain = RectTransformUtility.RectangleContainsScreenPoint(DisplayArea, ScreenPoint, DisplayCam);
        // Acts only when the state changes between inside and outside, not on every frame.
        if (pevDisplay != contain)
        {
            if (contain)
                OnInPoint();
            else
                OnOutPoint();
            pevDisplay = contain;
        }
    }

    void OnInPoint()
    {
    }

    void OnOutPoint()
    {
        TipAnimation.SetActive(false);
    }
}
