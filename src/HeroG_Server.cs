/*
 * Wraps every server request of the game in a static API: each request method forwards its
 * arguments to Server_MainApi, calls Start on its own ServerEvent and returns that event, so a
 * coroutine can poll isWait until it clears. When the reply arrives, the matching ServerBack_*_OK
 * or *_Err method is called from outside and settles the event through GetCallback; on success it
 * writes the results into HeroG_Process or MainData. A successful login starts LoginProcess, a
 * coroutine that chains further requests one after another. ServerEvent tracks one request's state
 * and turns any request older than TimeOut seconds into "TimeOut", relinking the connection.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Prime31;

public class HeroG_Server : MonoBehaviour
{
    /// <summary>
    /// Read through the static StoreApp property, which goes through main, so it can only be used
    /// once Awake has run on the scene instance.
    /// </summary>
    public inAppPurchase _StoreApp = null;
    /// <summary>
    /// Set in Awake; the static members that reach StoreApp or start LoginProcess depend on it.
    /// </summary>
    private static HeroG_Server main;

    //-------------------------------------
    public static float TimeOut = 20;
    /// <summary>
    /// One shared event per request kind: calling a request again restarts the same object, so two
    /// overlapping requests of one kind share one state, and the first reply settles both.
    /// </summary>
    public static ServerEvent Event_CreateAccont = new ServerEvent();
    public static ServerEvent Event_Login = new ServerEvent();
    public static ServerEvent Event_GetGem = new ServerEvent();
    public static ServerEvent Event_SetGem = new ServerEvent();
    public static ServerEvent Event_HelloServer = new ServerEvent();
    public static ServerEvent Event_UploadData = new ServerEvent();
    public static ServerEvent Event_GetTransCode = new ServerEvent();
    public static ServerEvent Event_UseTransCode = new ServerEvent();
    public static ServerEvent Event_SaveStageUnlock = new ServerEvent();
    public static ServerEvent Event_GetStageUnlock = new ServerEvent();
    public static ServerEvent Event_GetTcv = new ServerEvent();
    public static ServerEvent Event_ChangeMail = new ServerEvent();
    public static ServerEvent Event_GetMail = new ServerEvent();
    public static ServerEvent Event_GetAppVersion = new ServerEvent();
    public static ServerEvent Event_CheckLock = new ServerEvent();
    public static ServerEvent Event_SetLock = new ServerEvent();
    public static ServerEvent Event_PlatformAndIMEI = new ServerEvent();
    public static ServerEvent Event_GetStoreLS = new ServerEvent();
    public static ServerEvent Event_HeroG_Store = new ServerEvent();
    public static ServerEvent Event_GetGift = new ServerEvent();
    public static ServerEvent Event_ReceiveGift = new ServerEvent();
    public static ServerEvent Event_CheckStoreItem = new ServerEvent();
    public static ServerEvent Event_HeorGEvent = new ServerEvent();
    public static ServerEvent Event_IAP_Gem = new ServerEvent();
    public static ServerEvent Event_IAP_Sul = new ServerEvent();

    /// <summary>
    /// Set by Login, and cleared by ServerBack_Login_Err or by LoginProcess once its platform step
    /// is done.
    /// </summary>
    private static bool _isRuningLoginProcess = false;

    /// <summary>
    /// Static initializers run in textual order, so this array must stay below the fields it lists
    /// or it would hold nulls; ServerBack_AllEvent_Err uses it to fail all 25 requests at once.
    /// </summary>
    private static ServerEvent[] Event_All = new ServerEvent[] { Event_CreateAccont, Event_Login, 
    Event_GetGem, Event_SetGem, Event_HelloServer, Event_UploadData,
    Event_GetTransCode, Event_UseTransCode, Event_SaveStageUnlock, Event_GetStageUnlock,
    Event_GetTcv, Event_ChangeMail, Event_GetMail, Event_GetAppVersion, Event_CheckLock,
    Event_SetLock, Event_PlatformAndIMEI, Event_GetStoreLS, Event_GetGift, Event_CheckStoreItem,
    Event_IAP_Sul,Event_IAP_Gem, Event_HeorGEvent, Event_ReceiveGift, Event_HeroG_Store
    };
    //-------------------------------------
    public static bool isLogin = false;
    /// <summary>
    /// Remembers the mail passed to SendTransfreCode, since ServerBack_UseTransfreCode_OK only
    /// receives key, xml and tcv and needs this mail to finish the transfer.
    /// </summary>
    private static string Data_TransfreMail = string.Empty;

    #region Functions
    private static inAppPurchase StoreApp
    {
        get { return main._StoreApp; }
    }

    private static Server_MainApi API
    {
        get { return Server_MainApi.MainServer; }
    }

    /// <summary>
    /// True only while the login chain runs and the login request itself has not timed out; it
    /// turns false before LoginProcess uploads data or fetches gems, so waiting on it does not
    /// cover those last steps.
    /// </summary>
    public static bool isRuningLoginProcess
    {
        get { return _isRuningLoginProcess && !Event_Login.isTimeOut; }
    }

    private static string Mail
    {
        get { return HeroG_Process.HeroMail; }
    }
    private static string Key
    {
        get { return HeroG_Process.HeroKey; }
    }

    public static bool isConnect
    {
        get
        {
            // Without a Server_MainApi instance there is no link to report.
            if (API == null) return false;
            return API.isLink;
        }
    }

    /// <summary>
    /// The transfer code as stored in HeroG_Process, filled by ServerBack_GetTransfreCode_OK.
    /// </summary>
    public static string Data_TransfreCode
    {
        get { return HeroG_Process.TransfreCode; }
    }

    public static bool isReallyMail
    {
        get
        {
            if (Mail.Contains("@"))
            {
                string[] re = Mail.Split("@"[0]);
                return re[1] != "herog";
            }
            return false;
        }
    }

    /// <summary>
    /// Always "adrd" here, whatever the device; only SetPlatformAndIMEI picks "ios" on iPhone.
    /// </summary>
    private static string platform
    {
        get
        {
            return "adrd";
        }

    }
    #endregion

    #region #Start & Update
    void Awake()
    {
        main = this;
    }

    /// <summary>
    /// Started from ServerBack_Login_OK. Each step waits, a frame at a time, until its event stops
    /// waiting, whether it ended OK, with an error or by timeout, so a failed step does not stop
    /// the chain.
    /// </summary>
    static IEnumerator LoginProcess()
    {
        // 1.查詢道具列表
        StoreApp.QueryAllItem();
        // 2.取得交易紀錄
        ServerEvent se = GetMail();
        while (se.isWait) yield return 0;
        // 3.取得物品列表
        se = GetGift();
        while (se.isWait) yield return 0;
        // 4.取得解鎖列表
        se = GetStageUnlock();
        while (se.isWait) yield return 0;
        // Sent until ServerBack_SetPlatformAndIMEI_OK stores SetPlatform = 1; after that, later
        // logins skip this step.
        if (PlayerPrefs.GetInt("SetPlatform", 0) != 1)
        {
            se = SetPlatformAndIMEI(Key);
            while (se.isWait) yield return 0;
        }
        // Cleared here, before the upload and gem steps, which releases anyone waiting on
        // isRuningLoginProcess before those steps finish.
        _isRuningLoginProcess = false;
        // Only a save with a positive SaveVersion is uploaded.
        if (MainData.SaveVersion > 0)
        {
            // 上傳存檔
            se = UploadData();
            while (se.isWait) yield return 0;
        }
        // 取得幻晶
        se = GetGem();
    }

    #endregion

    #region Function
    public static void Relink()
    {
        API.Relink();
    }

    /// <summary>
    /// Sends the app version and platform; the new account's mail and key arrive through
    /// ServerBack_CreateAccont_OK.
    /// </summary>
    public static ServerEvent CreateAccont()
    {
        API.Account_Create(Application.version, platform);
        Event_CreateAccont.Start();
        return Event_CreateAccont;
    }

    /// <summary>
    /// Raises isRuningLoginProcess before sending, so callers see the chain as running from the
    /// start; the rest of the login work happens in LoginProcess after ServerBack_Login_OK.
    /// </summary>
    public static ServerEvent Login(string mail, string key)
    {
        _isRuningLoginProcess = true;
        API.Account_Login(mail, key);
        Event_Login.Start();
        return Event_Login;
    }

    public static ServerEvent GetGem()
    {
        // When not logged in, no request is sent and the event is returned in its last state, so a
        // caller polling it sees whatever the previous GetGem left.
        if (isLogin)
        {
            API.User_GetGem(Key);
            Event_GetGem.Start();
        }
        return Event_GetGem;
    }

    // 打招呼
    public static ServerEvent HelloServer()
    {
        API.User_HelloServer();
        Event_HelloServer.Start();
        return Event_HelloServer;
    }

    public static ServerEvent UploadData()
    {
        // Reuses MainData.DataString when it is present and only serializes the game data when it
        // is empty; the hero data is always serialized fresh.
        string DataXml = MainData.DataString; ;
        if (DataXml == string.Empty)
        {
            DataXml = new string(MainData.XmlData().GetData());
        }

        string HeroXml = new string(MainData.Hero.XmlData_Hero().GetData());

        return UploadData(Key, DataXml, HeroXml);
    }

    public static ServerEvent UploadData(string key, string gameData, string heroData)
    {
        API.User_SetData(key, gameData, heroData);
        Event_UploadData.Start();
        return Event_UploadData;
    }

    // 交易碼相關
    public static ServerEvent GetTransfreCode()
    {
        // The code comes back through ServerBack_GetTransfreCode_OK into
        // HeroG_Process.TransfreCode.
        API.Code_GetTransfreCode(Key, Mail);
        Event_GetTransCode.Start();
        return Event_GetTransCode;
    }

    public static ServerEvent SendTransfreCode(string code, string mail)
    {
        // Kept for ServerBack_UseTransfreCode_OK, which finishes the transfer with this mail.
        Data_TransfreMail = mail;
        API.Code_UseTransfreCode(code, mail);
        Event_UseTransCode.Start();
        return Event_UseTransCode;
    }

    public static ServerEvent SaveStageUnlock(string packa)
    {
        // Stamps the request with the current local time from GetDateKey.
        return SaveStageUnlock(packa, GetDateKey());
    }

    public static ServerEvent SaveStageUnlock(string packa, string dateKey)
    {
        API.User_SaveStageUnlock(Key, packa);
        // The date key is not sent; it is kept on Msg, which Start leaves untouched, so the caller
        // can read it back from the returned event.
        Event_SaveStageUnlock.Msg = dateKey;
        Event_SaveStageUnlock.Start();
        return Event_SaveStageUnlock;
    }

    public static ServerEvent GetStageUnlock()
    {
        API.User_GetStageUnlock(Key);
        Event_GetStageUnlock.Start();
        return Event_GetStageUnlock;
    }

    public static ServerEvent GetTcv()
    {
        // The server's version string comes back on this event's Msg.
        API.Code_GetTransfreCodeVer(Key);
        Event_GetTcv.Start();
        return Event_GetTcv;
    }

    // 信箱相關
    public static ServerEvent ChangeMail(string newMail)
    {
        API.Account_ChangeMail(Mail, newMail, Key);
        Event_ChangeMail.Start();
        return Event_ChangeMail;
    }

    public static ServerEvent GetMail()
    {
        API.User_GetMail(Key);
        Event_GetMail.Start();
        return Event_GetMail;
    }

    public static ServerEvent GetAppVersion()
    {
        API.Data_GetVerIsNew(Application.version, platform);
        Event_GetAppVersion.Start();
        return Event_GetAppVersion;
    }

    public static ServerEvent CheckDeviceLock(string mail, string IMEI)
    {
        // Empty values are sent as the literal "NULL".
        if (mail == string.Empty) mail = "NULL";
        if (IMEI == string.Empty) IMEI = "NULL";
        API.Account_GetMailStatus(mail, IMEI);
        Event_CheckLock.Start();
        if (Application.isEditor) Debug.Log("CheckDivice");
        return Event_CheckLock;
    }

    public static ServerEvent LockCheater(string mail, string IMEI)
    {
        // Only the mail gets the "NULL" substitute; the IMEI is passed as given and goes first to
        // the API.
        if (mail == string.Empty) mail = "NULL";
        API.Account_ChangeIsLock(IMEI, mail);
        Event_SetLock.Start();
        return Event_SetLock;
    }

    public static ServerEvent SetPlatformAndIMEI(string playerKey)
    {
        // A local variable that hides the platform property, so this call alone reports "ios" on
        // iPhone builds.
        string platform = "adrd";
        if (Application.platform == RuntimePlatform.IPhonePlayer) platform = "ios";

        API.Account_SetIDAndP(playerKey, SystemInfo.deviceUniqueIdentifier, platform);
        Event_PlatformAndIMEI.Start();
        return Event_PlatformAndIMEI;
    }
    // 商店相關
    public static ServerEvent GetStoreLs()
    {
        // The store list comes back on this event's Msg.
        API.User_GetStoreItem(platform);
        Event_GetStoreLS.Start();
        return Event_GetStoreLS;
    }
    // 檢查是否能購買道具
    public static ServerEvent CheckStoreItem(string itemTyp, string itemID)
    {
        // The price comes back on this event's Msg.
        API.User_ConfirmItemCanBuy(itemTyp, itemID, platform);
        Event_CheckStoreItem.Start();
        return Event_CheckStoreItem;
    }
    // 使用幻晶購買
    public static ServerEvent HeroG_Store_BuyItem(string ItemID)
    {
        // The gem balance is read again by ServerBack_HeroG_Store_BuyItem_OK after the reply.
        API.User_HeroG_Store(Key, "NULL", platform, "NULL", ItemID);
        Event_HeroG_Store.Start();
        return Event_HeroG_Store;
    }
    // 禮物相關
    public static ServerEvent GetGift()
    {
        API.User_GetGift(Key);
        Event_GetGift.Start();
        return Event_GetGift;
    }

    /// <summary>
    /// Sends an acknowledgement only; no event is started, so there is nothing to wait on.
    /// </summary>
    public static void ReplyGift(string giftID)
    {
        API.User_ReplyGetGiftOK(Key, giftID);
    }

    public static ServerEvent ReceiveGift(string giftID)
    {
        API.User_ReceiveGiftItemOK(Key, giftID);
        Event_ReceiveGift.Start();
        return Event_ReceiveGift;
    }

    // 其他相關
    public static ServerEvent SendEvent(string EventID)
    {
        // On success, ServerBack_SendEvent_OK logs any gem gain, refreshes the gems and saves.
        API.User_EventEnd(Key, EventID);
        Event_HeorGEvent.Start();
        return Event_HeorGEvent;
    }

    // 儲值相關
    public static ServerEvent IAP_Gem(string purchaseData, string signature)
    {
        // Passes the purchase data and signature to the server unchanged; ServerBack_IAP_Gem_OK or
        // _Err then consumes the item in the store.
        API.User_IAP_Gem(
            Key,
            platform,
            purchaseData,
            signature);
        Event_IAP_Gem.Start();
        return Event_IAP_Gem;
    }

    public static ServerEvent IAP_SUL(string purchaseData, string signature)
    {
        API.User_IAP_SUL(
            Key,
            "NULL",
            platform,
            "NULL",
            purchaseData,
            signature);
        Event_IAP_Sul.Start();
        return Event_IAP_Sul;
    }
    #endregion

    #region GetServerBack
    public static void ServerBack_CreateAccont_OK(string mail, string key)
    {
        // A reply that arrives after the timeout makes GetCallback return false, so the new key
        // and mail are not stored.
        if (!Event_CreateAccont.GetCallback()) return;

        HeroG_Process.HeroKey = key;
        HeroG_Process.HeroMail = mail;
    }
    public static void ServerBack_Login_OK()
    {
        if (!Event_Login.GetCallback()) return;

        isLogin = true;
        // Runs the coroutine on main, so the scene instance must be awake.
        main.StartCoroutine(LoginProcess());
    }
    public static void ServerBack_GetGem_OK(string gemCount)
    {
        if (!Event_GetGem.GetCallback()) return;

        int g = 0;
        // A non-numeric count leaves the stored gems unchanged.
        if (int.TryParse(gemCount, out g))
        {
            MainData.SetGem(g);
        }
    }
    public static void ServerBack_HelloServer_OK()
    {
        if (!Event_HelloServer.GetCallback()) return;
    }
    public static void ServerBack_UploadData_OK()
    {
        if (!Event_UploadData.GetCallback()) return;

    }
    public static void ServerBack_GetTransfreCode_OK(string code)
    {
        if (!Event_GetTransCode.GetCallback()) return;

        HeroG_Process.TransfreCode = code;
    }
    public static void ServerBack_UseTransfreCode_OK(string key, string xml, string tcv)
    {
        if (!Event_UseTransCode.GetCallback()) return;

        // Uses the mail stored by SendTransfreCode.
        HeroG_Process.UseTransfreCode(key, Data_TransfreMail, xml, tcv);
    }
    public static void ServerBack_SaveStageUnlock_OK()
    {
        if (!Event_SaveStageUnlock.GetCallback()) return;
    }
    public static void ServerBack_GetStageUnlock_OK(string stageLs)
    {
        // Applied before the callback check, so the unlock list is merged even if the request had
        // already timed out.
        MainData.AddCompetence(stageLs);
        if (!Event_GetStageUnlock.GetCallback()) return;
    }
    public static void ServerBack_GetTcv_OK(string tcv)
    {
        // Msg is filled before GetCallback, so the server's version can be read on the event even
        // after a timeout.
        Event_GetTcv.Msg = tcv;
        if (!Event_GetTcv.GetCallback()) return;

    }
    public static void ServerBack_ChangeMail_OK()
    {
        if (!Event_ChangeMail.GetCallback()) return;

    }
    public static void ServerBack_GetMail_OK(string bulkMail, string mail)
    {
        if (!Event_GetMail.GetCallback()) return;
        // Confirms receipt to the server and saves, but only when the request did not time out.
        API.ReplyGetMailOK(Key, bulkMail, mail);
        MainData.SaveXml();
    }
    public static void ServerBack_GetAppVersion_OK()
    {
        if (!Event_GetAppVersion.GetCallback()) return;
    }
    public static void ServerBack_CheckDeviceLock_OK()
    {
        if (Application.isEditor) Debug.Log("CheckDiviceOK");
        if (!Event_CheckLock.GetCallback()) return;
    }
    public static void ServerBack_LockCheater_OK()
    {
        if (!Event_SetLock.GetCallback()) return;
    }
    public static void ServerBack_SetPlatformAndIMEI_OK()
    {
        // Stored whether or not the request timed out, so LoginProcess skips this step on later
        // logins.
        PlayerPrefs.SetInt("SetPlatform", 1);
        if (!Event_PlatformAndIMEI.GetCallback()) return;
    }
    public static void ServerBack_GetStoreLs_OK(string GetList)
    {
        Event_GetStoreLS.Msg = GetList;
        if (!Event_GetStoreLS.GetCallback()) return;
    }

    public static void ServerBack_HeroG_Store_BuyItem_OK()
    {
        // Refreshes the gem balance even when the purchase request had timed out.
        GetGem();
        if (!Event_HeroG_Store.GetCallback()) return;
    }
    public static void ServerBack_CheckStoreItem_OK(string price)
    {
        Event_CheckStoreItem.Msg = price;
        if (!Event_CheckStoreItem.GetCallback()) return;
    }
    public static void ServerBack_GetGift_OK()
    {
        // Saves before the callback check, so the save happens even after a timeout.
        MainData.SaveXml();
        if (!Event_GetGift.GetCallback()) return;
    }

    public static void ServerBack_ReceiveGift_OK()
    {
        if (!Event_ReceiveGift.GetCallback()) return;
    }

    public static void ServerBack_SendEvent_OK(int addgem)
    {
        // Only a positive gain is logged to InformationCollectionSystem.
        if (addgem > 0)
            InformationCollectionSystem.Collection("GetGem", addgem);
        GetGem();
        MainData.SaveXml(0.25f, false);
        if (!Event_HeorGEvent.GetCallback()) return;
    }

    public static void ServerBack_IAP_Gem_OK(string itemID, int addgem)
    {
        if (addgem > 0) InformationCollectionSystem.Collection("GetGem", addgem);
        // The item is consumed and the store manager is told of the purchase before the callback
        // check, so both happen even for a reply that comes after the timeout.
        StoreApp.ConsumeItem(itemID);
        HeroG_StoreManager.OnStoreItemBuySuceess(itemID);

        GetGem();
        MainData.SaveXml(0.25f, false);
        if (!Event_IAP_Gem.GetCallback())
        {
            return;
        }
    }
    public static void ServerBack_IAP_SUL_OK(string itemID)
    {
        StoreApp.ConsumeItem(itemID);
        HeroG_StoreManager.OnStoreItemBuySuceess(itemID);
        if (!Event_IAP_Sul.GetCallback())
        {
            return;
        }
    }

    #endregion

    #region GetServerBackErr
    public static void ServerBack_AllEvent_Err(string errData)
    {
        // Settles every event with the same error. Events that are not waiting are overwritten
        // too, unless their state is "TimeOut".
        foreach (ServerEvent se in Event_All)
            se.GetCallback(errData);
    }
    public static void ServerBack_CreateAccont_Err(string errData)
    {
        Event_CreateAccont.GetCallback(errData);
    }
    public static void ServerBack_Login_Err(string errData)
    {
        // Clearing the flag lets code waiting on isRuningLoginProcess stop.
        _isRuningLoginProcess = false;
        Event_Login.GetCallback(errData);
    }
    public static void ServerBack_GetGem_Err(string errData)
    {
        Event_GetGem.GetCallback(errData);
    }
    public static void ServerBack_HelloServer_Err(string errData)
    {
        Event_HelloServer.GetCallback(errData);
    }
    public static void ServerBack_UploadData_Err(string errData)
    {
        Event_UploadData.GetCallback(errData);
    }
    public static void ServerBack_GetTransfreCode_Err(string errData)
    {
        Event_GetTransCode.GetCallback(errData);
    }
    public static void ServerBack_UseTransfreCode_Err(string errData)
    {
        Event_UseTransCode.GetCallback(errData);
    }
    public static void ServerBack_SaveStageUnlock_Err(string errData)
    {
        Event_SaveStageUnlock.GetCallback(errData);
    }
    public static void ServerBack_GetStageUnlock_Err(string errData)
    {
        Event_GetStageUnlock.GetCallback(errData);
    }
    public static void ServerBack_GetTcv_Err(string errData)
    {
        Event_GetTcv.GetCallback(errData);
    }
    public static void ServerBack_ChangeMail_Err(string errData)
    {
        Event_ChangeMail.GetCallback(errData);
    }
    public static void ServerBack_GetMail_Err(string errData)
    {
        Event_GetMail.GetCallback(errData);
    }
    public static void ServerBack_GetAppVersion_Err(string errData)
    {
        Event_GetAppVersion.GetCallback(errData);
    }
    public static void ServerBack_CheckDeviceLock_Err(string errData)
    {
        Event_CheckLock.GetCallback(errData);
        if (Application.isEditor) Debug.Log("CheckDiviceErr:" + errData);
    }
    public static void ServerBack_LockCheater_Err(string errData)
    {
        Event_SetLock.GetCallback(errData);
    }
    public static void ServerBack_SetPlatformAndIMEI_Err(string errData)
    {
        Event_PlatformAndIMEI.GetCallback(errData);
    }
    public static void ServerBack_GetStoreLs_Err(string errData)
    {
        Event_GetStoreLS.GetCallback(errData);
    }

    public static void ServerBack_HeroG_Store_BuyItem_Err(string errData)
    {
        Event_HeroG_Store.GetCallback(errData);
    }
    public static void ServerBack_CheckStoreItem_Err(string errData)
    {
        Event_CheckStoreItem.GetCallback(errData);
    }
    public static void ServerBack_GetGift_Err(string errData)
    {
        Event_GetGift.GetCallback(errData);
    }
    public static void ServerBack_ReceiveGift_Err(string errData)
    {
        Event_ReceiveGift.GetCallback(errData);
    }
    public static void ServerBack_SendEvent_Err(string errData)
    {
        Event_HeorGEvent.GetCallback(errData);
    }
    public static void ServerBack_IAP_Gem_Err(string errData, string itemID)
    {
        // The item is consumed in the store even when the check fails, unless no id came back.
        if (itemID != string.Empty) StoreApp.ConsumeItem(itemID);
        Event_IAP_Gem.GetCallback(errData);
    }
    public static void ServerBack_IAP_SUL_Err(string errData, string itemID)
    {
        if (itemID != string.Empty) StoreApp.ConsumeItem(itemID);
        Event_IAP_Sul.GetCallback(errData);
    }
    #endregion

    #region Func_static
    /// <summary>
    /// Builds a local-time key: the year, then month, day, hour, minute and second as two digits
    /// each, with a leading zero below 10. So month 3, day 7, hour 9, minute 5, second 2 add
    /// "0307090502" after the year.
    /// </summary>
    private static string GetDateKey()
    {
        System.DateTime dateTime = System.DateTime.Now;
        string stageUnlockKey = dateTime.Year + "";
        string m = dateTime.Month < 10 ? "0" + dateTime.Month : dateTime.Month + "";
        string d = dateTime.Day < 10 ? "0" + dateTime.Day : dateTime.Day + "";
        string h = dateTime.Hour < 10 ? "0" + dateTime.Hour : dateTime.Hour + "";
        string mi = dateTime.Minute < 10 ? "0" + dateTime.Minute : dateTime.Minute + "";
        string s = dateTime.Second < 10 ? "0" + dateTime.Second : dateTime.Second + "";
        stageUnlockKey += m + d + h + mi + s;
        return stageUnlockKey;
    }
    #endregion

}

/// <summary>
/// Tracks one request: Start sets State to "Wait", GetCallback writes "OK" or the server's error
/// code, and CheckTimeOut writes "TimeOut" once TimeOut seconds pass without a reply.
/// </summary>
public class ServerEvent
{
    public float StartTime;
    private bool _isWait = false;
    public string State = string.Empty;
    public string Msg = string.Empty;

    /// <summary>
    /// True only after a successful reply; "Wait", "TimeOut" and error codes all read false.
    /// </summary>
    public bool isOK
    {
        get { return State == "OK"; }
    }
    public void Start()
    {
        StartTime = Time.unscaledTime;
        _isWait = true;
        State = "Wait";
    }
    public bool GetCallback()
    {
        return GetCallback("OK");
    }
    /// <summary>
    /// A reply after the timeout keeps State as "TimeOut" and returns false; either way the event
    /// stops waiting. Example: a request started at 5 s and answered at 26 s with TimeOut 20 gives
    /// 21 &gt; 20, so the OK is ignored.
    /// </summary>
    public bool GetCallback(string state)
    {
        if (!isTimeOut)
            State = state;
        _isWait = false;
        return State == "OK";
    }
    public bool isTimeOut
    {
        get { return CheckTimeOut(); }
    }
    public bool isWait
    {
        get
        {
            // Polling isWait is what triggers the timeout check, so the Relink inside CheckTimeOut
            // runs on the first poll after expiry.
            CheckTimeOut();
            return _isWait;
        }
    }

    /// <summary>
    /// Relinks only once per expiry, because it clears _isWait and later calls take the first
    /// branch, which just reports whether the last outcome was "TimeOut".
    /// </summary>
    bool CheckTimeOut()
    {
        if (!_isWait) return State == "TimeOut";
        bool re = Time.unscaledTime - StartTime > HeroG_Server.TimeOut;
        if (re)
        {
            HeroG_Server.Relink();
            State = "TimeOut";
            _isWait = false;
        }
        return re;
    }
}
