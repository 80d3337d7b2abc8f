/*
 * A bar image drawn either between two notes or behind one long note. LocateUpdate is called with
 * the track direction and moves and sizes Link from the notes' GetPosX and GetLongX. Once the
 * notes involved have ended, it marks the bar to fade. Update then thins the bar through LineSize
 * each frame, destroys it at 0 and sets isDel.
 */
using UnityEngine;
using UnityEngine.UI;
public class FallingSymbolLink : MonoBehaviour
{
    FallingSymbol SymbolA;
    FallingSymbol SymbolB;
    public Image Link;
    bool isFeatOut;
    bool isOne;

    public bool isDel;
    public bool isLong;
    public RectTransform rectTransform
    { get { return GetComponent<RectTransform>(); } }

    /// <summary>
    /// Setting the value centres this object's vertical anchors around the middle and zeroes the
    /// height delta. A value of 0.6 gives a line of 0.2 and anchors from 0.2 to 0.8. Reading it
    /// returns the vertical anchor span of the Link image.
    /// </summary>
    public float LineSize { get { return Link.rectTransform.anchorMax.y - Link.rectTransform.anchorMin.y; } set {
            float line = (1 - Mathf.Clamp(value, 0, 1))/2; 
            rectTransform.anchorMax = Vector2.up * (1 - line);
            rectTransform.anchorMin = Vector2.up * line;
            rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, 0);
        } }

    public void LocateUpdate(Direction2D dir)
    {
        float posA = SymbolA.GetPosX(dir);
        Vector3 pos = Link.rectTransform.anchoredPosition;
        pos.z = 0;
        // For a single long note, the bar runs from the head to the trailing end. The pivot chosen
        // in SetSymbols makes it stretch backward from the head.
        if (isOne)
        {
            float posA_1 = SymbolA.GetLongX(dir);
            pos.x = posA;
            Link.rectTransform.anchoredPosition3D = pos;
            float width = Mathf.Abs(posA - posA_1);
            Link.rectTransform.sizeDelta = new Vector2(width, Link.rectTransform.sizeDelta.y);
            if (SymbolA.isEndSymbol)
            {
                FeatOut();
            }
        }
        else
        {
            float posB = SymbolB.GetPosX(dir);
            // For a pair, the bar starts at the smaller x and is as wide as the distance between
            // the two notes, so it works for either order.
            float min = Mathf.Min(posA, posB);
            pos.x = min;
            Link.rectTransform.anchoredPosition3D = pos;
            float width = Mathf.Abs(posA - posB);
            Link.rectTransform.sizeDelta = new Vector2(width, Link.rectTransform.sizeDelta.y);
            // The pair's bar fades only after both notes have ended.
            if (SymbolA.isEndSymbol && SymbolB.isEndSymbol)
            {
                FeatOut();
            }
        }
    }

    /// <summary>
    /// The clone copies this object's size, anchored position and scale and is returned active.
    /// </summary>
    public FallingSymbolLink Create()
    {
        GameObject obj = Instantiate(gameObject);
        RectTransform rt = obj.GetComponent<RectTransform>();
        rt.SetParent(transform.parent);
        rt.sizeDelta = rectTransform.sizeDelta;
        rt.anchoredPosition3D = rectTransform.anchoredPosition3D;
        rt.localScale = gameObject.transform.localScale;
        obj.SetActive(true);
        return obj.GetComponent<FallingSymbolLink>();
    }

    public void SetSymbols(FallingSymbol symbolA,FallingSymbol symbolB)
    {
        SymbolA = symbolA;
        SymbolB = symbolB;
        isOne = false;
    }

    public void SetSymbols(FallingSymbol symbolA,Direction2D dir)
    {
        SymbolA = symbolA;
        isOne = true;
        if (dir == Direction2D.LeftToRight)
        {
            // For LeftToRight the pivot is on the right edge, so the width extends left, behind
            // the head. For the other direction the pivot is on the left edge.
            Link.rectTransform.pivot = new Vector2(1, 0.5f);
        }
        else
        {
            Link.rectTransform.pivot = new Vector2(0, 0.5f);
        }
    }

    void FeatOut()
    {
        isFeatOut = true;
    }

    void Update()
    {
        if (isFeatOut)
        {
            // Thins by BulletTime.NormalTime per frame. At 0 the object is destroyed, and isDel
            // tells owners to drop their reference.
            LineSize = Mathf.Max(0, LineSize - BulletTime.NormalTime);
            if (LineSize <= 0)
            {
                Destroy(gameObject);
                isDel = true;
            }
        }
    }
}
