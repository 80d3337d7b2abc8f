/*
 * Builds and sends user requests. Each message is E(command code), then ':', then E of a field
 * list written as name>value pairs separated by ';'. The only half-width ':' in the text is
 * therefore the joiner. Methods other than JSONToXML return nothing; replies arrive later through
 * the callback that Server_Link.Read feeds.
 */
using UnityEngine;
using LitJson;

public class Server_User : Server_Modle
{

    /// <summary>
    /// Hello and time requests carry only the encoded command code, with no ':' and no fields.
    /// </summary>
    public void HelloServer()
    {
        server_Write(E("T_Hi"));
    }
    public void GetNowTime()
    {
        server_Write(E("T_T"));
    }
    public void GetGameVer(string InKey)
    {
        server_Write(E("CZ7c") + ":" + E("Key>" + InKey));
    }
    public void GetGem(string InKey)
    {
        server_Write(E("BZ8b") + ":" + E("Key>" + InKey));
    }
    public void SetGem(string InKey,string InValue, string InID,string InContent)
    {
        server_Write(E("BI8b") + ":" + E("Key>" + InKey+";Gem>"+InValue+";ID>"+InID + ";Con>" + InContent));
    }
    /// <summary>
    /// User_Data converts the XML and hero data to JSON before they go into the Data and Hero
    /// fields, and the whole field list is encoded as one part.
    /// </summary>
    public void SetData(string InKey, string InXML, string InHeroG)
    {
        User_Data UD = new User_Data();

        string value = UD.XMLToJSON(InXML);
        string heroG = UD.HeroToJSON(InHeroG);
        server_Write(E("DZ6d") + ":" + E("Key>" + InKey + ";Data>" + value + ";Hero>" + heroG));
    }
    public void GetMail(string InKey)
    {
        server_Write(E("EZ5e") + ":" + E("Key>" + InKey));
    }

    public void ReplyGetMailOK(string InKey, string BM, string M)
    {
        server_Write(E("EI5e")+":"+E("Key>" + InKey + ";BM>"+BM+";M>"+M));
    }

    public void SaveStageUnlock(string InKey, string InUnlockID)
    {
        server_Write(E("GZ3g") + ":" + E("Key>" + InKey + ";Stage>" + InUnlockID));
    }
    public void GetStageUnlock(string InKey)
    {
        server_Write(E("GI3g") + ":" + E("Key>" + InKey));
    }
    public void GetTransfreCodeVer(string InKey)
    {
        server_Write(E("HZ2h") + ":" + E("Key>" + InKey));
    }

    /// <summary>
    /// Purchase data and signature are passed unchanged, alongside the recipients, platform and
    /// content fields.
    /// </summary>
    public void IAP_SUL(string InKey, string InRecipients, string InPlatform, string InContent, string InPurchaseData, string InSignature)
    {
        //送郵件的Key>accID&to&platform&content
        server_Write(E("GO3g") + ":" + E("Key>" + InKey + ";To>" + InRecipients + ";P>" + InPlatform+ ";Con>" + InContent + ";PD>" + InPurchaseData + ";S>" + InSignature));

    }

    public void IAP_Gem(string InKey, string InPlatform, string InPurchaseData, string InSignature)
    {
        server_Write(E("BO8b") + ":" + E("Key>" + InKey + ";P>" + InPlatform + ";PD>" + InPurchaseData + ";S>" + InSignature));
    }

    //主機商店
    public void HeroG_Store(string InKey, string InRecipients, string InPlatform, string InContent, string InItemID)
    {
        //送郵件的Key>accID&to&platform&content
        server_Write(E("MZ7m") + ":" + E("Key>" + InKey + ";To>" + InRecipients + ";P>" + InPlatform + ";Con>" + InContent + ";Item>" + InItemID));

    }
    public void GetStoreItem(string InPlatform)
    {
        server_Write(E("MI7m") + ":" + E("P>"+InPlatform));
    }
    /// <summary>
    /// Like GetStoreItem, this request sends no Key field.
    /// </summary>
    public void ConfirmItemCanBuy(string InSort,string InItemID, string InPlatform)
    {
        server_Write(E("MO7m") + ":" + E("Sort>" + InSort +";Item>" + InItemID + ";P>" + InPlatform));
    }

    public void GetGift(string InKey)
    {
        server_Write(E("NZ6n") + ":" + E("Key>" + InKey));
    }
    public void ReplyGetGiftOK(string InKey, string G)
    {
        server_Write(E("NI6n") + ":" + E("Key>" + InKey + ";G>" + G));
    }
    public void ReceiveGiftItemOK(string InKey,string InGiftDateNum)
    {
        server_Write(E("NO6n") + ":" + E("Key>" + InKey + ";DateNum>" + InGiftDateNum));
    }

    public void EventEnd(string InKey,string InEventID)
    {
        server_Write(E("OZ5o") + ":" + E("Key>" + InKey + ";EID>" + InEventID));
    }

    /// <summary>
    /// Local conversion only; nothing is sent.
    /// </summary>
    public string JSONToXML(string InValue)
    {
        User_Data UD = new User_Data();
        return UD.JSONToXML(InValue);
    }
}
