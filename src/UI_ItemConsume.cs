/*
 * A modal quantity picker. The coroutine opens the window and limits a count to a range that ends
 * at the smaller of the owned stock and a demand cap. It then waits frame by frame until OK or
 * Cancel sets a flag, and writes the outcome into a result object the caller supplies. While it
 * waits, the button handlers and the hold-to-repeat logic in Update change the count within that
 * range. Setting isOpen goes through the base class, which makes the manager recompute raycasting.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class UI_ItemConsume : UI_UPBase
{
    public static UI_ItemConsume main;

    /// <summary>
    /// These two flags are the only way out of the waiting loop, and the loop resets both at its
    /// end so the next call waits again.
    /// </summary>
    bool WaitOK, WaitCancel;

    public GameObject Window;
    public Slider slider;
    public Image Icon;
    public Text Count;
    public Text CostCount;
    public RectTransform BtnAdd;
    public RectTransform BtnLess;
    public List<GameObject> StarList = new List<GameObject>();

    public Camera uiCam;

    /// <summary>
    /// These are the bounds that every Btn_ handler clamps CurrentCount against.
    /// </summary>
    int MaxNum, MinNum;
    [System.NonSerialized]
    public int CurrentCount;

    /// <summary>
    /// downTime is how long the current press has been held; downAddCD is the time since the last
    /// repeat step.
    /// </summary>
    float downTime, downAddCD;
    bool isHitAdd, isHitLess;

    void Start()
    {
        main = this;
    }

    public IEnumerator StartItemConsume(UI_ItemConsumeResult ResultItem, ItemInstance item)
    {
        // Uses the owned stock as the demand cap, so the maximum equals the stock.
        yield return StartCoroutine(StartItemConsume(ResultItem, item, ItemSystem.ItemCount(item.Link.ID)));
    }

    public IEnumerator StartItemConsume(UI_ItemConsumeResult ResultItem, ItemInstance item, int maxDemand)
    {
        isOpen = true;
        Count.text = ItemSystem.ItemCount(item.Link.ID) + string.Empty;
        Icon.sprite = item.Link.DisplayIcon;
        int maxItemCount = ItemSystem.ItemCount(item.Link.ID);
        // For example, with 7 owned and maxDemand 3, max is 3 and the range is 1..3.
        int max = Mathf.Min(maxItemCount, maxDemand);
        SetStar(item.Link.Star);


        MinNum = 1;
        MaxNum = max;

        // With a single unit the range becomes 0..1, but the loop below sets the count back to 1
        // on every frame, so 1 is what gets shown and returned.
        if (max == 1)
        {
            MinNum = 0;
            MaxNum = 1;
        }

        CurrentCount = MinNum;

        Window.SetActive(true);
        while (!WaitOK && !WaitCancel)
        {
            if (MaxNum == 1) CurrentCount = 1;
            CostCount.text = CurrentCount + string.Empty;
            yield return 0;
        }
        Window.SetActive(false);

        // ConsumeNumber is written only on OK, so a cancel leaves the caller's earlier value in
        // place.
        ResultItem.isConsume = WaitOK;
        if (WaitOK) ResultItem.ConsumeNumber = CurrentCount;

        WaitOK = WaitCancel = false;
        isOpen = false;
    }

    public void Btn_Ok()
    {
        WaitOK = true;
    }

    public void Btn_Cancel()
    {
        WaitCancel = true;
    }

    public void Btn_Add()
    {
        CurrentCount = Mathf.Min(CurrentCount + 1, MaxNum);
    }

    public void Btn_Less()
    {
        CurrentCount = Mathf.Max(CurrentCount - 1, MinNum);
    }

    public void Btn_Max()
    {
        CurrentCount = MaxNum;
    }

    public void Btn_Min()
    {
        CurrentCount = MinNum;
    }


    void Update()
    {
        if (!Window.activeInHierarchy)
            return;
        if (UI_BeginnerGuide.isPlayBeginnerGuide)
            return;
        // The first press steps once at once and remembers which button it started on; holds that
        // began elsewhere never repeat.
        if (Input.GetMouseButtonDown(0))
        {
            if (RectTransformUtility.RectangleContainsScreenPoint(BtnAdd, Input.mousePosition, uiCam))
            {
                isHitAdd = true;
                Btn_Add();
            }
            else if (RectTransformUtility.RectangleContainsScreenPoint(BtnLess, Input.mousePosition, uiCam))
            {
                isHitLess = true;
                Btn_Less();
            }
        }
        if (Input.GetMouseButton(0))
        {
            if (isHitAdd && RectTransformUtility.RectangleContainsScreenPoint(BtnAdd, Input.mousePosition, uiCam))
            {
                downAddCD += Time.deltaTime;
                downTime += Time.deltaTime;

                // During the first second of holding, the count steps every 0.25 s and then every
                // 0.05 s. A 2 s hold gives about 1 + 4 + 20 steps. Both timers advance only while
                // the pointer stays over the button.
                if (downTime <= 1 && downAddCD >= 0.25f)
                {
                    Btn_Add();
                    downAddCD = 0;
                }
                else if (downTime > 1 && downAddCD >= 0.05f)
                {
                    Btn_Add();
                    downAddCD = 0;
                }
            }
            else if (isHitLess && RectTransformUtility.RectangleContainsScreenPoint(BtnLess, Input.mousePosition, uiCam))
            {
                downAddCD += Time.deltaTime;
                downTime += Time.deltaTime;

                if (downTime <= 1 && downAddCD >= 0.25f)
                {
                    Btn_Less();
                    downAddCD = 0;
                }
                else if (downTime > 1 && downAddCD >= 0.05f)
                {
                    Btn_Less();
                    downAddCD = 0;
                }
            }
        }
        // Releasing clears the timers and the hit flags, so the next press starts again at the
        // slow rate.
        if (Input.GetMouseButtonUp(0))
        {
            downAddCD = downTime = 0;
            isHitAdd = isHitLess = false;
        }
    }

    /// <summary>
    /// Star values start at 1 and map to index count-1, so StarList needs at least as many entries
    /// as the highest star.
    /// </summary>
    void SetStar(int count)
    {
        foreach (GameObject star in StarList)
        {
            star.SetActive(false);
        }
        StarList[count - 1].SetActive(true);
    }
}

/// <summary>
/// Filled in by StartItemConsume: isConsume is true only when the player confirmed.
/// </summary>
public class UI_ItemConsumeResult
{
    public bool isConsume;
    public int ConsumeNumber;
}
