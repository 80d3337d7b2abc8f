/*
 * Shows the player's mailbox: a scrollable list of mails, the selected mail's text and reward
 * icons, and buttons to claim rewards or delete the mail. Opening the view clears the detail pane
 * and, when logged in, refreshes mail from the server, then rebuilds the list from
 * MailBoxSystem.MailList. Picking a row calls DisplayMail, which sets CurrentMail. Claiming and
 * deleting both act on that field, and ClearInfo resets it to null. Row and reward-icon objects
 * are cloned from template objects and tracked in two lists, so they can be destroyed before each
 * rebuild.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using LitJson;

public class UI_MailBox:UI_View
{
    /// <summary>
    /// The mail shown in the detail pane. It is null after ClearInfo, so Btn_GetReward and
    /// Btn_DelMail expect a mail to have been selected first.
    /// </summary>
    public GameMail CurrentMail;
    /// <summary>
    /// Template row, cloned once per mail. Its parent is the list content.
    /// </summary>
    public UI_MailBoxListBtn Btn_Mission;
    public UI_MailReward Btn_Reward;
    public UI_MissionGetReward RewardDisplayer;
    public UI_Slider MailListSlider;
    public UI_Slider MailInfoSlider;
    public UI_Slider MailRewardSlider;
    public Text MailName;
    public Text MailInfo;
    public Text MailWho;
    public Text MailDate;
    public Text MailCount;
    public GameObject Btn_DelMail_Enable;
    public GameObject Btn_DelMail_Disable;
    public GameObject Btn_GetItem_Enable;
    public GameObject Btn_GetItem_Disable;
    public GameObject CheckDelMailView;
    public UI_ItemFull ItemFull;
    public UI_ServerSelectMode_Login LoginProcess;

    /// <summary>
    /// Clones made by DrawMailLs and DisplayReward. ClearMissionLs and ClearReward destroy them
    /// before a redraw.
    /// </summary>
    private List<UI_MailBoxListBtn> MailBtnList = new List<UI_MailBoxListBtn>();
    private List<UI_MailReward> MailRewardLs = new List<UI_MailReward>();

    protected override void OnEnable()
    {
        base.OnEnable();
       StartCoroutine( OpenMailUI());
    }
    IEnumerator OpenMailUI()
    {
        ClearInfo();
        DrawCount();

        // Only a logged-in session asks the server for mail, and the wait overlay stays up until
        // the returned event stops waiting. Offline, the list already held locally is drawn as is.
        if (HeroG_Server.isLogin)
        {
            ServerEvent se = HeroG_Server.GetMail();
            UI_Wait.Display();
            while (se.isWait)
            {
                yield return 0;
            }
            yield return StartCoroutine(UI_Wait.Hide());
        }
        DrawMailLs();
    }

    private void DrawMailLs()
    {
        Vector2 posOffset = Vector2.zero;
        float YSPACE = 5;
        float UnitHeight = 35;

        // Old rows are destroyed first, so repeated opens do not stack duplicate rows.
        ClearMissionLs();
        foreach (GameMail m in MailBoxSystem.MailList)
        {
            GameObject g = GameObject.Instantiate(Btn_Mission.gameObject);
            RectTransform trs = g.GetComponent<RectTransform>();
            UI_MailBoxListBtn btn = g.GetComponent<UI_MailBoxListBtn>();
            trs.SetParent(Btn_Mission.transform.parent);
            trs.localScale = Vector3.one;
            trs.anchoredPosition = posOffset;
            g.SetActive(true);

            btn.SetMission(this, m);

            // Rows go straight down, 40 units apart: the first at y 0, the second at -40, the
            // third at -80.
            posOffset += Vector2.down * (YSPACE + UnitHeight);
            MailBtnList.Add(btn);
        }
        // The slider is reloaded only after all rows exist, so it can measure the new content.
        MailListSlider.LoadSubs();

        DrawCount();
    }
    /// <summary>
    /// Shows "(count/max)", tinted by how full the mailbox is.
    /// </summary>
    void DrawCount()
    {
        MailCount.text = "(" + MailBoxSystem.MailList.Count + "/" + MailBoxSystem.MaxMail + ")";
        // Red when exactly full, yellow above three quarters, white otherwise. With a maximum of
        // 20, a count of 20 is red, 16 to 19 is yellow, and 15 or below is white.
        if (MailBoxSystem.MailList.Count == MailBoxSystem.MaxMail)
        {
            MailCount.color = Color.red;
        }
        else if (MailBoxSystem.MailList.Count > MailBoxSystem.MaxMail * 0.75f)
        {
            MailCount.color = Color.yellow;
        }
        else
        {
            MailCount.color = Color.white;
        }
    }

    /// <summary>
    /// Called by a row's BtnDown with that row, or with null after a reward claim, once the list
    /// has just been rebuilt.
    /// </summary>
    public void DisplayMail(GameMail mail, UI_MailBoxListBtn btn)
    {
        CurrentMail = mail;
        // Marks the mail read before the row is redrawn, so the row's text loses its unread
        // colour.
        mail.ReadMail();
        if (btn != null)
        {
            btn.SetMission(this, mail);
        }
        MailName.text = CurrentMail.Title;
        MailInfo.text = CurrentMail.Context;
        MailWho.text = CurrentMail.Who;
        MailDate.text = CurrentMail.Date;

        Btn_DelMail_Enable.SetActive(true);
        // Each disabled-look button is set to the opposite of its enabled twin's hierarchy state.
        Btn_DelMail_Disable.SetActive(!Btn_DelMail_Enable.activeInHierarchy);


        // The claim button is enabled only while the mail still lists rewards.
        Btn_GetItem_Enable.SetActive( mail.Reward.Count > 0);
        Btn_GetItem_Disable.SetActive(!Btn_GetItem_Enable.activeInHierarchy);

        Resize();

        StartCoroutine(DisplayReward(mail));
    }

    /// <summary>
    /// Lays out one icon per reward name, one per frame, left to right 45 units apart (x 0, 45, 90
    /// and so on).
    /// </summary>
    IEnumerator DisplayReward(GameMail mail)
    {
        Vector2 posOffset = Vector2.zero;
        float XSPACE = 5;
        float UnitWidth = 40;

        ClearReward();
        foreach (string rs in mail.Reward)
        {

            // Empty reward names are skipped and leave no gap.
            if (rs == string.Empty) continue;
            MissionReward r = MissionReward.GetRewardByName(rs);

            GameObject g = GameObject.Instantiate(Btn_Reward.gameObject);
            RectTransform trs = g.GetComponent<RectTransform>();
            UI_MailReward btn = g.GetComponent<UI_MailReward>();
            trs.SetParent(Btn_Reward.transform.parent);
            trs.localScale = Vector3.one;
            trs.anchoredPosition = posOffset;
            g.SetActive(true);

            btn.SetAward(r.Icon, r.CountInfo);

            posOffset += Vector2.right * (XSPACE + UnitWidth);
            MailRewardLs.Add(btn);
         

            yield return 0;
        }
        // Waits one more frame before loading the slider, so the last icon is laid out.
        yield return 0;
        MailRewardSlider.LoadSubs();
    }
    /// <summary>
    /// Fits the body and sender texts to their preferred heights, then sizes the info slider to the
    /// sum of the two.
    /// </summary>
    void Resize()
    {
        Vector2 size = MailInfo.rectTransform.sizeDelta;
        size.y = MailInfo.preferredHeight;
        MailInfo.rectTransform.sizeDelta = size;

        size = MailWho.rectTransform.sizeDelta;
        size.y = MailWho.preferredHeight;
        MailWho.rectTransform.sizeDelta = size;

        MailInfoSlider.LoadSubs(MailInfo.rectTransform.sizeDelta.y + size.y);
    }

    public void Btn_GetReward()
    {
        StartCoroutine(GetRewardCoro());
    }
    /// <summary>
    /// Claims CurrentMail's rewards. Mails that need the server first go through login or a
    /// connection check, and the claim happens only if Next ends true.
    /// </summary>
    IEnumerator GetRewardCoro()
    {
        bool Next = true;

        // Not logged in: ask the player to log in, and continue only if that succeeded.
        if (CurrentMail.isGetRewardRequireONLINE && !HeroG_Server.isLogin)
        {
            Next = false;
            yield return StartCoroutine(LoginProcess.LoginAsk(this));
            if (HeroG_Server.isLogin)
            {
                Next = true;
            }
        }
        else if (CurrentMail.isGetRewardRequireONLINE)
        {
            // Already logged in: reconnect and ping the server. A failed ping shows a timeout
            // message, waits for it to close and skips the claim.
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
            // GetReward grants the items, and the displayer then shows each reward window in turn.
            yield return StartCoroutine(CurrentMail.GetReward(this));
            yield return StartCoroutine(RewardDisplayer.DisplayCoro(CurrentMail));

            // Redraws the list and details to reflect the claimed mail, then opens the delete
            // confirmation.
            DrawMailLs();
            DisplayMail(CurrentMail, null);
            Btn_CheckDelMail();
            // If any item or equipment did not fit, the overflow dialog is shown and waited on.
            // This coroutine saves the data only when nothing overflowed.
            if (ItemSystem.FullItem.Count > 0 || EquipSystem.FullEquips.Count > 0)
            {
                ItemFull.Display();
                while (ItemFull.isActiveAndEnabled) { yield return 0; }
            }
            else
            {
                MainData.SaveXml();
            }
        }
    }

    /// <summary>
    /// Removes the selected mail, empties the detail pane, redraws the list and closes the
    /// confirmation view.
    /// </summary>
    public void Btn_DelMail()
    {
        MailBoxSystem.Remove(CurrentMail);
        ClearInfo();
        DrawMailLs();
        CheckDelMailView.SetActive(false);
    }
    public void Btn_CaneclDelMail()
    {
        CheckDelMailView.SetActive(false);
    }
    public void Btn_CheckDelMail()
    {
        CheckDelMailView.SetActive(true);
    }
    /// <summary>
    /// Resets the detail pane to no selection, with both action buttons in their disabled look.
    /// </summary>
    void ClearInfo()
    {
        CurrentMail = null;
        MailName.text = string.Empty;
        MailInfo.text = string.Empty;
        MailDate.text = string.Empty;
        MailWho.text = string.Empty;
        ClearReward();
        Resize();

        Btn_DelMail_Enable.SetActive(false);
        Btn_DelMail_Disable.SetActive(!Btn_DelMail_Enable.activeInHierarchy);
        Btn_GetItem_Enable.SetActive(false);
        Btn_GetItem_Disable.SetActive(!Btn_GetItem_Enable.activeInHierarchy);
    }
    void ClearReward()
    {
        foreach (UI_MailReward g in MailRewardLs)
        {
            Destroy(g.gameObject);
        }

        MailRewardLs.Clear();
    }
    void ClearMissionLs()
    {
        foreach (UI_MailBoxListBtn g in MailBtnList)
        {
            Destroy(g.gameObject);
        }

        MailBtnList.Clear();
    }
}
