/*
 * Runs the in-game store view. On enable it checks the server login, fetches the price list once,
 * and opens the cash store. The list string is parsed into a static map from good ID to type and
 * price; the map persists across openings and decides which goods under the current store's list
 * are shown. Store and tag buttons set CurrentStore and CurrentTag, then redraw the goods over
 * several frames. Buying runs the good's own purchase coroutine, then reacts to its result state
 * by showing a success view, refetching the list, or showing a reward window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Prime31;

using UnityEngine.UI;

public class UI_HeroG_Store : UI_View {

    /// <summary>
    /// Holds the last enabled instance, so the static UpdateValue can refresh the money display
    /// from elsewhere.
    /// </summary>
    static UI_HeroG_Store Main;

    public UI_HeroG_StoreGoodField GoodFieldAsset;

    public UI_HeroG_StoreGoodInfo InfoView;

    public UI_HeroG_StoreGoodBuyCheck BuyCheck;

    /// <summary>
    /// Builds a new array on each access, ordered badge, gem, cash.
    /// </summary>
    public Image[] Btns { get { return new Image[] { Img_ShopBadge, Img_ShopGem, Img_ShopCash }; } }

    public Image Img_ShopBadge;
    public Image Img_ShopGem;
    public Image Img_ShopCash;

    public Image Img_MoneyScoreIcon;
    public Text Txt_MoneyScore;
    public Text Txt_ShopTitle;


    List<UI_HeroG_StoreGoodField> GoodFields = new List<UI_HeroG_StoreGoodField>();

    public Sprite Sprite_CurrencyCash;
    public Sprite Sprite_CurrencyGem;
    public Sprite Sprite_CurrencyBadge;

    // "type>id&price@id&price;type>..."

    static Dictionary<string, GoodData> DisplayGoodMenu = new Dictionary<string, GoodData>();

    public Transform[] Tags { get { return new Transform[] { Tag_all, Tag_recommend, Tag_egg, Tag_material, Tag_equip, Tag_stage }; } }

    public Sprite Sprite_TagEnable;
    public Sprite Sprite_TagDisable;

    public GameObject View_BuySuccess;

    public GameObject TagRoot;
    public GameObject TagRoot_Cash;

    public GameObject NoneGoodTip;
    public GameObject MoneyScore;

    public UI_GiftBox GiftBox;
    public ViewerStreet MainUI;

    public GameObject Reward_Root;
    public GameObject Reward_Window;
    public Text Reward_Text_Title;
    public Text Reward_Text_Context;
    public Image Reward_Image_Icon;


    /// <summary>
    /// A good queued by SetOpenDisplay to open straight into the buy check once the list is loaded.
    /// DoQuickDisplayGood consumes it.
    /// </summary>
    UI_HeroG_StoreGood QuickDisplayGood;

    public Transform ShopList_Gem;
    public Transform ShopList_Badge;
    public Transform ShopList_Cash;

    public Transform Tag_all;
    public Transform Tag_recommend;
    public Transform Tag_egg;
    public Transform Tag_material;
    public Transform Tag_equip;
    public Transform Tag_stage;

    public UI_ItemFull ItemFull;

    public UI_Slider GoodSlider;

    public void SetOpenDisplay(UI_HeroG_StoreGood good)
    {
        QuickDisplayGood = good;
    }

    public static void UpdateValue()
    {
        if (Main != null)
        {
            Main.SetMoney();
        }
    }

    protected override void OnEnable()
    {
        Main = this;
        base.OnEnable();

        StartCoroutine(EnableCheckServerState());
    }
    protected override void OnDisable()
    {
        base.OnDisable();
        ClearGoodFields();
    }

    /// <summary>
    /// Shows the wait overlay, then works through login, the mail check and the list fetch. Any
    /// failure sets backPev, and the view then leaves through BackPev at the end. Success opens the
    /// cash store.
    /// </summary>
    IEnumerator EnableCheckServerState()
    {
        SetMoney();

        bool backPev = false;

        UI_Wait.Display();

        yield return new WaitForSeconds(0.15f);

        HeroG_Server.Relink();

        yield return 0;

        if (!HeroG_Server.isLogin)
        {
            // The overlay is hidden before the login prompt and shown again afterwards.
            yield return StartCoroutine(UI_Wait.Hide());
            yield return StartCoroutine(LoginProcess.LoginAsk(this));
            UI_Wait.Display();
        }

        if (HeroG_Server.isLogin)
        {
            if (HeroG_Server.isReallyMail)
            {
                // Fetches only while the static map is empty, so later openings reuse the earlier
                // list.
                if (DisplayGoodMenu.Count == 0)
                {
                    ServerEvent getLs = HeroG_Server.GetStoreLs();
                    // Polls every frame until the server event stops waiting.
                    while (getLs.isWait)
                    {
                        yield return 0;
                    }

                    if (getLs.isOK)
                    {
                        LoadGoodList_Main(getLs.Msg);

                        DoQuickDisplayGood();
                        Btn_ShopCash();

                        backPev = false;
                    }
                    else
                    {
                        switch (getLs.State)
                        {
                            case "M13":
                                UI_TopInfo.Display(Language.GetText("Server_M13"));
                                break;
                            default:
                                UI_TopInfo.Display(Language.GetText("Server_M14:" + getLs.State));
                                break;
                        }

                        // Waits for the message to be dismissed before leaving the view.
                        while (UI_TopInfo.isDisplay)
                        {
                            yield return 0;
                        }

                        backPev = true;
                    }

                }
                else
                {
                    DoQuickDisplayGood();
                    Btn_ShopCash();
                    backPev = false;
                }


            }
            else
            {
                yield return StartCoroutine(UI_Wait.Hide());

                UI_TopInfo.Display(Language.GetText("Server_MallEmail"));
                while (UI_TopInfo.isDisplay)
                {
                    yield return 0;
                }
                backPev = true;
            }
        }
        else
        {
            backPev = true;
        }


        // The overlay may already be hidden by the mail branch, so it is hidden only if still
        // showing.
        if (UI_Wait.isDisplaying)
        {
            yield return StartCoroutine(UI_Wait.Hide());
        }

        if (backPev)
        {
            BackPev();
        }


    }


    /// <summary>
    /// Example: "gem&gt;A&amp;100@NULL;cash&gt;B&amp;5" yields A as (gem, 100) and B as (cash, 5).
    /// Each type segment must contain '&gt;', and each good must contain '&amp;'.
    /// </summary>
    public void LoadGoodList_Main(string indata)
    {
        // Cleared first so goods missing from the new list stop being shown.
        DisplayGoodMenu.Clear();

        // - read string data - //
        string[] Types = indata.Split(';');

        for (int i = 0; i < Types.Length; i++)
        {

            string[] TypeBox = Types[i].Split('>');

            string typ = TypeBox[0];

            string[] goods = TypeBox[1].Split('@');

            for (int k = 0; k < goods.Length; k++)
            {
                // "NULL" marks an empty entry and adds nothing.
                if (goods[k] == "NULL")
                {
                    continue;
                }

                string[] g = goods[k].Split('&');

                // Only the first two '&' parts are used; any further parts are ignored.
                AddDisplayGoods(typ, g[0], g[1]);
            }

        }
    }

    void AddDisplayGoods(string typ, string goodID, string price)
    {
        // The indexer makes a repeated good ID overwrite the earlier entry instead of throwing,
        // even if it appears under another type.
        DisplayGoodMenu[goodID] = new GoodData(typ, goodID, price);
    }

    bool ContainsGood(UI_HeroG_StoreGood good)
    {
        return DisplayGoodMenu.ContainsKey(good.GoodID);
    }

    void SetState(UI_HeroG_StoreGood good)
    {
        // Writes the price and type into the good component itself. A price that fails to parse
        // leaves GoodPrice at 0.
        int.TryParse(DisplayGoodMenu[good.GoodID].Price, out good.GoodPrice);
        good.GoodType = DisplayGoodMenu[good.GoodID].type;
    }

    public void DoQuickDisplayGood()
    {
        if (QuickDisplayGood != null)
        {
            if (ContainsGood(QuickDisplayGood))
            {
                BuyCheck.Display(QuickDisplayGood, this);
            }
            // Cleared whether or not the good was shown, so a queued good absent from the list is
            // dropped.
            QuickDisplayGood = null;
        }
    }


    Transform CurrentStore;

    /// <summary>
    /// Every store button follows the same steps. SelectTag(Tag_all) starts the redraw, and the
    /// badge and gem stores show TagRoot while the cash store shows TagRoot_Cash.
    /// </summary>
    public void Btn_ShopBadge()
    {
        SelectStoreBtn(Img_ShopBadge);
        CurrentStore = ShopList_Badge;
        SelectTag(Tag_all);
        TagRoot.SetActive(true);
        TagRoot_Cash.SetActive(false);
        SetMoney();

        Txt_ShopTitle.text = Language.GetText(10199);
    }
    public void Btn_ShopGem()
    {
        SelectStoreBtn(Img_ShopGem);
        CurrentStore = ShopList_Gem;
        SelectTag(Tag_all);
        TagRoot.SetActive(true);
        TagRoot_Cash.SetActive(false);
        SetMoney();
        Txt_ShopTitle.text = Language.GetText(10198);
    }
    public void Btn_ShopCash()
    {
        SelectStoreBtn(Img_ShopCash);
        CurrentStore = ShopList_Cash;
        SelectTag(Tag_all);
        TagRoot.SetActive(false);
        TagRoot_Cash.SetActive(true);
        SetMoney();
        Txt_ShopTitle.text = Language.GetText(10200);
    }


    /// <summary>
    /// DestroyImmediate removes the fields within this frame, unlike Destroy, which waits until the
    /// frame ends.
    /// </summary>
    void ClearGoodFields()
    {
        foreach (var item in GoodFields)
        {
            DestroyImmediate(item.gameObject);
        }
        GoodFields.Clear();
    }

    /// <summary>
    /// Each call takes a new version number. An older run still in progress notices the change
    /// after its next yield and stops, so switching tags quickly never leaves two draws adding
    /// fields.
    /// </summary>
    IEnumerator DrawGoods()
    {
        int version = ++drawGoodsVersion;
        ClearGoodFields();
        Vector2 Pos = Vector2.zero;

        float space = 20f;
        float height = 160f;

        // Goods are found as components under CurrentStore, and the default
        // GetComponentsInChildren skips inactive objects.
        foreach (var item in CurrentStore.GetComponentsInChildren<UI_HeroG_StoreGood>())
        {

            if (!ContainsGood(item))
            {
                continue;
            }

            // A good must list CurrentTag among its own Tags, including the all tag, to appear.
            if (!item.Tags.Contains(CurrentTag))
            {
                continue;
            }

            SetState(item);

            var newCom = Instantiate(GoodFieldAsset.gameObject);
            RectTransform trs = newCom.GetComponent<RectTransform>();
            UI_HeroG_StoreGoodField scr = newCom.GetComponent<UI_HeroG_StoreGoodField>();

            trs.SetParent(GoodFieldAsset.transform.parent);
            trs.localScale = Vector3.one;

            trs.anchoredPosition = Pos;

            yield return 0;

            // Destroys the clone that is not yet added to GoodFields, since ClearGoodFields would
            // not find it.
            if (version != drawGoodsVersion)
            {
                Destroy(newCom);
                yield break;
            }

            newCom.SetActive(true);
            scr.SetGood(item, this);


            // Goods line up horizontally 180 units apart; the third one sits at x = 360.
            Pos += Vector2.right * (space + height);
            GoodFields.Add(scr);

            NoneGoodTip.SetActive(GoodFields.Count == 0);

            yield return 0;

            if (version != drawGoodsVersion)
            {
                yield break;
            }

            GoodSlider.LoadSubs();
        }

        yield return 0;

        if (version != drawGoodsVersion)
        {
            yield break;
        }

        // Set again after the loop so the tip also shows when no good passed the filters.
        NoneGoodTip.SetActive(GoodFields.Count == 0);

        GoodSlider.LoadSubs();
    }


    /// <summary>
    /// Rebinds the existing fields to their goods so prices and states refresh after a purchase
    /// without rebuilding the list.
    /// </summary>
    void ReDraw()
    {
        foreach (var item in GoodFields)
        {
            item.SetGood(item.Good, this);
        }
        SetMoney();
    }


    public void OnGoodBuyDown(UI_HeroG_StoreGoodField good)
    {
        BuyCheck.Display(good.Good, this);
    }

    public void OnGoodInfoDown(UI_HeroG_StoreGoodField good)
    {

        InfoView.Display(good.Good, this);
    }

    /// <summary>
    /// A currency outside the three cases returns null.
    /// </summary>
    public Sprite GetCurrencySprite(UI_HeroG_StoreGood.Currency currency)
    {
        Sprite re = null;

        switch (currency)
        {
            case UI_HeroG_StoreGood.Currency.Badge:
                re = Sprite_CurrencyBadge;
                break;
            case UI_HeroG_StoreGood.Currency.Cash:
                re = Sprite_CurrencyCash;
                break;
            case UI_HeroG_StoreGood.Currency.Gem:
                re = Sprite_CurrencyGem;
                break;
        }

        return re;
    }

    /// <summary>
    /// A transform matching no tag leaves CurrentTag unchanged, but is still highlighted and still
    /// triggers a redraw.
    /// </summary>
    public void SelectTag(Transform input)
    {
        if (input == Tag_all)
        {
            CurrentTag = UI_HeroG_StoreTag.all;
        }
        else if (input == Tag_egg)
        {
            CurrentTag = UI_HeroG_StoreTag.egg;
        }
        else if (input == Tag_equip)
        {
            CurrentTag = UI_HeroG_StoreTag.equip;
        }
        else if (input == Tag_material)
        {
            CurrentTag = UI_HeroG_StoreTag.material;
        }
        else if (input == Tag_recommend)
        {
            CurrentTag = UI_HeroG_StoreTag.recommend;
        }
        else if (input == Tag_stage)
        {
            CurrentTag = UI_HeroG_StoreTag.stage;
        }

        foreach (var item in Tags)
        {
            item.GetComponent<Image>().sprite = Sprite_TagDisable;
        }
        input.GetComponent<Image>().sprite = Sprite_TagEnable;

        StartCoroutine(DrawGoods());
    }

    UI_HeroG_StoreTag CurrentTag;

    int drawGoodsVersion;


    /// <summary>
    /// The badge store shows the badge count; the gem and cash stores both show gems.
    /// </summary>
    void SetMoney()
    {
        MoneyScore.SetActive(true);
        if (CurrentStore == ShopList_Badge)
        {
            Txt_MoneyScore.text = MainData.GetBadge() + "";
            Img_MoneyScoreIcon.sprite = Sprite_CurrencyBadge;
        }
        else
        {
            Txt_MoneyScore.text = MainData.GetGem() + "";
            Img_MoneyScoreIcon.sprite = Sprite_CurrencyGem;
        }
    }

    /// <summary>
    /// Fades the other buttons to half alpha over 0.25 seconds, ignoring time scale.
    /// </summary>
    void SelectStoreBtn(Image btn)
    {

        foreach (var item in Btns)
        {
            if (item != btn)
            {
                item.CrossFadeAlpha(0.5f, 0.25f, true);
            }
        }

        btn.CrossFadeAlpha(1, 0.25f, true);
    }

    public void BuyItem(UI_HeroG_StoreGood good)
    {
        StartCoroutine(BuyItemCoro(good));
    }

    public inAppPurchase StoreApp;
    public UI_ServerSelectMode_Login LoginProcess;

    /// <summary>
    /// Set by the success view's buttons to choose between staying in the store and going to the
    /// gift box.
    /// </summary>
    bool ContinueStore = true;

    /// <summary>
    /// ContinueStore is reset first so an earlier choice does not carry over. The slider is
    /// disabled while the purchase and any follow-up view run.
    /// </summary>
    IEnumerator BuyItemCoro(UI_HeroG_StoreGood good)
    {
        ContinueStore = true;

        GoodSlider.enabled = false;

        yield return StartCoroutine(good.BuyItemCoro(this, StoreApp));

        // Matches any state containing "Success", then waits until the success view is closed by
        // Btn_ContinueStore or Btn_GotoGiftBox.
        if (good.BuyState.Contains("Success"))
        {
            View_BuySuccess.SetActive(true);
            while (View_BuySuccess.activeInHierarchy)
            {
                yield return 0;
            }
        }
        else if (good.BuyState == "UpdateLs")
        {
            // The list is refetched and the view reopens on the cash store.
            ServerEvent getLs = HeroG_Server.GetStoreLs();
            while (getLs.isWait)
            {
                yield return 0;
            }
            if (getLs.isOK)
            {
                LoadGoodList_Main(getLs.Msg);

                DoQuickDisplayGood();
                Btn_ShopCash();
            }
        }
        else if (good.BuyState == "DisplayReward")
        {
            // The reward root stays active only while Reward_Display waits for the player to
            // confirm.
            Reward_SetRootActive(true);
            yield return StartCoroutine(Reward_Display(Language.GetText("UI_Store_BuySuccess"), good.GoodName, good.GoodTexture));
            Reward_SetRootActive(false);
        }

        GoodSlider.enabled = true;

        // When the player chose the gift box, the store hides and the gift box opens with MainUI
        // as its back target.
        if (ContinueStore)
        {
            GoodSlider.enabled = true;
            ReDraw();
        }
        else
        {
            GoodSlider.enabled = true;
            Hide();
            GiftBox.DisplayAndSetBack(MainUI);
        }
    }

    public void Btn_ContinueStore()
    {
        ContinueStore = true;
        View_BuySuccess.SetActive(false);
    }

    public void Btn_GotoGiftBox()
    {
        ContinueStore = false;
        View_BuySuccess.SetActive(false);
    }



    /// <summary>
    /// One parsed list entry; Price stays a string until SetState parses it.
    /// </summary>
    public struct GoodData
    {
        public string type;
        public string GoodID;
        public string Price;

        public GoodData(string t, string g, string p)
        {
            this.type = t;
            this.GoodID = g;
            this.Price = p;
        }
    }

    public void Reward_SetRootActive(bool isActive)
    {
        Reward_Root.SetActive(isActive);
    }

    /// <summary>
    /// Fills the window, then waits until it is deactivated, which Btn_Reward_CheckOk does.
    /// </summary>
    public IEnumerator Reward_Display(string title, string context, Sprite icon)
    {
        Reward_Window.SetActive(true);
        Reward_Text_Title.text = title;
        Reward_Text_Context.text = context;
        Reward_Image_Icon.sprite = icon;

        while (Reward_Window.activeInHierarchy)
        {
            yield return 0;
        }
    }

    public void Btn_Reward_CheckOk()
    {
        Reward_Window.SetActive(false);
    }
}
