/*
 * Floating health bar for an ally team, placed above the team's focus point and coloured green,
 * yellow or red by remaining health. Every bar adds itself to the static BarLs list in Start and
 * removes itself on destroy, so SetActive can show or hide all bars at once and switch their
 * style. The style flag chooses whether the bar image or the circle is filled and coloured.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UI_HpBar : MonoBehaviour
{
    public AllyTeam target;
    public Camera cam;
    public Image image;
    public Image ClassIcon;
    public Image LagcyCircle;
    public Color Color1 = Color.green;
    public Color Color2 = Color.yellow;
    public Color Color3 = Color.red;
    float initWidth;
    bool isLagcyType = false;

    RectTransform rect;

    static List<UI_HpBar> BarLs = new List<UI_HpBar>();

	void Start () 
    {
        rect = GetComponent<RectTransform>();
        initWidth = image.rectTransform.sizeDelta.x;
        BarLs.Add(this);
        gameObject.SetActive(false);
	}

    void OnDestroy()
    {
        BarLs.Remove(this);
    }

    public static void SetActive(bool show)
    {
        foreach (var bar in BarLs)
        {
            bar.gameObject.SetActive(show);
            // The style is reapplied on every call, so a change to GameSetting.isLagcyHpBar takes
            // effect the next time the bars are shown.
            bar.SetLagcyType(GameSetting.isLagcyHpBar);
        }
    }

    public void SetLagcyType(bool islagcy)
    {
        this.isLagcyType = islagcy;
        // In legacy mode every image in the hierarchy is switched off and the next line turns the
        // circle back on. In bar mode all images are on and the circle is turned off.
        foreach (var img in GetComponentsInChildren<Image>())
        {
            img.enabled = !islagcy;
        }
        LagcyCircle.enabled = isLagcyType;
    }

    public void SetIcon(Sprite icon)
    {
        ClassIcon.sprite = icon;
    }

    void Update()
    {
        // All the work runs only on even frames.
        if (Time.frameCount % 2 == 0)
        {
            if (target.Count > 0)
            {
                float hTimes = 1;
                // Hero teams sit higher: the offset becomes 1.75 * 1.1 = 1.925 units above the
                // focus.
                if (target.type == AllyTeamType.Hero)
                    hTimes = 1.1f;


                rect.anchoredPosition = ViewInfo.WorldToUiView(cam,target.Focus + Vector3.up * 1.75f*hTimes);
                float percent = 0;
                // The zero checks keep a zero maximum from being used as a divisor.
                if (target.Value.HpNow == 0 || target.Value.HpMax == 0)
                    percent = 0;
                else
                    percent = target.Value.HpNow / target.Value.HpMax;

                if (isLagcyType)
                {
                    // Each update closes a quarter of the remaining gap, so the circle eases
                    // toward the new value over several frames.
                    LagcyCircle.fillAmount = Mathf.Lerp(LagcyCircle.fillAmount, percent, 0.25f);
                }
                else
                {
                    Vector2 size = image.rectTransform.sizeDelta;
                    size.x = initWidth * percent;
                    // Skips the assignment when the width has not changed.
                    if (size != image.rectTransform.sizeDelta)
                        image.rectTransform.sizeDelta = size;
                }

                // The thresholds split health into thirds: 0.30 is red, 0.50 is yellow and 0.80 is
                // green.
                if (percent < 0.334f)
                {
                    if (colorObject.color != Color3)
                        colorObject.color = Color3;
                }
                else if (percent < 0.667)
                {
                    if (colorObject.color != Color2)
                        colorObject.color = Color2;
                }
                else
                {
                    if (colorObject.color != Color1)
                        colorObject.color = Color1;
                }
            }
            else
            {
                // An empty team parks the bar at anchored position (-100, 0).
                rect.anchoredPosition = new Vector2(-100, 0);
            }
        }
	}

    Image colorObject
    {
        get 
        {
            if(isLagcyType)
                return LagcyCircle;
            return image;
        }
    }
}
