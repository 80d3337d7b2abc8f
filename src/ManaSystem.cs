/*
 * Holds the shared mana level as a static fraction from 0 to 1 and draws it as a fill bar. Awake
 * registers the instance used by every static method. Init sets mana to half, places the bar left
 * or right according to the flip flag and starts play. While playing, Update regenerates mana
 * unless FreezeTime is counting down, and FixedUpdate eases the bar toward the current level. Cost
 * deducts mana and remembers the amount so BackMana can refund it once.
 */
using UnityEngine;
using UnityEngine.UI;

public class ManaSystem : MonoBehaviour
{

    /// <summary>
    /// Min and Max map the fraction to Value: with Min 0, Max 100 and Mana 0.3, Value reads 30.
    /// </summary>
    public float Min, Max;
    public static float Mana;
    public Color ManaColor = Color.blue;
    public float Recovery = 0.05f;
    public float FreezeTime;

    private static float backMana = 0f;

    public float Value
    {
        get
        {
            // The getter clamps the shared static Mana and writes it back as a side effect.
            Mana = Mathf.Clamp(Mana, 0f, 1f);
            return Mathf.Lerp(Min, Max, Mana);
        }
        set
        {
            // Inverse of the getter: with Min 0 and Max 100, setting 130 gives 1.3, clamped to 1.
            Mana = (value - Min) / (Max - Min);
            Mana = Mathf.Clamp(Mana, 0f, 1f);
        }
    }


    private static ManaSystem Main = null;

    bool isPlay = false;
    Image image;
    public RectTransform Fill;
    public RectTransform FillField;
    private static bool isFlip = false;
    private static float Hero_ManaIncrease;
    void Awake()
    {
        Main = this;
        image = Fill.GetComponent<Image>();

    }
    public static void SetUIFlip(bool flip)
    {
        isFlip = flip;
    }
    public static bool Cost(float Cost)
    {
        if (Mana >= Cost)
        {
            // Green or red tint marks success or failure; ManaDisplayUpdate eases the color back
            // toward ManaColor.
            Main.image.color = Color.green;
            Mana -= Cost;
            // Only the latest cost is remembered, so a second Cost replaces the first and BackMana
            // refunds just that one.
            backMana = Cost;
            return true;
        }
        else
        {
            Main.image.color = Color.red;
            Sound.Play("NoMana");
            return false;
        }
    }
    public static void SetActive(bool val)
    {
        Main.gameObject.SetActive(val);
    }
    public static void RecoveryMana(float recovery)
    {
        Main.image.color = Color.green;
        Main.Value += recovery;
    }
    public static void BackMana()
    {
        // The refund is not clamped here; while playing, Update clamps Mana on its next frame.
        Mana += backMana;
        backMana = 0;
    }

    public static void Init()
    {
        Mana = 0.5f;
        // Sets the fill to full width; the unlerped ManaDisplayUpdate just below snaps it to the
        // current level.
        Main.Fill.offsetMax = Vector2.right * Main.FillField.rect.width;
        Main.isPlay = true;
        Main.ManaDisplayUpdate(false);
        RectTransform rect = Main.GetComponent<RectTransform>();
        Vector2 position = rect.anchoredPosition;
        if (isFlip)
        {
            position.x = 220;
        }
        else
        {
            position.x = -220;
        }
        rect.anchoredPosition = position;
        backMana = 0f;
        // The tech bonus is read once per Init and used by every later Update.
        Hero_ManaIncrease = Technology.Hero_ManaIncrease;
    }
    public static void Stop()
    {
        Main.isPlay = false;
    }
    // Update is called once per frame


    void Update()
    {
        if (!isPlay)
        {
            return;
        }
        if (FreezeTime <= 0)
        {
            // Rate per second: MPr 0.02 plus Recovery 0.05 times a bonus of 1 gives 0.07, so an
            // empty bar fills in about 14 seconds.
            float value = PlayerValue.MPr + Recovery * Hero_ManaIncrease;
            Mana += value * Time.deltaTime;
        }
        else
        {
            // No regeneration while frozen.
            FreezeTime = Mathf.Max(FreezeTime - Time.deltaTime, 0f);
        }
        Mana = Mathf.Clamp(Mana, 0, 1);
    }
    void FixedUpdate()
    {
        if (!isPlay)
        {
            return;
        }
        ManaDisplayUpdate(true);
    }
    void ManaDisplayUpdate(bool isLerp)
    {
        // offsetMax.x is pulled in by the empty part of the bar: width 200 and Mana 0.25 give
        // -150.
        Vector2 fillOffset = Vector2.right * -(FillField.rect.width - FillField.rect.width * Mana);
        image.color = Color.Lerp(image.color, ManaColor, Time.fixedDeltaTime);
        if (isLerp)
        {
            // Closes 10% of the remaining gap each fixed step.
            fillOffset = Vector2.Lerp(Fill.offsetMax, fillOffset, 0.1f);
        }
        Fill.offsetMax = fillOffset;
    }
}
