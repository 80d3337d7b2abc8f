/*
 * Detail and upgrade panel for one technology, opened by UI_Technology along with the row it came
 * from. UpdateInfo redraws the texts and bar and chooses which of the three upgrade buttons shows.
 * UpgradeTec chooses a path. With ExpSurplus above zero and a matching item held, it feeds that
 * item through UI_ItemConsume. Gem-cost technologies go through login, a confirm dialog and a
 * server event, and achieved ones level up directly. The buttons in Btn_PevLs are made
 * non-interactable during the item and gem paths, and CloseWindow refreshes the source row and
 * redraws the list.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UI_TechnologyUpgrade : MonoBehaviour {

    public Text TecName;
    public Text LevelInfo;
    public Text ExpInfo;
    public Text TecInfo;
    public Image TecIcon;
    public Image UpgrateItemIcon;
    public UIValueBar ExpBar;
    public UI_Slider InfoSlider;
    public GameObject Btn_Upgrade_Enable;
    public GameObject Btn_Upgrade_Disable;
    public GameObject Btn_Upgrade_LevelLock;
    public GameObject Btn_Pev;
    public Button[] Btn_PevLs;
    public ParticleSystem Effect;
    public GameObject CostGemView;
    public UI_TechnologyLevelUp LevelUpView;
    public UI_ServerSelectMode_Login LoginProcess;

    /// <summary>
    /// The row that opened the panel, refreshed by CloseWindow.
    /// </summary>
    private UI_TechnologyItem PevItem;
    private UI_Technology Parent;
    private Data_Technology Tec;

    /// <summary>
    /// Set by Btn_BuyTec when the gem dialog is accepted, and read once the dialog has closed.
    /// </summary>
    private bool isCostGem;

    public Text GemCostInfo;


	public void Display(UI_Technology parent, Data_Technology tec, UI_TechnologyItem pevItem)
	{
        Tec = tec;
        Parent = parent;
        PevItem = pevItem;
        gameObject.SetActive(true);
        // Tec must be set before UpdateInfo, which reads it throughout.
        UpdateInfo();
	}

    private void SetPevEnable(bool active)
    {
        for(int i = 0;i < Btn_PevLs.Length;i ++)
        {
            Btn_PevLs[i].interactable = active;
        }
    }

    private void UpdateInfo()
    {
        TecName.text = Tec.Name;
        LevelInfo.text = "Lv." + Tec.Level;
        TecIcon.sprite = Tec.TecIcon;

        if (Tec.isMaxLevel)
        {
            ExpInfo.text = "Max";
            ExpBar.Slider = 1;
        }
        else
        {
            ExpBar.Slider = (float)Tec.Exp / (float)Tec.MaxExp;

            if (Tec.isCostGem)
            {
                ExpInfo.text = Language.GetText(10211, "@", 0) + Tec.ExpSurplus + Language.GetText(10211, "@", 1);
            }
            else
            {
                ExpInfo.text = "Exp:" + Tec.Exp + "/" + Tec.MaxExp;
            }


            //强化道具图标
            if (Tec.ExpSurplus <= 0)
            {
                UpgrateItemIcon.sprite = Tec.ItemDemand.DisplayIcon;
            }
            else
            {
                UpgrateItemIcon.sprite = Tec.ItemDemand.DisplayIcon;
            }
        }

        // Locked technologies show only the lock button. Otherwise gem-cost ones always get the
        // enabled button, and item-cost ones get it only below max level while the needed item is
        // held.
        if (Tec.isLevelLock)
        {
            Btn_Upgrade_Enable.SetActive(false);
            Btn_Upgrade_Disable.SetActive(false);
            Btn_Upgrade_LevelLock.SetActive(true);
        }
        else
        {
            Btn_Upgrade_LevelLock.SetActive(false);

            if (Tec.isCostGem)
            {
                Btn_Upgrade_Enable.SetActive(true);
                Btn_Upgrade_Disable.SetActive(false);
            }
            else if (Tec.isMaxLevel || !ItemSystem.ContainItem(Tec.ItemDemand.ID))
            {
                Btn_Upgrade_Enable.SetActive(false);
                Btn_Upgrade_Disable.SetActive(true);
            }
            else
            {
                Btn_Upgrade_Enable.SetActive(true);
                Btn_Upgrade_Disable.SetActive(false);
            }
        }

        ExpBar.NoLerp();
        TecInfo.text = Tec.AllInfo;
        Vector2 TecInfoSize = TecInfo.rectTransform.sizeDelta;
        // The info text box grows to its preferred height so InfoSlider scrolls its full length.
        TecInfoSize.y = TecInfo.preferredHeight;
        TecInfo.rectTransform.sizeDelta = TecInfoSize;
        InfoSlider.LoadSubs(TecInfoSize.y);
    }

    public void UpgradeTec()
    {
        // Uses the first held instance whose Link is the demanded item, then returns so no other
        // path runs in this call.
        if (Tec.ExpSurplus > 0)
        {
            foreach (ItemInstance i in ItemSystem.Items)
            {
                if (i.Link == Tec.ItemDemand)
                {
                    StartCoroutine(UpgradeCoro(i));
                    return;
                }
            }
        }


        // Reached when the surplus is zero or no matching item is held; the gem and level-up
        // checks are separate ifs.
        if (Tec.isCostGem)
        {
            StartCoroutine(UpgradeTecByGem(Tec));
        }

        if (Tec.isAchieve)
        {
            StartCoroutine(LevelUp());
        }
    }

    IEnumerator UpgradeTecByGem(Data_Technology tec)
    {
        if (!HeroG_Server.isLogin)
        {
            // LoginAsk may fail, so login is checked again, and nothing happens if it still fails.
            yield return StartCoroutine(LoginProcess.LoginAsk(this));
        }

        if (HeroG_Server.isLogin)
        {
            // Having fewer gems than the full surplus shows a message and waits for it to close.
            if (MainData.GetGem() < Tec.ExpSurplus)
            {
                UI_TopInfo.Display(10208);
                
                while (UI_TopInfo.isDisplay)
                {
                    yield return 0;
                }
            }
            else
            {
                // Reset before the dialog opens, so closing it any way other than Btn_BuyTec
                // leaves it false.
                isCostGem = false;
                Btn_SetOpenCostGem(true);
                GemCostInfo.text = Language.GetText(10145, "@", 0) + Tec.ExpSurplus + Language.GetText(10145, "@", 1);

                // Polls each frame until the dialog is hidden by Btn_BuyTec or by
                // Btn_SetOpenCostGem(false).
                while(CostGemView.activeInHierarchy)
                {
                    yield return 0;
                }
                if(isCostGem)
                {
                    SetPevEnable(false);
                    ServerEvent se = HeroG_Server.SendEvent(tec.ServerEventID);
                    UI_Wait.Display();

                    while (se.isWait)
                    {
                        yield return 0;
                    }

                    if (se.isOK)
                    {
                        // On success, exp grows by the whole ExpSurplus that was charged.
                        Tec.ExpGrow(Tec.ExpSurplus);

                        ExpBar.Slider = (float)Tec.Exp / (float)Tec.MaxExp;
                        // The upgrade button stays non-interactable for half a second of scaled
                        // time before the level-up runs.
                        Btn_Upgrade_Enable.GetComponent<Button>().interactable = false;

                        for (float i = 0; i < .5f; i += Time.deltaTime)
                        {
                            yield return 0;
                        }

                        Btn_Upgrade_Enable.GetComponent<Button>().interactable = true;
                        yield return StartCoroutine(UI_Wait.Hide());
                        yield return StartCoroutine(LevelUp());
                    }
                    else
                    {
                        yield return StartCoroutine(UI_Wait.Hide());

                        // Only the TimeOut and O06 states get a message here.
                        switch (se.State)
                        {
                            case "TimeOut":
                                UI_TopInfo.Display(Language.GetText("Server_TimeOut"));
                                break;
                            case "O06":
                                UI_TopInfo.Display(Language.GetText("Server_O06"));
                                break;
                        }
                        while (UI_TopInfo.isDisplay)
                        {
                            yield return 0;
                        }
                    }
                }
            }
            // Runs after every logged-in outcome, including too few gems and a declined dialog.
            SetPevEnable(true);
        }
    }

    public void Btn_SetOpenCostGem(bool isactive)
    {
        CostGemView.SetActive(isactive);
    }

    public void Btn_BuyTec()
    {
        isCostGem = true;
        Btn_SetOpenCostGem(false);
    }

    IEnumerator UpgradeCoro(ItemInstance item)
    {
        SetPevEnable(false);
        // Shows the disabled upgrade button while the consume dialog runs.
        Btn_Upgrade_Disable.SetActive(true);
        Btn_Upgrade_Enable.SetActive(false);
        // The surplus is the most the consume dialog may take.
        int max = Tec.ExpSurplus;
        UI_ItemConsumeResult r = new UI_ItemConsumeResult();
        // StartItemConsume fills r, and nothing changes unless r.isConsume comes back true.
        yield return StartCoroutine(UI_ItemConsume.main.StartItemConsume(r, item, max));

        if (r.isConsume)
        {
            // Exp grows by the number of items actually consumed.
            Tec.ExpGrow(r.ConsumeNumber);
            ExpBar.Slider = (float)Tec.Exp / (float)Tec.MaxExp;
            ExpInfo.text = "Exp:" + Tec.Exp + "/" + Tec.MaxExp;

            // Half-second pause on unscaled time, so it still passes when timeScale is zero.
            for(float i = 0;i < .5f;i += Time.unscaledDeltaTime)
            {
                yield return 0;
            }

            // Reaching the goal levels up, which saves by itself; otherwise the save happens here.
            if (Tec.isAchieve)
            {
                yield return StartCoroutine(LevelUp());
            }
            else
            {
                MainData.SaveXml();
            }

            Parent.DrawCrystalCount();
        }
        // Runs whether or not anything was consumed, which puts the buttons back in the right
        // state.
        UpdateInfo();
        SetPevEnable(true); 
    }

    IEnumerator LevelUp()
    {
        // The level changes and data is saved before the one-second effect wait, so the new level
        // is kept even if that wait is cut short.
        Tec.LevelUp();
        MainData.SaveXml();
        Effect.Play();

        for(float i = 0;i < 1f;i += Time.unscaledDeltaTime)
        {
            yield return 0;
        }

        LevelUpView.Set(Tec);
        UpdateInfo();
    }

	public void CloseWindow()
	{
        gameObject.SetActive(false);
        // The row is refreshed first, and the list redraw runs on Parent because this object has
        // just been deactivated and cannot start coroutines.
        PevItem.SetTec(Parent, Tec);
        Parent.StartCoroutine(Parent.DrawTecList(Tec.DataType));
        // The counter goes back to crystals on close.
        Parent.DrawCrystalCount();
	}
}
