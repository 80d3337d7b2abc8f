/*
 * Drives a vertical progress bar for defensive mode from GameDefensiveProcess progress. Start
 * registers the instance as the static Main and hides it, so Play and End work only after Start
 * has run.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_DefensiveModeProgress : MonoBehaviour 
{
    static UI_DefensiveModeProgress Main;
    public RectTransform Fill, FillField;
    static bool Flip;

    bool isStartHpUpdate=false;

    void Start()
    {
        Main = this;
        gameObject.SetActive(false);
    }

    public static void Play(bool isFlip)
    {
        Flip = isFlip;
        Main.gameObject.SetActive(true);
        Main.isStartHpUpdate = true;
    }

    public static void End()
    {
        Main.gameObject.SetActive(false);
        Main.isStartHpUpdate = false;
    }

    void Update()
    {
        if (!isStartHpUpdate)
            return;

        // By default the fill's top edge moves down by the unfilled share of FillField's height.
        // When flipped it moves up by the filled share instead. For example, a height of 200 at
        // half progress gives -100 or +100.
        Vector2 size = Vector2.up * -(FillField.rect.height - FillField.rect.height * (GameDefensiveProcess.ProgressNow / GameDefensiveProcess.ProgressMax));
        if (Flip)
            size = Vector2.up * (FillField.rect.height* (GameDefensiveProcess.ProgressNow / GameDefensiveProcess.ProgressMax));
        Fill.offsetMax = size;
    }
}
