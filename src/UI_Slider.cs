/*
 * Scrolls the direct children of SliderMask by a single offset, driven by mouse or touch drags
 * with decaying momentum. LoadSubs records each child's resting anchored position and the scroll
 * length. Each frame, Update applies momentum, clamps the offset, moves the children relative to
 * their recorded positions, animates the end arrows and blocks button raycasts during a drag.
 * TouchEvent, started in OnEnable, turns pointer input into the drag delta. LoadSubs must run
 * again whenever children are added or removed, because only recorded children move.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_Slider : MonoBehaviour
{
    /// <summary>
    /// UI的攝影機
    /// </summary>
    public Camera SliderCamera;
    /// <summary>
    /// 捲軸區域
    /// </summary>
    public RectTransform SliderArea;
    /// <summary>
    /// 捲軸遮罩區域
    /// </summary>
    public RectTransform SliderMask;
    /// <summary>
    /// 箭頭上
    /// </summary>
    public RectTransform ArrowHead;
    /// <summary>
    /// 箭頭下
    /// </summary>
    public RectTransform ArrowTail;
    /// <summary>
    /// 是否開啟捲軸裁切模式
    /// </summary>
    public bool CullMode;
    /// <summary>
    /// 裁切模式時，不會被捲動的物件
    /// </summary>
    public List<RectTransform> CullModeInitObject;
    /// <summary>
    /// 捲動時的阻尼
    /// </summary>
    Vector2 DragDamping = Vector3.zero;
    /// <summary>
    /// 捲動子物件
    /// </summary>
    List<RectTransform> Subs = new List<RectTransform>();
    /// <summary>
    /// 捲動子物件原始座標
    /// </summary>
    List<Vector2> SubsPos = new List<Vector2>();
    /// <summary>
    /// 是否要動第一個子物件
    /// </summary>
    public bool InitObjMove = true;
    /// <summary>
    /// 裁切時的安全範圍
    /// </summary>
    public float CullSafeRange = 35;
    /// <summary>
    /// 阻止按鍵訊號判定
    /// </summary>
    bool isBtnDisable;
    /// <summary>
    /// 箭頭上->初始化座標
    /// </summary>
    Vector2 InitArrowHead;
    /// <summary>
    /// 箭頭下新->初始化座標
    /// </summary>
    Vector2 InitArrowTail;
    /// <summary>
    /// 箭頭範圍
    /// </summary>
    public float ArrowRange = 5;
    /// <summary>
    /// Vertical mode scrolls along y and can cull children; horizontal mode scrolls along x and
    /// never culls.
    /// </summary>
    public bool isVertical = true;

    /// <summary>
    /// 捲動區域長度
    /// </summary>
    float AreaLength { get
        {
            if (isVertical) return SliderMask.sizeDelta.y;
            else return SliderMask.sizeDelta.x;
        } }
    /// <summary>
    /// 初始化捲動最大值(過大部分)
    /// </summary>
    public float MaxLengthDiff;
    /// <summary>
    /// 最大捲動數值
    /// </summary>
    public float MaxLength;
    /// <summary>
    /// 當前捲動值
    /// </summary>
    public float CurrentOffset;
    /// <summary>
    /// 當被啟用
    /// </summary>
    public void Awake()
    {
        // The resting arrow positions are captured once, so the bobbing in Update offsets from
        // them instead of accumulating.
        InitArrowHead = ArrowHead.anchoredPosition;
        InitArrowTail = ArrowTail.anchoredPosition;
    }
    public void OnEnable()
    {
        StartCoroutine(TouchEvent());
        DragDamping = Vector3.zero;
    }

    /// <summary>
    /// 載入捲動子物件
    /// </summary>
    public void LoadSubs()
    {
        // Previously recorded children are first put back at their resting positions, so the
        // current offset is not baked into the new SubsPos. Null entries are children destroyed
        // since the last load.
        for (int i =0;i < Subs.Count; i++)
        {
            RectTransform rect = Subs[i];
            if (rect == null) continue;
            Vector2 org = SubsPos[i];
            rect.anchoredPosition = org;
        }

        Subs.Clear();
        SubsPos.Clear();
        CurrentOffset = MaxLength = 0;
        for (int i = 0; i < SliderMask.childCount; i++)
        {
            RectTransform rect = (RectTransform)SliderMask.GetChild(i);
            if (CullModeInitObject.Contains(rect)) continue;
            Subs.Add(rect);
            SubsPos.Add(rect.anchoredPosition);
            // The scroll length is the farthest child's offset: children at y 0, -50 and -100 give
            // a MaxLength of 100. Objects listed in CullModeInitObject are neither moved nor
            // counted.
            if (isVertical) MaxLength = Mathf.Max(MaxLength, rect.anchoredPosition.y * -1);
            else MaxLength = Mathf.Max(MaxLength, rect.anchoredPosition.x);
        }
    }
    /// <summary>
    /// 載入捲動子物件
    /// </summary>
    /// <param name="Diff">額外捲動最大值</param>
    public void LoadSubs(float Diff)
    {
        LoadSubs();
        // Diff adds length past the last child, as used for one tall text block. A text child at y
        // 0 with a preferred height of 300, in a 120-high mask, can scroll by 180.
        MaxLengthDiff = Diff;
        DragDamping = Vector3.zero;
    }
    public void Update()
    {
        float len = 0;
        // len is how far the content overruns the mask. With MaxLength 100, no Diff and an 80-high
        // mask it is 20, so the offset runs from -20 to 0. The tail arrow hides at -len and the
        // head arrow at 0.
        if (MaxLength + MaxLengthDiff > AreaLength)
        {
            len = MaxLength + MaxLengthDiff - AreaLength;
        }
        ArrowTail.gameObject.SetActive(CurrentOffset != -len);
        ArrowHead.gameObject.SetActive(CurrentOffset != 0);

        if (ArrowHead.gameObject.activeInHierarchy)
        {
            if (isVertical)
            {
                // (sin(πt)+1)/2 swings between 0 and 1 every 2 seconds of unscaled time, moving
                // the arrow up to ArrowRange units. Unscaled time keeps it moving while the time
                // scale is 0.
                ArrowHead.anchoredPosition = InitArrowHead + Vector2.down * (Mathf.Sin(Time.unscaledTime * Mathf.PI) + 1) / 2 * ArrowRange;
            }
            else
            {
                ArrowHead.anchoredPosition = InitArrowHead + Vector2.left * (Mathf.Sin(Time.unscaledTime * Mathf.PI) + 1) / 2 * ArrowRange;
            }
        }
        if (ArrowTail.gameObject.activeInHierarchy)
        {
            if (isVertical)
            {
                ArrowTail.anchoredPosition = InitArrowTail + Vector2.up * (Mathf.Sin(Time.unscaledTime * Mathf.PI) + 1) / 2 * ArrowRange;
            }
            else
            {
                ArrowTail.anchoredPosition = InitArrowTail + Vector2.right * (Mathf.Sin(Time.unscaledTime * Mathf.PI) + 1) / 2 * ArrowRange;
            }
        }

        // Momentum decays by 5% a frame, so a 10-unit delta falls under 0.05 after about 104
        // frames. After that, a zero drag still runs each frame, so the offset is re-clamped and
        // the children are repositioned.
        if (DragDamping.magnitude > 0.05f)
        {
            TouchDrag(DragDamping);
            DragDamping *= 0.95f;
        }
        else
        {
            TouchDrag(Vector2.zero);
        }
        // Buttons under the mask stop taking raycasts while a drag is active, so releasing after a
        // drag does not also click one.
        foreach(Button tmp in SliderMask.GetComponentsInChildren<Button>())
        {
            tmp.image.raycastTarget = !isBtnDisable;
        }
    }

    /// <summary>
    /// 鎖定最下方
    /// </summary>
    public void LocateFinal()
    {
        // A huge upward drag pushes the offset far negative, and the clamp in TouchDrag stops it
        // at -len, the end of the content.
        TouchDrag(Vector2.up * 9999);
    }

    /// <summary>
    /// 觸控拖曳
    /// </summary>
    void TouchDrag(Vector2 drag)
    {
        // The pointer delta is scaled by ViewInfo.UiViewScale.y divided by Screen.height before
        // use. In vertical mode, dragging upward makes the offset more negative, which moves the
        // content up.
        drag *= ViewInfo.UiViewScale.y / Screen.height;
        if (isVertical) CurrentOffset -= drag.y;
        else CurrentOffset += drag.x;
        if (MaxLength + MaxLengthDiff > AreaLength)
        {
            float len = MaxLength + MaxLengthDiff - AreaLength;
            CurrentOffset = Mathf.Clamp(CurrentOffset, -len, 0);
        }
        else
        {
            // Content no taller than the mask never scrolls.
            CurrentOffset = 0;
        }

        UpdateSubs();
    }
    /// <summary>
    /// 設定滑桿
    /// </summary>
    /// <param name="offset">偏移量</param>
    public void SetOffset(float offset)
    {
        float len = MaxLength + MaxLengthDiff - AreaLength;
        CurrentOffset = Mathf.Clamp(offset, -len, 0);
        UpdateSubs();
    }
    /// <summary>
    /// 更新子物件位置
    /// </summary>
    void UpdateSubs()
    {
        for (int i = 0; i < Subs.Count; i++)
        {
            RectTransform rect = Subs[i];
            if (rect == null) continue;

            Vector2 org = SubsPos[i];
            if (isVertical)
            {
                // A negative offset moves children up: an offset of -20 puts a child recorded at y
                // -50 at y -30.
                rect.anchoredPosition = org + Vector2.down * CurrentOffset;
                // With CullMode on, a child is active only while its y lies between CullSafeRange
                // above the top and the mask's height below it. SetActive is only called when that
                // state changes.
                bool isl = rect.anchoredPosition.y <= CullSafeRange && rect.anchoredPosition.y >= -SliderMask.sizeDelta.y;
                if (CullMode && isl != rect.gameObject.activeSelf) rect.gameObject.SetActive(isl);
            }
            else
            {
                rect.anchoredPosition = org + Vector2.right * CurrentOffset;
            }
        }
    }

    IEnumerator TouchEvent()
    {
        Vector2 StartPos = Vector2.zero;
        Vector2 PevPos = Vector2.zero;
        float DragDis = 15;
        bool isDrag = false;
        bool isHitArea = false;

        while (true)
        {
            Vector2 mousePos = Input.mousePosition;
            // A press records where it started and stops momentum. It arms dragging only if it
            // lands inside SliderArea as seen from SliderCamera.
            if (Input.GetMouseButtonDown(0))
            {
                StartPos = mousePos;
                DragDamping = Vector3.zero;
                if (RectTransformUtility.RectangleContainsScreenPoint(SliderArea, StartPos, SliderCamera))
                {
                    isHitArea = true;
                }
            }

            if (isHitArea)
            {
                if (Input.GetMouseButton(0))
                {
                    // A drag starts once the pointer is more than 15 pixels from the press point
                    // and lasts until release. The frame-to-frame movement becomes the momentum.
                    if (Vector2.Distance(StartPos, mousePos) > DragDis) isDrag = true;

                    if (isDrag) DragDamping = mousePos - PevPos;

                    isBtnDisable = isDrag;
                }
            }

            if (Input.GetMouseButtonUp(0))
            {
                isBtnDisable = isHitArea = isDrag = false;
            }

            // PevPos updates every frame, so the first drag delta is measured from the previous
            // frame, not from the press point.
            PevPos = mousePos;
            yield return 0;
        }
    }
}
