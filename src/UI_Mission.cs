/*
 * Mission journal view: a list of current missions, the selected mission's description, targets
 * and reward icons, and buttons to complete or cancel. Selecting a row calls DisplayMission, which
 * sets CurrentMission. CancelMission and CompleteMission act on that field and return at once
 * while it is null. Completing a mission that needs the server first goes through login or a
 * connection check. It then grants the rewards, shows them one by one, handles inventory overflow
 * and rebuilds the list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class UI_Mission : UI_View_SupportGameGuide
{
    public UI_MissionListButton Btn_Mission;
    public UI_MissionReward Btn_Reward;
    public GameObject Btn_Complete_Enable;
    public GameObject Btn_Complete_Disable;
    public GameObject Btn_Cancel_Enable;
    public GameObject Btn_Cancel_Disable;
    public UI_Slider MissionListSlider;
    public UI_Slider MissionInfoSlider;
    public UI_Slider MissionRewardSlider;
    public Text MissionName;
    public Text MissionInfo;
    /// <summary>
    /// The selected mission; null after ClearInfo.
    /// </summary>
    public Mission CurrentMission;
    public UI_MissionGetReward RewardDisplayer;
    public UI_ItemFull ItemFull;
    public UI_View mainView;
    /// <summary>
    /// Offered after completion when MissionSystem.isVersionPackaTip is set, with mainView as its
    /// back target.
    /// </summary>
    public UI_View BuyPackageView;

    public UI_ServerSelectMode_Login LoginProcess;

    /// <summary>
    /// Clones made from the two templates, destroyed before each redraw.
    /// </summary>
    List<UI_MissionListButton> MissionBtnList = new List<UI_MissionListButton>();
    List<UI_MissionReward> MissionRewardLs = new List<UI_MissionReward>();


    protected override void OnEnable()
    {
        base.OnEnable();
        StartCoroutine(OpenMissionUI());
    }

    public virtual bool Get_ONLINE { get { return false; } }
    /// <summary>
    /// Rebuilds the list and empties the details on each open. The reward slider is reloaded a
    /// frame later, once the cleared content is laid out.
    /// </summary>
    IEnumerator OpenMissionUI()
    {
        DrawMissionLs();
        ClearInfo();
        ClearReward();
       yield return 0;
       MissionRewardSlider.LoadSubs();
    }

    /// <summary>
    /// Same layout as the mail list: rows go downward from y 0, 40 units apart.
    /// </summary>
    void DrawMissionLs()
    {
        Vector2 posOffset = Vector2.zero;
        float YSPACE = 5;
        float UnitHeight = 35;

        ClearMissionLs();
        foreach (Mission m in MissionSystem.CurrentMissions)
        {
            GameObject g = GameObject.Instantiate(Btn_Mission.gameObject);
            RectTransform trs = g.GetComponent<RectTransform>();
            UI_MissionListButton btn = g.GetComponent<UI_MissionListButton>();
            trs.SetParent(Btn_Mission.transform.parent);
            trs.localScale = Vector3.one;
            trs.anchoredPosition = posOffset;
            g.SetActive(true);

            btn.SetMission( this,m);

            posOffset += Vector2.down * (YSPACE + UnitHeight);
            MissionBtnList.Add(btn);
        }
        MissionListSlider.LoadSubs();

    }

    /// <summary>
    /// Places one icon per reward, one per frame, 45 units apart to the right. It waits one extra
    /// frame before the slider reloads.
    /// </summary>
    IEnumerator DisplayReward(Mission mission)
    {
        Vector2 posOffset = Vector2.zero;
        float XSPACE = 5;
        float UnitWidth = 40;

        ClearReward();
        foreach (MissionReward r in mission.Rewards)
        {
            GameObject g = GameObject.Instantiate(Btn_Reward.gameObject);
            RectTransform trs = g.GetComponent<RectTransform>();
            UI_MissionReward btn = g.GetComponent<UI_MissionReward>();
            trs.SetParent(Btn_Reward.transform.parent);
            trs.localScale = Vector3.one;
            trs.anchoredPosition = posOffset;
            g.SetActive(true);

            btn.SetAward(r.Icon , r.CountInfo);

            posOffset += Vector2.right * (XSPACE + UnitWidth);
            MissionRewardLs.Add(btn);


            yield return 0;
        }

        yield return 0;
        MissionRewardSlider.LoadSubs();
    }

    public void DisplayMission( Mission mission)
    {
        // Marks the mission read, so its row drops the new marker on the next redraw.
        MissionSystem.MissionRead(mission);
        CurrentMission = mission;
        MissionName.text = mission.MissionName;
        if (mission.isMainline)
        {
            MissionName.color = Color.yellow;
        }
        else
        {
            MissionName.color = Color.white;
        }
        MissionInfo.text = mission.MissionInfo;
        // The description is followed by a blank line, a localised heading and one line per
        // target.
        MissionInfo.text += "\n\n" + Language.GetText(10112) + "\n";
        foreach (MissionTarget t in mission.Targets)
        {
            MissionInfo.text += t.Info() + "\n";
        }
        Resize();

        // Complete is enabled only once the mission is achieved, and mainline missions cannot be
        // cancelled.
        Btn_Complete_Enable.SetActive( mission.isAchieve);
        Btn_Complete_Disable.SetActive( !mission.isAchieve);
        Btn_Cancel_Enable.SetActive( !mission.isMainline);
        Btn_Cancel_Disable.SetActive( mission.isMainline);

        StartCoroutine(DisplayReward(mission));
    }

    /// <summary>
    /// Cancels the selected mission and rebuilds the list with nothing selected.
    /// </summary>
    public void CancelMission()
    {
        if (CurrentMission == null) return;
        MissionSystem.CancelMission(CurrentMission);
        ClearInfo();
        ClearReward();
        DrawMissionLs();


    }
    public void CompleteMission()
    {
        if (CurrentMission == null) return;
        StartCoroutine(CompleteMissionCoro());
    }
    /// <summary>
    /// Same gating as mail rewards: with an online requirement, an offline player is asked to log
    /// in and a logged-in player re-links and pings the server. Any failure leaves Next false, so
    /// nothing is granted.
    /// </summary>
    IEnumerator CompleteMissionCoro()
    {


        bool Next = true;

        if (CurrentMission.isGetRewartRequireONLINE && !HeroG_Server.isLogin)
        {
            Next = false;
            yield return StartCoroutine(LoginProcess.LoginAsk(this));
            if (HeroG_Server.isLogin)
            {
                Next = true;
            }
        }
        else if (CurrentMission.isGetRewartRequireONLINE)
        {
            // Reconnects, then waits for the server's reply behind the wait overlay. On failure, a
            // timeout message is shown until it closes.
            HeroG_Server.Relink();
            yield return 0;
            Next = false;
            ServerEvent se = HeroG_Server.HelloServer();
            UI_Wait.Display();
            while (se.isWait) { yield return 0; }
            yield return StartCoroutine(UI_Wait.Hide());
            if (se.isOK)
            {
                Next =  true;
            }
            else
            {
                UI_TopInfo.Display(Language.GetText("Server_TimeOut"));
                while (UI_TopInfo.isDisplay) { yield return 0; }
            }
        }

        if (Next)
        {
            RewardDisplayer.gameObject.SetActive(true);
            // MissionComplete grants the rewards, and the displayer then walks through them.
            yield return StartCoroutine(MissionSystem.MissionComplete(CurrentMission, this));
            yield return StartCoroutine(RewardDisplayer.DisplayCoro(CurrentMission));
            // If items or equipment overflowed, the overflow dialog opens and the rest of the
            // coroutine waits until it closes.
            if (ItemSystem.FullItem.Count > 0 || EquipSystem.FullEquips.Count > 0)
            {
                ItemFull.Display();
                while (ItemFull.isActiveAndEnabled) { yield return 0; }
            }

            // Resets the selection and redraws, so the list reflects MissionSystem after
            // completion.
            ClearInfo();
            ClearReward();
            DrawMissionLs();
            BackPev();

            if (MissionSystem.isVersionPackaTip)
            {
                BuyPackageView.DisplayAndSetBack(mainView);
            }
        }

        
    }

    /// <summary>
    /// Fits the info text to its preferred height and sizes the info slider to match.
    /// </summary>
    void Resize()
    {
        Vector2 size = MissionInfo.rectTransform.sizeDelta;
        size.y = MissionInfo.preferredHeight;
        MissionInfo.rectTransform.sizeDelta = size;
        MissionInfoSlider.LoadSubs(size.y);
    }

    void ClearMissionLs()
    {
        foreach (UI_MissionListButton g in MissionBtnList)
        {
            Destroy(g.gameObject);
        }

        MissionBtnList.Clear();
    }
    /// <summary>
    /// Also reloads the reward slider, so it measures the emptied content.
    /// </summary>
    void ClearReward()
    {
        foreach (UI_MissionReward g in MissionRewardLs)
        {
            Destroy(g.gameObject);
        }

        MissionRewardLs.Clear();

        MissionRewardSlider.LoadSubs();
    }
    /// <summary>
    /// Leaves both action buttons in their disabled look and shrinks the emptied info text.
    /// </summary>
    void ClearInfo()
    {
        CurrentMission = null;
        MissionName.text = string.Empty;
        MissionInfo.text = string.Empty;
        Btn_Complete_Enable.SetActive(false);
        Btn_Complete_Disable.SetActive(true);
        Btn_Cancel_Enable.SetActive(false);
        Btn_Cancel_Disable.SetActive(true);
        Resize();
    }
}
