/*
 * Popup that walks through rewards one window at a time, for a mission, an achievement, a mail or
 * a gift. Each DisplayCoro overload waits a frame, fills Window through ShowWindow, waits until
 * Window is closed by Btn_Close, repeats for the next reward, and finally deactivates this object.
 * The mail and mission views activate it before starting the coroutine.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UI_MissionGetReward : MonoBehaviour
{
    public Text RewardTitle;
    public Text RewardInfo;
    public Image RewardIcon;
    public Sprite Icon;
    public GameObject Window;

    public IEnumerator DisplayCoro(Mission mission)
    {
        // With no rewards the loop is skipped, and the object is deactivated at once.
        foreach (MissionReward r in mission.Rewards)
        {
            yield return 0;
            ShowWindow(r);
            while (Window.activeInHierarchy) { yield return 0; }
        }
        gameObject.SetActive(false);
    }
    public IEnumerator DisplayCoro(Data_Achievement ach)
    {
        // A badge window comes first when the achievement awards badges. It uses a localised title
        // and this component's own Icon.
        if (ach.Badge > 0)
        {
            Window.SetActive(true);
            RewardTitle.text = Language.GetText(10113);
            RewardInfo.text = CommonWords.Sys_Badge + " x " + ach.Badge;
            RewardIcon.sprite = this.Icon;
            yield return 0;
            while (Window.activeInHierarchy) { yield return 0; }
        }
        foreach (MissionReward r in ach.Reward)
        {
            yield return 0;
           ShowWindow(r);
            while (Window.activeInHierarchy) { yield return 0; }
        }
        gameObject.SetActive(false);
    }

    public IEnumerator DisplayCoro(GameMail mail)
    {
        // Walks mail.DisplayReward, not the mail's list of reward names.
        foreach (MissionReward r in mail.DisplayReward)
        {
            yield return 0;
            ShowWindow(r);
            while (Window.activeInHierarchy) { yield return 0; }
        }
        gameObject.SetActive(false);
    }

    public IEnumerator DisplayCoro(GameGift gift)
    {
        foreach (MissionReward r in gift.DisplayReward)
        {
            // Each gift reward can expand into several display entries, and each entry gets its
            // own window.
            foreach (MissionReward.RewardDiaplay display in r.RewardDisplayers)
            {
                yield return 0;
                ShowWindow(display);
                while (Window.activeInHierarchy) { yield return 0; }
            }
        }
        gameObject.SetActive(false);
    }

    public void ShowWindow(MissionReward reward)
    {
        Window.SetActive(true);
        RewardTitle.text = reward.RewardTitle;
        RewardInfo.text = reward.RewardInfo;
        RewardIcon.sprite = reward.Icon;
    }
    public void ShowWindow(MissionReward.RewardDiaplay display)
    {
        Window.SetActive(true);
        RewardTitle.text = display.title;
        RewardInfo.text = display.context;
        RewardIcon.sprite = display.icon;
    }

    /// <summary>
    /// Closing the window lets the waiting coroutine move on to the next reward.
    /// </summary>
    public void Btn_Close()
    {
        Window.SetActive(false);
    }
}
