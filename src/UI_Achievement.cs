/*
 * Shows the achievement screen. Each of the four category buttons calls its Draw method, which
 * highlights that button and starts DrawAchievementBtn with the category's list. The coroutine
 * recycles old rows through ClearBtn, then spawns one row per frame, stacked downward, while a
 * wait overlay shows. It reloads Slider around the build and enables it at the end. OnEnable
 * refreshes the timer and opens the Life category.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;


using UnityEngine.UI;


public class UI_Achievement : UI_View
{

    public UI_Slider Slider;
    public UI_Achievement_Sub AchBtnAsset;

    public Color SelectColor;
    public Color UnselectColor;

    public Image Btn_Life;
    public Image Btn_Adventure;
    public Image Btn_Collect;
    public Image Btn_Hunting;

    List<UI_Achievement_Sub> AchBtnList = new List<UI_Achievement_Sub>();

    // Use this for initialization
    protected override void OnEnable()
    {
        UI_Manager.UpdateRaycaster();
        Achievement_GameTimer.UpdateTimer();
        DrawLife();
    }

    public void DrawLife()
    {
        SetBtnColor(Btn_Life);
        StartCoroutine(DrawAchievementBtn(AchievementSystem.GetAchievement(AchievementType.Life)));
    }

    public void DrawAdventure()
    {
        SetBtnColor(Btn_Adventure);
        StartCoroutine(DrawAchievementBtn(AchievementSystem.GetAchievement(AchievementType.Adventure)));
    }

    public void DrawCollect()
    {
        SetBtnColor(Btn_Collect);
        StartCoroutine(DrawAchievementBtn(AchievementSystem.GetAchievement(AchievementType.Collect)));
    }

    public void DrawHunting()
    {
        SetBtnColor(Btn_Hunting);
        StartCoroutine(DrawAchievementBtn(AchievementSystem.GetAchievement(AchievementType.Hunting)));
    }

    IEnumerator DrawAchievementBtn(List<Data_Achievement> achs)
    {
        ClearBtn();

        // The slider stays disabled while rows are still being added.
        Slider.enabled = false;

        float Height = 45f;
        float BtnSpace = 5f;
        float create = 0f;
        LoadSlider();

        // The loop below yields every frame, so it walks a copy; a change to the source list
        // during drawing cannot break the enumeration.
        List<Data_Achievement> cloneLs = new List<Data_Achievement>();
        foreach (var a in achs)
        {
            cloneLs.Add(a);
        }
        yield return 0;
        UI_Wait.Display();
        int count = 0;
        foreach (var a in cloneLs)
        {
            AchBtnList.Add(AchBtnAsset.Draw(a, Vector2.down * create));
            // Rows are 50 units apart (45 height plus 5 space): row 0 at 0, row 1 at −50, row 2 at
            // −100.
            create += Height + BtnSpace;

            count++;
            yield return 0;
        }

        LoadSlider();

        // Waiting for the overlay to hide keeps the beginner check and the slider re-enable until
        // after it is gone.
        yield return StartCoroutine(UI_Wait.Hide());
        BegennerPlayerSetting.Check();
        Slider.enabled = true;
    }

    void SetBtnColor(Image img)
    {
        // Resets all four buttons, then marks the chosen one.
        Btn_Life.color = Btn_Hunting.color = Btn_Collect.color = Btn_Adventure.color = UnselectColor;
        img.color = SelectColor;
    }

    void LoadSlider()
    {
        Slider.LoadSubs();
    }
    /// <summary>
    /// Del deactivates each row and queues it for reuse. It is then detached from the list's
    /// container, and the next Draw parents it again.
    /// </summary>
    void ClearBtn()
    {
        foreach (var b in AchBtnList)
        {
            b.Del();
            b.transform.SetParent(null);
            b.gameObject.hideFlags = HideFlags.HideAndDontSave;
        }
        AchBtnList.Clear();
    }
}
