/*
 * Describes one purchasable store product and runs its purchase as a coroutine that talks to the
 * game server and, for paid products, to an in-app purchase component. BuyItemCoro clears BuyState
 * and picks one of three flows by Process; each checks the product with the server, buys it, then
 * asks the server to grant it, yielding once per frame while each ServerEvent or purchase result
 * is pending. Each flow shows UI_Wait at its start, hides it before any UI_TopInfo message, waits
 * for that message to close, and hides it at the end if it is still shown. The outcome is left as
 * a string in BuyState for the caller to read after the coroutine ends, and subclasses override
 * Buyable, BuyBtnMsg and the BuySuccess reward step.
 */
using LitJson;
using System.Collections;
using System.Collections.Generic;
using System.Xml.XPath;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 商店商品
/// </summary>
public class UI_HeroG_StoreGood : MonoBehaviour
{
    /// <summary>
    /// 貨幣
    /// </summary>
    public enum Currency
    {
        Badge,
        Gem,
        Cash
    }
    /// <summary>
    /// Selects which purchase flow BuyItemCoro runs; the default set on Process is Gem.
    /// </summary>
    public enum StoreProcess
    {
        Item,//道具transaction
        Gem,//寶石
        Pass,//關卡解鎖
    }


    /// <summary>
    /// One line of reward feedback (title, text, icon) that BuySuccess overrides append to the list
    /// they are given.
    /// </summary>
    public class GoodRespond
    {
        public string title;
        public string context;
        public Sprite icon;

        public GoodRespond(string title_, string context_, Sprite icon_)
        {
            title = title_;
            context = context_;
            icon = icon_;
        }
    }



    public Sprite GoodTexture;
    public string GoodID;
    public int GoodPrice;
    public int GoodInfoKey;
    /// <summary>
    /// When set, this mail is handed to MailBoxSystem as soon as a purchase is accepted, before the
    /// grant request's result is known.
    /// </summary>
    public CustomMail GetMail;//猜道具mail

    private Button btn;
    /// <summary>
    /// Only the first character is sent to the server check, so "H" is sent as "H"; an empty string
    /// would throw when indexed.
    /// </summary>
    public string GoodType = "H";

    /// <summary>
    /// Name and description both read the entry at GoodInfoKey and differ only in the index
    /// argument, 0 for the name and 1 for the description.
    /// </summary>
    public string GoodName { get { return Language.GetText(GoodInfoKey, "@", 0); } }
    public string GoodInfo { get { return Language.GetText(GoodInfoKey, "@", 1); } }
    private string _BuyState = string.Empty;
    /// <summary>
    /// Read-only outcome of the last purchase: empty when nothing notable happened, "UpdateLs" when
    /// the product list should be reloaded, "Success_GetGift", "Success_GiftError", "DisplayReward"
    /// or "Err".
    /// </summary>
    public string BuyState
    {
        get
        {
            return _BuyState;
        }
    }
    public StoreProcess Process = StoreProcess.Gem;
    public string CashProductName;
    public Currency CurrencyType = Currency.Gem;
    /// <summary>
    /// Red when the current balance of the chosen currency is below GoodPrice, white otherwise;
    /// with 30 gems and a price of 50 the price shows red, and Cash prices are always white.
    /// </summary>
    public Color PriceColor
    {
        get
        {
            switch (CurrencyType)
            {
                case Currency.Gem:
                    return MainData.GetGem() >= GoodPrice ? Color.white : Color.red;
                case Currency.Badge:
                    return MainData.GetBadge() >= GoodPrice ? Color.white : Color.red;
                default:
                    return Color.white;
            }
        }
    }
    public virtual string BuyBtnMsg
    {
        get
        {
            return Language.GetText(10201);
        }
    }

    public virtual void OnBuyItemDown()
    {

    }
    /// <summary>
    /// Mirrors PriceColor: Gem and Badge goods need a balance of at least GoodPrice, and any other
    /// currency such as Cash counts as affordable.
    /// </summary>
    public virtual bool Buyable
    {
        get
        {
            switch (CurrencyType)
            {
                case Currency.Gem:
                    return MainData.GetGem() >= GoodPrice;
                case Currency.Badge:
                    return MainData.GetBadge() >= GoodPrice;
                default:
                    return true;
            }
        }
    }

    public List<UI_HeroG_StoreTag> Tags = new List<UI_HeroG_StoreTag>();
    /// <summary>
    /// Hook for subclasses to fill the response list with what the player received; the base
    /// version only yields one frame and adds nothing.
    /// </summary>
    protected virtual IEnumerator BuySuccess(List<GoodRespond> respondls)
    {
        yield return 0;
    }

    /// <summary>
    /// iap會造成暫停，暫存整個狀態，解除暫停後立即回復到原來狀態
    /// </summary>
    public IEnumerator BuyItemCoro(UI_HeroG_Store store, Prime31.inAppPurchase StroeApp)
    {
        // BuyState is cleared before dispatch so a result from an earlier purchase cannot leak
        // into this one; a Process value outside the three cases runs no flow.
        _BuyState = string.Empty;
        if (Process == StoreProcess.Item)
        {
            yield return StartCoroutine(Process_HeroG_Store());
        }
        else if (Process == StoreProcess.Gem)
        {
            yield return StartCoroutine(Process_StoreApp_Gem(StroeApp));
        }
        else if (Process == StoreProcess.Pass)
        {
            yield return StartCoroutine(Process_StoreApp_Pass(StroeApp));
        }
    }

    /// <summary>
    /// 1. 檢查server商品存貨與價格
    /// 2. 發送付費請求
    /// 3. 確認發送條件
    /// </summary>
    private IEnumerator Process_HeroG_Store()
    {
        _BuyState = string.Empty;
        UI_Wait.Display();
        // The server is asked about the product type and ID first; any purchase happens only if
        // this check returns OK.
        ServerEvent CheckItem = HeroG_Server.CheckStoreItem(GoodType[0] + "", GoodID);
        while (CheckItem.isWait)
        {
            yield return 0;
        }
        if (CheckItem.isOK)
        {
            // The server's reply is compared with the local price as text, so a GoodPrice of 50
            // must match "50" exactly; any mismatch stops the purchase and asks for a list reload.
            if (CheckItem.Msg != GoodPrice + "")
            {
                UI_TopInfo.Display(Language.GetText("UI_Store_PriceErr"));
                while (UI_TopInfo.isDisplay)
                {
                    yield return 0;
                }
                _BuyState = "UpdateLs";
            }
            else
            {
                // The item purchase is made only after the server has confirmed the same price the
                // player saw.
                CheckItem = HeroG_Server.HeroG_Store_BuyItem(GoodID);
                while (CheckItem.isWait)
                {
                    yield return 0;
                }
                if (CheckItem.isOK)//取得道具
                {
                    //增加系統郵件
                    if (GetMail != null)
                    {
                        MailBoxSystem.GetSystemMail(GetMail);
                    }
                    // Gifts are fetched only after a successful purchase; the purchase still
                    // counts as done if this fetch fails, which BuyState records as
                    // Success_GiftError.
                    CheckItem = HeroG_Server.GetGift();
                    while (CheckItem.isWait)
                    {
                        yield return 0;
                    }
                    if (CheckItem.isOK)
                    {
                        _BuyState = "Success_GetGift";
                    }
                    else
                    {
                        _BuyState = "Success_GiftError";
                    }
                }
                else //檢查失敗
                {
                    // Each failure branch hides the wait screen before showing its message so the
                    // message is not covered.
                    yield return StartCoroutine(UI_Wait.Hide());
                    switch (CheckItem.State)
                    {
                        case "TimeOut":
                            UI_TopInfo.Display(Language.GetText("Server_TimeOut"));
                            break;
                        case "M04":
                            UI_TopInfo.Display(Language.GetText("Server_M04"));
                            break;
                        case "M06":
                            UI_TopInfo.Display(Language.GetText("Server_M06"));
                            _BuyState = "UpdateLs";
                            break;
                        default:
                            // Codes without their own text show the generic store error with the
                            // raw state appended.
                            UI_TopInfo.Display(Language.GetText("Server_StoreErr") + CheckItem.State);
                            break;

                    }
                    while (UI_TopInfo.isDisplay)
                    {
                        yield return 0;
                    }
                }
            }
        }
        else
        {
            // The check failed; M23 and M24 ask for a list reload, while other states show no
            // message here and the wait loop below ends at once.
            yield return StartCoroutine(UI_Wait.Hide());
            switch (CheckItem.State)
            {
                case "M23":
                    UI_TopInfo.Display(Language.GetText("Server_M23"));
                    _BuyState = "UpdateLs";
                    break;
                case "M24":
                    UI_TopInfo.Display(Language.GetText("Server_M24"));
                    _BuyState = "UpdateLs";
                    break;
                case "TimeOut":
                    UI_TopInfo.Display(Language.GetText("Server_TimeOut"));
                    break;
            }
            while (UI_TopInfo.isDisplay)
            {
                yield return 0;
            }
        }
        // Success paths reach here with the wait screen still shown, so it is hidden once the flow
        // ends.
        if (UI_Wait.isDisplaying)
        {
            yield return StartCoroutine(UI_Wait.Hide());
        }
    }

    /// <summary>
    /// 1. 檢查server商品存貨與價格
    /// 2. 發送付費請求
    /// 3. 確認發送條件
    /// </summary>
    private IEnumerator Process_StoreApp_Gem(Prime31.inAppPurchase StroeApp)
    {
        _BuyState = string.Empty;
        UI_Wait.Display();
        ServerEvent CheckItem = HeroG_Server.CheckStoreItem(GoodType[0] + "", GoodID);
        while (CheckItem.isWait)
        {
            yield return 0;
        }
        if (CheckItem.isOK)
        {
            string id = GoodID;
            // Outside the product named "HeroG" a fixed product ID replaces GoodID for the store
            // purchase.
            if (Application.productName != "HeroG")
            {
                id = "money_100";
            }
            // The hero key is sent with the purchase so the result can be matched back to this
            // player.
            var buyItem = StroeApp.BuyItem(id, HeroG_Process.HeroKey);
            while (buyItem.isWait)
            {
                yield return 0;
            }
            if (buyItem.isOK)
            {
                // The player key returned by the purchase must decode to the current hero key;
                // otherwise nothing is granted and a verification message is shown.
                if (HeroCode.Decode(buyItem.PlayerKey) == HeroG_Process.HeroKey)
                {
                    //增加系統郵件
                    if (GetMail != null)
                    {
                        MailBoxSystem.GetSystemMail(GetMail);
                    }
                    // The purchase data and signature are passed to the server, which must accept
                    // them before the gems are treated as bought.
                    CheckItem = HeroG_Server.IAP_Gem(buyItem.purchaseData, buyItem.signature);
                    while (CheckItem.isWait)
                    {
                        yield return 0;
                    }
                    if (CheckItem.isOK)
                    {
                        // Gem purchases report DisplayReward instead of fetching gifts as the
                        // other two flows do.
                        _BuyState = "DisplayReward";
                    }
                    else
                    {
                        // Err is set first so every failed grant is marked, and only B26 overrides
                        // it with a list reload.
                        _BuyState = "Err";
                        yield return StartCoroutine(UI_Wait.Hide());
                        switch (CheckItem.State)
                        {
                            case "B23":
                                UI_TopInfo.Display(Language.GetText("Server_B23"));
                                break;
                            case "B24":
                                UI_TopInfo.Display(Language.GetText("Server_B24"));
                                break;
                            case "B26":
                                UI_TopInfo.Display(Language.GetText("Server_B26"));
                                _BuyState = "UpdateLs";
                                break;
                            case "TimeOut":
                                UI_TopInfo.Display(Language.GetText("Server_TimeOut"));
                                break;
                        }
                        while (UI_TopInfo.isDisplay)
                        {
                            yield return 0;
                        }
                    }
                }
                else
                {
                    yield return StartCoroutine(UI_Wait.Hide());
                    UI_TopInfo.Display(Language.GetText("Server_VerificationFailed"));
                    while (UI_TopInfo.isDisplay)
                    {
                        yield return 0;
                    }
                }
            }
            else
            {
                yield return StartCoroutine(UI_Wait.Hide());
                // A purchase error is shown to the player unless its code is "-1005", which closes
                // silently.
                if (buyItem.error != "-1005")
                {
                    UI_TopInfo.Display(buyItem.error);
                    while (UI_TopInfo.isDisplay)
                    {
                        yield return 0;
                    }
                }
            }
        }
        else
        {
            yield return StartCoroutine(UI_Wait.Hide());
            switch (CheckItem.State)
            {
                case "M23":
                    UI_TopInfo.Display(Language.GetText("Server_M23"));
                    _BuyState = "UpdateLs";
                    break;
                case "M24":
                    UI_TopInfo.Display(Language.GetText("Server_M24"));
                    _BuyState = "UpdateLs";
                    break;
                case "TimeOut":
                    UI_TopInfo.Display(Language.GetText("Server_TimeOut"));
                    break;
            }
            while (UI_TopInfo.isDisplay)
            {
                yield return 0;
            }
        }
        if (UI_Wait.isDisplaying)
        {
            yield return StartCoroutine(UI_Wait.Hide());
        }
    }

    /// <summary>
    /// 1. 檢查server商品存貨與價格
    /// 2. 發送付費請求
    /// 3. 確認發送條件
    /// </summary>
    private IEnumerator Process_StoreApp_Pass(Prime31.inAppPurchase StroeApp)
    {
        _BuyState = string.Empty;
        UI_Wait.Display();
        ServerEvent CheckItem = HeroG_Server.CheckStoreItem(GoodType[0] + "", GoodID);
        while (CheckItem.isWait)
        {
            yield return 0;
        }
        if (CheckItem.isOK)
        {
            string id = GoodID;
            // Same flow as the gem purchase up to the grant, but with a different fixed fallback
            // ID and a server call that is followed by a gift fetch.
            if (Application.productName != "HeroG")
            {
                id = "money_1";
            }
            var buyItem = StroeApp.BuyItem(id, HeroG_Process.HeroKey);
            while (buyItem.isWait)
            {
                yield return 0;
            }
            if (buyItem.isOK)
            {
                if (HeroCode.Decode(buyItem.PlayerKey) == HeroG_Process.HeroKey)
                {
                    //增加系統郵件
                    if (GetMail != null)
                    {
                        MailBoxSystem.GetSystemMail(GetMail);
                    }
                    // If the decoded player key does not match, this flow has no else branch, so
                    // it shows no message and only hides the wait screen at the end.
                    CheckItem = HeroG_Server.IAP_SUL(buyItem.purchaseData, buyItem.signature);
                    while (CheckItem.isWait)
                    {
                        yield return 0;
                    }
                    if (CheckItem.isOK)
                    {
                        // A pass grant that the server accepts is followed by a gift fetch, with
                        // the same two success states as the item flow.
                        CheckItem = HeroG_Server.GetGift();
                        while (CheckItem.isWait)
                        {
                            yield return 0;
                        }
                        if (CheckItem.isOK)
                        {
                            _BuyState = "Success_GetGift";
                        }
                        else
                        {
                            _BuyState = "Success_GiftError";
                        }
                    }
                    else
                    {
                        yield return StartCoroutine(UI_Wait.Hide());
                        
                        switch (CheckItem.State)
                        {
                            case "G03":
                                UI_TopInfo.Display(Language.GetText("Server_G03"));
                                break;
                            case "G04":
                                UI_TopInfo.Display(Language.GetText("Server_G04"));
                                break;
                            case "G06":
                                UI_TopInfo.Display(Language.GetText("Server_G06"));
                                _BuyState = "UpdateLs";
                                break;
                            case "TimeOut":
                                UI_TopInfo.Display(Language.GetText("Server_TimeOut"));
                                break;
                        }
                        while (UI_TopInfo.isDisplay)
                        {
                            yield return 0;
                        }
                    }
                }
            }
            else
            {
                yield return StartCoroutine(UI_Wait.Hide());
                if (buyItem.error != "-1005")
                {
                    UI_TopInfo.Display(buyItem.error);
                    while (UI_TopInfo.isDisplay)
                    {
                        yield return 0;
                    }
                }
            }
        }
        else
        {
            yield return StartCoroutine(UI_Wait.Hide());
            switch (CheckItem.State)
            {
                case "M23":
                    UI_TopInfo.Display(Language.GetText("Server_M23"));
                    _BuyState = "UpdateLs";
                    break;
                case "M24":
                    UI_TopInfo.Display(Language.GetText("Server_M24"));
                    _BuyState = "UpdateLs";
                    break;
                case "TimeOut":
                    UI_TopInfo.Display(Language.GetText("Server_TimeOut"));
                    break;
            }
            while (UI_TopInfo.isDisplay)
            {
                yield return 0;
            }
        }
        if (UI_Wait.isDisplaying)
        {
            yield return StartCoroutine(UI_Wait.Hide());
        }
    }
}
