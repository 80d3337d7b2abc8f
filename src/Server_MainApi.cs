/*
 * Central entry point for server traffic. Init registers this instance as the static MainServer
 * and adds a Server_Link and a Server_Callback to the same GameObject. Feature components for
 * accounts, users, transfer codes and data are added on demand, either through the Use_ methods or
 * by the first request that needs them. Each request method only forwards its arguments. Replies
 * come back later through Server_Link.Read into _callback rather than as return values;
 * User_JsonToXml is the one method that returns text.
 */
using UnityEngine;

public class Server_MainApi : MonoBehaviour
{
    /// <summary>
    /// Set by Init. Server_Link and Server_Modle reach the link and callback through it, so Init
    /// must run before any request or socket failure.
    /// </summary>
    public static Server_MainApi MainServer;

    Server_Link Server;
    Server_Callback Callback;
    Server_Account Acc;
    Server_User User;
    Server_TransfreCode HCode;

    Server_MainData HData;

    /// <summary>
    /// Looks up the Server_Link component on every call, so it throws when no Server_Link is on
    /// this GameObject.
    /// </summary>
    public bool isLink
    {
        get
        {
            return GetComponent<Server_Link>().isLink;
        }
    }
    
    public void Init()
    {
        MainServer = this;
        LinkServer();
    }
    /// <summary>
    /// Needs Server to exist and reuses that same component. It closes the old socket before
    /// InitLink, so a failed reconnect leaves isLink false.
    /// </summary>
    public void Relink()
    {
        Server.Close();
        Server.InitLink();
    }
    /// <summary>
    /// Closes the socket and destroys each held component among link, callback, account, user and
    /// transfer-code. It nulls their fields so LinkServer and the Use_ methods add fresh ones
    /// later. MainServer keeps pointing at this instance.
    /// </summary>
    public void Exit()
    {

        if (Server != null)
        {
            Server.Close();
            Destroy(gameObject.GetComponent<Server_Link>());
            Server = null;
        }
        if (Callback != null)
        {
            Destroy(gameObject.GetComponent<Server_Callback>());
            Callback = null;
        }
        if (Acc != null)
        {
            Destroy(gameObject.GetComponent<Server_Account>());
            Acc = null;
        }
        if (User != null)
        {
            Destroy(gameObject.GetComponent<Server_User>());
            User = null;
        }
        if (HCode != null)
        {
            Destroy(gameObject.GetComponent<Server_TransfreCode>());
            HCode = null;
        }
    }

    //server
    public Server_Link _server
    {
        // Null before LinkServer and after UnLinkServer or Exit. Server_Modle.server_Write
        // dereferences it directly.
        get
        {
            return Server;
        }
    }
    public Server_Callback _callback
    {
        get
        {
            return Callback;
        }
    }
    /// <summary>
    /// Each part is added only when missing, so calling this again while linked doesn't reconnect;
    /// Relink does that. A failed connect still leaves the component in place, with isLink false.
    /// </summary>
    public void LinkServer()
    {
        if (Server == null)
        {
            Server = gameObject.AddComponent<Server_Link>();
            Server.InitLink();
        }
        if (Callback == null)
        {
            Callback = gameObject.AddComponent<Server_Callback>();
        }
    }
    /// <summary>
    /// Unlike Exit, leaves the feature components in place. Requests made afterwards have no link
    /// to write to.
    /// </summary>
    public void UnLinkServer()
    {
        if (Server != null)
        {
            Server.Close();
            Destroy(gameObject.GetComponent<Server_Link>());
            Server = null;
        }
        if (Callback != null)
        {
            Destroy(gameObject.GetComponent<Server_Callback>());
            Callback = null;
        }
    }

    //account
    public void Use_Account(bool InHasUse)
    {
        // true reuses an existing Server_Account on this GameObject or adds one instead of a
        // second copy. false destroys it and clears the field. Use_User, Use_HCode and Use_HData
        // repeat this pattern for their own component types.
        if (InHasUse)
        {
            Acc = gameObject.GetComponent<Server_Account>();
            if (!Acc)
            {
                Acc = gameObject.AddComponent<Server_Account>();
            }
        }
        else
        {
            if (gameObject.GetComponent<Server_Account>())
            {
                Destroy(gameObject.GetComponent<Server_Account>());
            }
            Acc = null;
        }
    }
    /// <summary>
    /// Each account request first makes sure the component exists, then forwards the call. Nothing
    /// is returned here.
    /// </summary>
    public void Account_Create(string InVer, string InP)
    {
        if (Acc == null)
        {
            Use_Account(true);
        }
        Acc.Create(InVer, InP);
    }
    public void Account_Login(string InName, string InKey)
    {
        if (Acc == null)
        {
            Use_Account(true);
        }
        Acc.Login(InName, InKey);
    }
    public void Account_ChangeMail(string InOldMail, string InNewMail, string InKey)
    {
        if (Acc == null)
        {
            Use_Account(true);
        }
        Acc.ChangeMail(InOldMail, InNewMail, InKey);
    }
    public void Account_ChangeIsLock(string InID, string InMail)
    {
        if (Acc == null)
        {
            Use_Account(true);
        }
        Acc.ChangeIsLock(InID, InMail);
    }
    public void Account_SetIDAndP(string InKey, string InID, string InPlatform)
    {
        if (Acc == null)
        {
            Use_Account(true);
        }
        Acc.SetIDAndP(InKey, InID, InPlatform);
    }
    public void Account_GetMailStatus(string InMail, string InID)
    {
        if (Acc == null)
        {
            Use_Account(true);
        }
        Acc.GetMailStatus(InMail, InID);
    }
    //User
    public void Use_User(bool InHasUse)
    {
        if (InHasUse)
        {
            User = gameObject.GetComponent<Server_User>();
            if (!User)
            {
                User = gameObject.AddComponent<Server_User>();
            }
        }
        else
        {
            if (gameObject.GetComponent<Server_User>())
            {
                Destroy(gameObject.GetComponent<Server_User>());
            }
            User = null;
        }
    }
    /// <summary>
    /// The User_ methods all follow this add-if-missing-then-forward shape.
    /// </summary>
    public void User_GetGameVer(string InKey)
    {
        if (User == null)
        {
            Use_User(true);
        }
        User.GetGameVer(InKey);
    }
    public void User_GetGem(string InKey)
    {
        if (User == null)
        {
            Use_User(true);
        }
        User.GetGem(InKey);
    }

    /// <summary>
    /// Both IAP calls forward the store purchase data and signature unchanged, and Server_User
    /// packs them into one encoded message.
    /// </summary>
    public void User_IAP_SUL(string InKey, string InRecipients, string InPlatform, string InContent, string InPurchaseData, string InSignature)
    {
        if (User == null)
        {
            Use_User(true);
        }
        User.IAP_SUL(InKey, InRecipients, InPlatform, InContent, InPurchaseData, InSignature);
    }

    public void User_IAP_Gem(string InKey, string InPlatform, string InPurchaseData, string InSignature)
    {
        if (User == null)
        {
            Use_User(true);
        }
        User.IAP_Gem(InKey, InPlatform, InPurchaseData, InSignature);
    }

    public void User_HeroG_Store(string InKey, string InRecipients, string InPlatform, string InContent, string InItemID)
    {
        if (User == null)
        {
            Use_User(true);
        }
        User.HeroG_Store(InKey, InRecipients, InPlatform, InContent, InItemID);
    }
    public void User_GetStoreItem(string InPlatform)
    {
        if (User == null)
        {
            Use_User(true);
        }
        User.GetStoreItem(InPlatform);
    }
    public void User_ConfirmItemCanBuy(string InSort, string InItemID, string InPlatform)
    {
        if (User == null)
        {
            Use_User(true);
        }
        User.ConfirmItemCanBuy(InSort,InItemID, InPlatform);
    }

    public void User_GetGift(string InKey)
    {
        if (User == null)
        {
            Use_User(true);
        }
        User.GetGift(InKey);
    }
    public void User_ReplyGetGiftOK(string InKey,string InG)
    {
        if (User == null)
        {
            Use_User(true);
        }
        User.ReplyGetGiftOK(InKey, InG);
    }
    public void User_ReceiveGiftItemOK(string InKey, string InDateNum)
    {
        if (User == null)
        {
            Use_User(true);
        }
        User.ReceiveGiftItemOK(InKey, InDateNum);
    }

    public void User_EventEnd(string InKey, string InEventID)
    {
        if (User == null)
        {
            Use_User(true);
        }
        User.EventEnd(InKey, InEventID);
    }
   

    public void User_SetData(string InKey,string InData, string InHero)
    {
        if (User == null)
        {
            Use_User(true);
        }
        User.SetData(InKey, InData, InHero);
    }
    public void User_GetMail(string InKey)
    {
        if (User == null)
        {
            Use_User(true);
        }
        User.GetMail(InKey);
    }

    public void User_HelloServer()
    {
        if (User == null)
        {
            Use_User(true);
        }
        User.HelloServer();
    }
    public void User_GetNowTime()
    {
        if (User == null)
        {
            Use_User(true);
        }
        User.GetNowTime();
    }

	/// <summary>
	/// Runs locally through User_Data with no network traffic, yet still adds the Server_User
	/// component if it is missing.
	/// </summary>
	public string User_JsonToXml(string InJson)
	{
		if (User == null)
		{
			Use_User(true);
		}
		return User.JSONToXML(InJson);
	}

    public void User_SaveStageUnlock(string InKey, string InUnlockID)
    {
        if (User == null)
        {
            Use_User(true);
        }
        User.SaveStageUnlock(InKey, InUnlockID);
    }
    public void User_GetStageUnlock(string InKey)
    {
        if (User == null)
        {
            Use_User(true);
        }
        User.GetStageUnlock(InKey);
    }
    /// <summary>
    /// Despite the Code_ prefix, this request goes through Server_User, not Server_TransfreCode.
    /// </summary>
    public void Code_GetTransfreCodeVer(string InKey)
    {
        if (User == null)
        {
            Use_User(true);
        }
        User.GetTransfreCodeVer( InKey);
    }
    public void ReplyGetMailOK(string InKey,string bulkMail, string mail)
    {
        if (User == null)
        {
            Use_User(true);
        }
        User.ReplyGetMailOK(InKey, bulkMail, mail);
    }
    //TransfreCode
    public void Use_HCode(bool InHasUse)
    {
        if (InHasUse)
        {
            HCode = gameObject.GetComponent<Server_TransfreCode>();
            if (!HCode)
            {
                HCode = gameObject.AddComponent<Server_TransfreCode>();
            }
        }
        else
        {
            if (gameObject.GetComponent<Server_TransfreCode>())
            {
                Destroy(gameObject.GetComponent<Server_TransfreCode>());
            }
            HCode = null;
        }
    }
    /// <summary>
    /// Transfer-code requests go to Server_TransfreCode, which is added on first use.
    /// </summary>
    public void Code_GetTransfreCode(string InKey, string InMail)
    {
        if (HCode == null)
        {
            Use_HCode(true);
        }
        HCode.GetTransfreCode(InKey,InMail);
    }
    public void Code_UseTransfreCode(string InCode, string InMail)
    {
        if (HCode == null)
        {
            Use_HCode(true);
        }
        HCode.UseTransfreCode(InCode, InMail);
    }    
    /// <summary>
    /// Called by Server_Link after a failed read or write. The callback is told first, then the
    /// socket is closed and reopened at once by a blocking connect. Callback must exist.
    /// </summary>
    public void SocketMiss()
    {
        Callback.SocketMiss();
        Relink();
    }

    //ServerData
    public void Use_HData(bool InHasUse)
    {
        // Exit does not destroy this component, so it stays until Use_HData(false) is called.
        if (InHasUse)
        {
            HData = gameObject.GetComponent<Server_MainData>();
            if (!HData)
            {
                HData = gameObject.AddComponent<Server_MainData>();
            }
        }
        else
        {
            if (gameObject.GetComponent<Server_MainData>())
            {
                Destroy(gameObject.GetComponent<Server_MainData>());
            }
            HData = null;
        }
    }

    /// <summary>
    /// Both data requests add Server_MainData if it is missing, which then sends a version-check or
    /// a save message.
    /// </summary>
    public void Data_GetVerIsNew(string InVer, string InType)
    {
        if (HData == null)
        {
            Use_HData(true);
        }
        HData.GetVerIsNew(InVer, InType);
    }
    public void Data_ToServerSavr(string InTalk)
    {
        if (HData == null)
        {
            Use_HData(true);
        }
        HData.ToServerSave(InTalk);
    }
}
