/*
 * One note on a rhythm input track. The constructor clones a skin template under the same parent.
 * It puts the clone at the template's y, with x equal to the UI view width times TimeValue, and
 * starts it invisible. Each FallingUpdate advances TimeValue, places the note for either direction
 * and fades it at both ends. EndSymbol either starts a shrink-out through FeatOutUpdate or, for a
 * good hit on a linked note, brightens it and its link line. Link pairs a head and a tail so each
 * can see the other's state.
 */
using UnityEngine;
using UnityEngine.UI;
public class FallingSymbol
{
    public FallingSymbolEvent  SymbolEvent;
    public RectTransform transform;
    public FallingSymbolSkin Skin;
    public FallingSymbolQueue queue;
    /// <summary>
    /// Progress along the track: 0 is the entry edge and 1 is the far edge.
    /// </summary>
    public float TimeValue;
    public float Long;
    public float FallingTime;
    public Color color;


    public float Length;
    public FallingSymbolType Type;
    public bool isEndSymbol;
    public bool isFeatOut;
    public bool isDel;


    public FallingSymbol LinkSymbol;
    public FallingSymbolLink LinkLine;
    public bool isHit;

    /// <summary>
    /// Skin scale used for the shrink-out. It goes from 1 down to 0.
    /// </summary>
    float OutScale = 1;
    public FallingSymbol(FallingSymbolEvent indata, FallingSymbolSkin obj,float val,float ft,FallingSymbolType type)
    {
        Type = type;
        SymbolEvent = indata;
        RectTransform tt = obj.GetComponent<RectTransform>();
        GameObject ins = Object.Instantiate(obj.gameObject);
        Skin = ins.GetComponent<FallingSymbolSkin>();
        Skin.Base.sprite = SymbolEvent.Base;
        Skin.Icon.sprite = SymbolEvent.Icon;
        Skin.SetWave(SymbolEvent.Effect);
        Skin.gameObject.SetActive(true);
        Skin.transform.SetParent(obj.transform.parent);
        Skin.transform.localScale = obj.transform.localScale;

        transform = ins.GetComponent<RectTransform>();
        Vector3 pos = tt.anchoredPosition;
        pos.z = 0;
        pos.x = ViewInfo.UiViewScale.x * val;
        transform.anchoredPosition3D = pos;
        transform.sizeDelta = tt.sizeDelta;

        TimeValue = val;
        FallingTime = ft;
        // Stores the skin's colour, then makes it clear. FallingUpdate rebuilds the alpha from
        // this stored colour.
        color = Skin.Base.color;
        Skin.Base.color = Color.clear;
        Skin.transform.localScale = Vector3.one * OutScale;
    }

    public void FallingUpdate(float direction)
    {
        if (isFeatOut)
        {
            FeatOutUpdate();
            return;
        }

        Vector2 size = ViewInfo.UiViewScale;
        // Uses unscaled delta, so Time.timeScale does not slow notes, but
        // FallingSystem.playTimeScale does.
        float UpVal = FallingTime * Time.unscaledDeltaTime * FallingSystem.playTimeScale;
        if (SymbolEvent.isTeachMode && Type == FallingSymbolType.LinkTail)
        {//如果是和弦的尾音 等待将头打掉
            // In teach mode, the tail holds still while its unhit head is waiting at the 0.825
            // cap. The exact comparison works because the clamp below sets the head to exactly
            // 0.825.
            if (!LinkSymbol.isHit && LinkSymbol.TimeValue == 0.825f)
            {
                UpVal = 0;
            }
        }
        TimeValue += UpVal;
        if (SymbolEvent.isTeachMode)
        {
            TimeValue = Mathf.Min(TimeValue, 0.825f);
        }
        Vector3 pos = transform.anchoredPosition;
        if (direction > 0)
        {
            pos.x = size.x * TimeValue;//输出指针下落
        }
        else
        {
            // Reverse direction mirrors x. With width 800 and TimeValue 0.25, x is 600.
            pos.x = size.x - size.x * TimeValue;
        }
        pos += FallingSystem.HitOffset;

        transform.anchoredPosition = pos;
        Color tColor = color;
        // The note fades in over the first and out over the last tenth of the track. TimeValue
        // 0.05 or 0.95 both give half the stored alpha.
        if (TimeValue <= 0.1f)
        {
            tColor.a = color.a * TimeValue * 10f;
        }
        else if (TimeValue >= 0.9f)
        {
            tColor.a = color.a * (1 - TimeValue) * 10f;
        }
        tColor.a = Mathf.Clamp(tColor.a, 0f, 1f);
        Skin.Base.color = tColor;
    }

    public void EndSymbol(bool GoodHit)
    {
        isEndSymbol = true;
        if (LinkLine == null)
        {
            isFeatOut = true;
        }
        else if(GoodHit)
        {
            // A good hit on a linked note tints it and raises the line's alpha by a quarter of the
            // gap to 1. Line alpha 0.2 gives alp 0.4, so the line becomes 0.6.
            color += new Color(0.4f, 1f, 0.5f, 0.5f);

            float alp = LinkLine.Link.color.a + (1 - LinkLine.Link.color.a) / 4f;
            LinkLine.Link.color += new Color(0, 0, 0, alp);

            Skin.transform.localScale = Vector3.one * 0.6f;
        }
        else
        {
            isFeatOut = true;
        }
    }

    public void OnLongHit()
    {

    }

    public void FeatOutUpdate()
    {
        // Shrinks by twice BulletTime.NormalTime per call, and the clamp stops at 0.
        OutScale = Mathf.Max(0, OutScale - BulletTime.NormalTime * 2f);
        Skin.transform.localScale = Vector3.one * OutScale;
    }

    /// <summary>
    /// Destroys the skin object and sets both flags, so owners can tell the note is gone.
    /// </summary>
    public void Del()
    {
        Object.Destroy(transform.gameObject);
        isEndSymbol = true;
        isDel = true;
    }

    /// <summary>
    /// Same x as FallingUpdate without the offset for LeftToRight. The reverse direction adds
    /// HitOffset.x.
    /// </summary>
    public float GetPosX(Direction2D dir)
    {
        Vector2 size = ViewInfo.UiViewScale;

        if (dir == Direction2D.LeftToRight)
        {
            return size.x * TimeValue;//输出指针下落
        }
        else
        {
            return size.x - size.x * TimeValue + FallingSystem.HitOffset.x;
        }
    }

    /// <summary>
    /// The x of the long note's trailing end, at TimeValue minus Long. With width 800, TimeValue
    /// 0.5 and Long 0.2, LeftToRight gives 240.
    /// </summary>
    public float GetLongX(Direction2D dir)
    {
        Vector2 size = ViewInfo.UiViewScale;

        if (dir == Direction2D.LeftToRight)
        {
            return size.x * (TimeValue - Long);//输出指针下落
        }
        else
        {
            return size.x - size.x * (TimeValue - Long);
        }
    }
    
    public static void Link(FallingSymbol head, FallingSymbol tail)
    {
        head.LinkSymbol = tail;
        tail.LinkSymbol = head;
    }
}
