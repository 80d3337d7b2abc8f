/*
 * Value bar that stores its fill as Slider in 0–1 and maps Value linearly onto Min–Max. Each frame
 * the fill's right edge eases toward the target width and its colour blends from ColorMin to
 * ColorMax. Optional effects pulse the fill when full or hide the children when empty.
 */
using UnityEngine;
using UnityEngine.UI;


public class UIValueBar : MonoBehaviour
{
    
    public float Min = 0, Max = 0;
    public float Value
    {
        get
        {
            Slider = Mathf.Clamp(Slider, 0f, 1f);
            return Mathf.Lerp(Min, Max, Slider);
        }
        set
        {
            // With Min 0 and Max 10, a value of 4 becomes 0.4, and 15 clamps to 1.
            Slider = (value - Min) / (Max - Min);
            Slider = Mathf.Clamp(Slider, 0f, 1f);
        }
    }
    public float Slider = 0;
    public RectTransform Fill, FillField;
    public Color ColorMin = Color.white, ColorMax = Color.white;
    public bool isFullEffect, isEmptyHidden;
    
    public Color FullEffect1 = Color.white, FullEffect2 = Color.white;
    private float time;
    private Image image;
    void Awake()
    {
        image = Fill.GetComponent<Image>();
        NoLerp();
    }
    public void Clear()
    {
        Slider = 0f;
        NoLerp();
    }

    void Update()
    {
        var offSet = Fill.offsetMax;
        Slider = Mathf.Clamp(Slider, 0f, 1f);
        // The right offset is minus the unfilled width: Slider 0.25 on a 200-wide field gives
        // −150, approached by 15% per frame.
        offSet = Vector2.right * -(FillField.rect.width - FillField.rect.width * Slider);
        image.color = Color.Lerp(ColorMin, ColorMax, Slider); 
        Fill.offsetMax = Vector2.Lerp(Fill.offsetMax, offSet, 0.15f);
        time += Time.deltaTime;
        MaxEffect();
        EmptyHidden();
    }
    void MaxEffect()
    {
        if (!isFullEffect)
            return;
        if (Slider != 1f) return;
        // Pulses between the two colours once per second.
        Fill.GetComponent<Image>().color = Color.Lerp(FullEffect1, FullEffect2, (Mathf.Sin(time * Mathf.PI * 2f) + 1f) / 2f);
    }

    public void NoLerp()
    {
        Fill.offsetMax = Vector2.right * -(FillField.rect.width - FillField.rect.width * Slider);
    }
    void EmptyHidden()
    {
        if (!isEmptyHidden)
            return;
        bool visible = Slider != 0f;
        foreach (Transform t in transform)
        {
            t.gameObject.SetActive(visible);
        }
    }
}
