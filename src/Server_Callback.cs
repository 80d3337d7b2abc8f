/*
 * Turns server text that arrives in arbitrary chunks into game callbacks. CallBack joins chunks
 * into '#'-terminated frames, keeping any unfinished tail in SaveTempData, and passes each
 * complete frame to GetValueAndDoing. GetValueAndDoing runs the frame through HeroCode.Decode and
 * routes it to Parse when it holds a code and payload separated by ':', or to OtherParse when it
 * is a bare code. The handler picked by either dispatcher parses its ';'-separated 'key>value'
 * payload if it has one, maps server error codes to shorter client codes, and forwards the result
 * to static receivers such as HeroG_Server, MailBoxSystem, GiftBoxSystem and UI_ServerMsg.
 * SaveTempData persists between calls, so chunks from one stream must reach the same instance in
 * the order received. SocketMiss is a separate public entry that reports through the same
 * catch-all error callback as the ZZZ reply.
 */
using LitJson;
using System;

public class Server_Callback : Server_Modle
{
    /// <summary>
    /// Separates a frame's code from its payload. GetValueAndDoing tests for it with IndexOf but
    /// splits on cut[0], so the two agree only while it stays a single character.
    /// </summary>
    string cut = ":";
    /// <summary>
    /// Tail of a frame whose terminating '#' has not arrived yet; empty means nothing is pending.
    /// CallBack appends to it and clears it once the next '#' completes the frame.
    /// </summary>
    string SaveTempData = string.Empty;
    /// <summary>
    /// Every piece before the last '#'-split piece is a finished frame. Example with an empty
    /// buffer: "AB#CD#E" dispatches "AB" and "CD" and buffers "E"; a following "F#" splits into "F"
    /// and "", so "EF" is dispatched and the empty last piece is passed on and dropped by
    /// GetValueAndDoing.
    /// </summary>
    public void CallBack(string InValue)
    {
        if(InValue.IndexOf("#") > -1)
        {
            string tempValue = string.Empty;
            // Split keeps empty pieces, so "A##B" yields "A", "" and "B", and a chunk ending in
            // '#' yields a trailing empty piece.
            string[] tempLs1 = InValue.Split('#');
            for(int i = 0 ; i < tempLs1.Length ; i++)
            {
                // A non-empty last piece has no '#' after it yet, so it is held instead of
                // dispatched. When the chunk ends in '#', the last piece is empty and falls
                // through to the empty check in GetValueAndDoing.
                if(i == tempLs1.Length-1 && tempLs1[i] != string.Empty)
                {
                    SaveTempData += tempLs1[i];
                    continue;
                }
                
                // Only the first piece of a chunk can find the buffer non-empty, because it is
                // cleared here. Joining restores a frame that was cut across two chunks, e.g.
                // buffer "E" plus piece "F" gives "EF".
                if(SaveTempData != string.Empty)
                {
                    tempValue = SaveTempData + tempLs1[i];
                    SaveTempData = string.Empty;
                }else
                {
                    tempValue = tempLs1[i];
                }
                GetValueAndDoing(tempValue);
            }
        }else
        {
            // A chunk with no '#' cannot complete a frame, so the whole chunk is appended and
            // nothing is dispatched. Several such chunks accumulate until one with '#' arrives.
            SaveTempData += InValue;
        }
    }
    
    void GetValueAndDoing(string Data)
    {
        // Empty frames come from a chunk ending in '#' or from consecutive '#' characters, and
        // they are dropped before decoding.
        if(Data == string.Empty)
            return;
            
        // The whole frame is decoded first, so the ':' test below runs on the decoded text. Each
        // side of the split then goes through D separately.
        Data = HeroCode.Decode(Data);
        
        if(Data.IndexOf(cut) > -1)
        {
            // Only the first two parts are used; any text after a second ':' is not passed to
            // Parse.
            string[] tempValue = Data.Split(cut[0]);
            Parse(D(tempValue[0]), D(tempValue[1]));
        }else
        {
            // A frame without ':' is treated as a bare reply code and goes through D before
            // matching.
            OtherParse(D(Data));
        }
    }

    //指令自定義________________________________________________________________________________________
    
    //需個別解析的指令
    void OtherParse(string Data)
    {
        // Each success code returns here, so the error chain below is skipped. In the numeric
        // codes listed here and below, a command's success reply ends in 1, and its errors share
        // the first two digits with a last digit of 2 or more. For example, 011 is login success
        // and 012 to 017 are login failures.
        switch(Data)
        {
        case "Hi":ServerFine();return;
        case "011":AccLoginOk();return;
        case "021":AccChangeMailOk();return;
        case "061":SetDataOk();return;
        case "111":SaveStageUnlockOk();return;
        case "161":AccChangeIsLockOk();return;
        case "171":AccSetIDAndPOk();return;
        case "191":AccGetMailStatusOk();return;
        case "201":HeroGStoreOk();return;
        case "251":ReceiveGiftItemOk();return;
        }
        
        // Each branch passes the raw code to a handler that maps it to a client error code. Codes
        // 042 to 045 match a branch with no body, so they are consumed without a handler call or
        // the "Other Type" log. ZZZ is the only non-numeric code in the chain, and anything
        // unmatched is only logged.
        if(Data == "002" || Data == "003" || Data == "004")AccCreateErr(Data);
        else if(Data == "012" || Data == "013" || Data == "014" || Data == "015" || Data == "016" || Data == "017")AccLoginErr(Data);
        else if(Data == "022" || Data == "023" || Data == "024")AccChangeMailErr(Data);
        else if(Data == "032" || Data == "033" || Data == "034")GetGemErr(Data);
        else if(Data == "042" || Data == "043" || Data == "044" || Data == "045")
        {
        }
        else if(Data == "052" || Data == "053" || Data == "054")GetGameVerErr(Data);
        else if(Data == "062" || Data == "063" || Data == "064")SetDataErr(Data);
        else if(Data == "072" || Data == "073" || Data == "074")GetMailErr(Data);
        else if(Data == "092" || Data == "093")GetTransfreCodeErr(Data);
        else if(Data == "102" || Data == "103" || Data == "104" || Data == "105" || Data == "106" || Data == "107")UseTransfreCodeErr(Data);
        else if(Data == "112" || Data == "113" || Data == "114")SaveStageUnlockErr(Data);
        else if(Data == "122" || Data == "123")GetStageUnlockErr(Data);
        else if(Data == "132" || Data == "133")GetTransfreCodeVerErr(Data);
        else if(Data == "142" || Data == "143" || Data == "144")GetVerIsNewErr(Data);
        else if(Data == "152" || Data == "155" || Data == "156")UserIAPGemErr(Data);
        else if(Data == "162")AccChangeIsLockErr(Data);
        else if(Data == "172" || Data == "173")AccSetIDAndPErr(Data);
        else if(Data == "182" || Data == "184" || Data == "186")UserIAPSULErr(Data);
        else if(Data == "192" || Data == "193" || Data == "194" || Data == "195" || Data == "196" || Data == "197")AccGetMailStatusErr(Data);
        else if(Data == "202" || Data == "204" || Data == "205" || Data == "206")HeroGStoreErr(Data);
        else if(Data == "212" || Data == "213")GetStoreItemErr(Data);
        else if(Data == "222" || Data == "223" || Data == "224")ConfirmItemCanBuyErr(Data);
        else if(Data == "232" || Data == "233" || Data == "234")UserGetGiftErr(Data);
        else if(Data == "242" || Data == "243" || Data == "244")ReplyGetGiftErr(Data);
        else if(Data == "252" || Data == "253" || Data == "254")ReceiveGiftItemErr(Data);
        else if(Data == "262" || Data == "263" || Data == "264" || Data == "265" || Data == "266" || Data == "267" || Data == "268")EventEndErr(Data);
        else if(Data == "ZZZ")InstructionErr();
        else UnityEngine.Debug.Log("!!Other Type:" + Data);
    }
    

    //有:指令的指令
    void Parse(string InType, string InValue)
    {
        // Codes reaching here came with a payload, which is passed on unparsed; each handler
        // applies its own payload format. T_T and SYS are the non-numeric codes, and 041 is
        // accepted with no action.
        switch(InType)
        {
        case "T_T":GetNowTime(InValue);break;
        case "SYS":SysTalk(InValue);break;
        case "001":AccCreateOk(InValue);break;
        case "051":GetGameVerOk(InValue);break;
        case "031":GetGemOk(InValue);break;
        case "091":GetTransfreCodeOk(InValue);break;
        case "071":GetMailOk(InValue);break;
        case "101":UseTransfreCodeOk(InValue);break;
        case "121":GetStageUnlockOk(InValue);break;
        case "131":GetTransfreCodeVerOk(InValue);break;
        case "041":break;
        case "141":GetVerIsNewOk(InValue);break;
        case "211":GetStoreItemOk(InValue);break;
        case "221":ConfirmItemCanBuyOk(InValue);break;
        case "231":UserGetGiftOk(InValue);break;
        case "151":UserIAPGemOk(InValue);break;
        case "181":UserIAPSULOk(InValue);break;
        case "261":EventEndOk(InValue);break;
        default:
            // 183, 184, 153 and 154 are error codes that still carry a payload, which the
            // verification handlers forward as an item ID. Unmatched codes are only logged.
            if(InType == "183" || InType == "184")UserIAPSULErr_VerificationErr(InType, InValue);
            else if(InType == "153" || InType == "154")UserIAPGemErr_VerificationErr(InType, InValue);
            else UnityEngine.Debug.Log("!!Other Type:" + InType);
            break;
        }
    }

    //_______________________________________________________________________________________
    void AccCreateOk(string InValue)
    {
        // Payload form is 'Mail>value;Key>value' in any order. A key that does not appear leaves
        // its value empty, and any other key is logged without stopping the loop.
        if(UnityEngine.Application.isEditor)UnityEngine.Debug.Log("AccCreateOk_Editor");
        string Mail = "";
        string Key = "";

        string[] tempLs = InValue.Split(';');
        for(int i = 0 ; i < tempLs.Length ; i ++)
        {
            string[] tempLs1 = tempLs[i].Split('>');
            // A segment without '>' makes tempLs1[1] throw, and nothing in this method catches it,
            // so ServerBack_CreateAccont_OK is then not called.
            if(tempLs1[0] == "Mail")Mail = tempLs1[1];
            else if(tempLs1[0] == "Key") Key = tempLs1[1];
            else UnityEngine.Debug.Log("ERR!!!!NO Type");
        }
        
        if(UnityEngine.Application.isEditor)UnityEngine.Debug.Log("Mail:" + Mail);
        if(UnityEngine.Application.isEditor)UnityEngine.Debug.Log("Key:" + Key);

        HeroG_Server.ServerBack_CreateAccont_OK(Mail,Key);
    }

    void AccCreateErr(string InValue)
    {
        // Each error mapper starts from a default code, which is kept when the server code has no
        // case, and otherwise replaces it with a shorter code; e.g. "003" becomes "A03". The other
        // ...Err methods below follow the same pattern.
        string Data = "ACE01";
        switch(InValue)
        {
            case "002":Data = "A02";break;
            case "003":Data = "A03";break;
            case "004":Data = "A04";break;
        }

        if(UnityEngine.Application.isEditor)UnityEngine.Debug.Log("AccCreateErr_Editor");
        HeroG_Server.ServerBack_CreateAccont_Err(Data);
    }

    void AccLoginOk()
    {
        if(UnityEngine.Application.isEditor)UnityEngine.Debug.Log("AccLoginOk_Editor");
        HeroG_Server.ServerBack_Login_OK();
    }

    void AccLoginErr(string Result)
    {
        string Data = "ALE01";
        switch(Result)
        {
            case "012":Data = "A12";break;
            case "013":Data = "A13";break;
            case "014":Data = "A14";break;
            case "015":Data = "A15";break;
            case "016":Data = "A16";break;
            case "017":Data = "A17";break;
        }

        if(UnityEngine.Application.isEditor)UnityEngine.Debug.Log("AccLoginErr_Editor");
        HeroG_Server.ServerBack_Login_Err(Data);
    } 
    
    void AccChangeMailOk()
    {
        if(UnityEngine.Application.isEditor)UnityEngine.Debug.Log("AccChangeMailOk");
        HeroG_Server.ServerBack_ChangeMail_OK();
    }
    
    void AccChangeMailErr(string Result)
    {
        string Data = "ACME01";
        switch(Result)
        {
            case "022":Data = "A22";break;
            case "023":Data = "A23";break;
            case "024":Data = "A24";break;
            case "025":Data = "A25";break;
        }

        if(UnityEngine.Application.isEditor)UnityEngine.Debug.Log("AccChangeMailErr");
        HeroG_Server.ServerBack_ChangeMail_Err(Data);
    } 
    
    void AccChangeIsLockOk()
    {
        HeroG_Server.ServerBack_LockCheater_OK();
    }
     
    void AccChangeIsLockErr(string Result)
    {
        // Result is not consulted; every lock-change failure is reported as J02.
        HeroG_Server.ServerBack_LockCheater_Err("J02");
    } 
    void AccSetIDAndPOk()
    {
        HeroG_Server.ServerBack_SetPlatformAndIMEI_OK();
    }
     
    void AccSetIDAndPErr(string Result)
    {
        string Data = "AGMSE";
        switch(Result)
        {
            case "172":Data = "K02";break;
            case "173":Data = "K03";break;
        }
        HeroG_Server.ServerBack_SetPlatformAndIMEI_Err(Data);
    } 
    void AccGetMailStatusOk()
    {
        HeroG_Server.ServerBack_CheckDeviceLock_OK();
    }
     
    void AccGetMailStatusErr(string Result)
    {
        string Data = "AGMSE";
        switch(Result)
        {
            case "192":Data = "L12";break;
            case "193":Data = "L13";break;
            case "194":Data = "L14";break;
            case "195":Data = "L15";break;
            case "196":Data = "L16";break;
            case "197":Data = "L17";break;
        }
        HeroG_Server.ServerBack_CheckDeviceLock_Err(Data);
    } 
    void GetGameVerOk(string Ver)
    {
        if(UnityEngine.Application.isEditor)UnityEngine.Debug.Log("GetGameVerOk_Editor");
    }
    
    void GetGameVerErr(string Result)
    {
        string Data = "GGVE01";
        switch(Result)
        {
            case "052":Data = "C02";break;
            case "053":Data = "C03";break;
            case "054":Data = "C04";break;
        }

        if(UnityEngine.Application.isEditor)UnityEngine.Debug.Log("GetGameVerErr_Editor" + Data);
    }
    
    void GetGemOk(string GemNum)
    {
        if(UnityEngine.Application.isEditor)UnityEngine.Debug.Log("GetGemOk_Editor");

        HeroG_Server.ServerBack_GetGem_OK(GemNum);
    }
    
    void GetGemErr(string Result)
    {
        string Data = "GGE01";
        switch(Result)
        {
            case "032":Data = "B02";break;
            case "033":Data = "B03";break;
            case "034":Data = "B04";break;
        }

        if(UnityEngine.Application.isEditor)UnityEngine.Debug.Log("GetGemErr _ " + Result + "_Editor");
        HeroG_Server.ServerBack_GetGem_Err(Data);
    }
    
    void SetDataOk()
    {
        if(UnityEngine.Application.isEditor)UnityEngine.Debug.Log("SetDataOk_Editor");
        HeroG_Server.ServerBack_UploadData_OK();
    }
    
    void SetDataErr(string Result)
    {
        string Data = "SDE01";
        switch(Result)
        {
            case "062":Data = "D12";break;
            case "063":Data = "D13";break;
            case "064":Data = "D14";break;
        }

        if(UnityEngine.Application.isEditor)UnityEngine.Debug.Log("SetDataErr_Editor" + Data);

        HeroG_Server.ServerBack_UploadData_Err(Data);
    }
    
    void GetMailOk(string InLs)
    {
        if(UnityEngine.Application.isEditor)UnityEngine.Debug.Log("GetMailOk_Editor");
        
        // Payload is ';'-separated 'key>value' entries. BM sets Mail and M sets Content. Any other
        // key's value is a '@'-separated list of mail records, each holding five '&'-separated
        // fields. For example, 'BM>x;M>y;L>a&b&c&d&e@f&g&h&i&j' delivers two records. The try
        // covers all of it, so a malformed entry ends in the catch below.
        try{
            string Mail = string.Empty;
            string Content = string.Empty;

            string[] tempLs = InLs.Split(';');
            for(int i = 0 ; i < tempLs.Length ; i ++)
            {
                string[] tempLs1 = tempLs[i].Split('>');
                if(tempLs1[0] == "BM")
                {
                    Mail = tempLs1[1];
                }else if(tempLs1[0] == "M")
                {
                    Content = tempLs1[1];
                }else
                {
                    string[] tempLs2 = tempLs1[1].Split('@');

                    for(int j = 0 ; j < tempLs2.Length ; j++)
                    { 
                        string[] tempLs3 = tempLs2[j].Split('&');
                        // A record with fewer than five fields throws here. Records already handed
                        // to MailBoxSystem stay delivered even if a later one fails.
                        GetMainOK_Out(tempLs3[0], tempLs3[1], tempLs3[2], tempLs3[3],tempLs3[4]);
                    }
                }
            }
            
            // Reached only after every entry parsed. On a format error, the catch below logs the
            // exception and this callback is skipped.
            HeroG_Server.ServerBack_GetMail_OK(Mail, Content);
        }catch(Exception ex)
        {
            UnityEngine.Debug.Log("Mail 格式怪怪的喔！ err:" + ex);
        }
    }
    
    void GetMainOK_Out (string InWho,string InTitle, string InContent, string InReward, string InDate)
    {
        string Who = FWToHW(InWho);
        string Title = FWToHW(InTitle);
        string Content = FWToHW(InContent);  
        // Every field goes through FWToHW, and the reward alone then also passes through
        // HeroCode.Decode, in that order.
        string Reward = HeroCode.Decode(FWToHW(InReward));
        string date =  FWToHW(InDate); 
        // The literal "NULL" after that step means no reward and is sent on as an empty string.
        if(Reward == "NULL")Reward = string.Empty;
        
        MailBoxSystem.Server_GetMAIL(Who, Title, Content, Reward, date);
        
    }
    
    void GetMailErr(string Result)
    {
        string Data = "GME01";
        switch(Result)
        {
            case "072":Data = "E02";break;
            case "073":Data = "E03";break;
            case "074":Data = "E04";break;
        }

        if(UnityEngine.Application.isEditor)UnityEngine.Debug.Log("GetMailErr_Editor" + Data);
        HeroG_Server.ServerBack_GetMail_Err(Data);
    }
    
    void SaveStageUnlockOk()
    {
        HeroG_Server.ServerBack_SaveStageUnlock_OK();
    }
    
    void SaveStageUnlockErr(string Result)
    {
        string Data = "GME01";
        switch(Result)
        {
            case "112":Data = "G02";break;
            case "113":Data = "G03";break;
            case "114":Data = "G04";break;
        }
        // Code 114 is reported through the success callback instead of the error one; 112 and 113
        // go to the error callback as G02 and G03.
        if(Result == "114"){HeroG_Server.ServerBack_SaveStageUnlock_OK();}
        else HeroG_Server.ServerBack_SaveStageUnlock_Err(Data);
    }
    
    void GetStageUnlockOk(string StageID)
    {HeroG_Server.ServerBack_GetStageUnlock_OK(StageID);}
    
    void GetStageUnlockErr(string Result)
    {
        string Data = "GSUE01";
        switch(Result)
        {
            case "122":Data = "G12";break;
            case "123":Data = "G13";break;
        }

        HeroG_Server.ServerBack_GetStageUnlock_Err(Data);
    }

    void GetTransfreCodeVerOk(string InVer)
    {
        string Ver = InVer;
        // A literal "NULL" is forwarded as an empty string.
        if(Ver == "NULL")Ver = string.Empty;
        HeroG_Server.ServerBack_GetTcv_OK(Ver);
    }
    
    void GetTransfreCodeVerErr(string Result)
    {
        string Data = "GTCVE01";
        switch(Result)
        {
            case "132":Data = "H02";break;
            case "133":Data = "H03";break;
        }
        HeroG_Server.ServerBack_GetTcv_Err(Data);
    }
    
    void GetStoreItemOk(string InData)
    {
        HeroG_Server.ServerBack_GetStoreLs_OK(InData);
    }
    
    void GetStoreItemErr(string Result)
    {
        string Data = "GSIE";
        switch(Result)
        {
            case "212":Data = "M12";break;
            case "213":Data = "M13";break;
        }
        
        HeroG_Server.ServerBack_GetStoreLs_Err(Data);
    }
    //UserIAPSUL
    
    void UserIAPSULOk(string itemID)
    {
        HeroG_Server.ServerBack_IAP_SUL_OK(itemID);		
    }
    
    /// <summary>
    /// Bare 182, 184 and 186 arrive here. 184 has no case, so it is reported as UISE. The item ID
    /// is empty because bare codes carry no payload.
    /// </summary>
    void UserIAPSULErr(string Result)
    {
        string Data = "UISE";
        switch(Result)
        {
            case "182":Data = "G02";break;
            case "186":Data = "G06";break;
        }
        
        HeroG_Server.ServerBack_IAP_SUL_Err(Data, string.Empty);
    }
    
    
    /// <summary>
    /// Reached from Parse's default branch, so unlike UserIAPSULErr it has the payload, which is
    /// forwarded as the item ID beside G03 or G04.
    /// </summary>
    void UserIAPSULErr_VerificationErr(string Result, string InItemID)
    {
        string Data = "UISEV";
        switch(Result)
        {
            case "183":Data = "G03";break;
            case "184":Data = "G04";break;
        }
        
        HeroG_Server.ServerBack_IAP_SUL_Err(Data, InItemID);
    }
    
    
    void UserIAPGemOk(string InValue)
    {
        string ID = string.Empty;
        string Gem = string.Empty;
        // Payload form is 'ItemID>id;Gem>count'. Other keys are ignored without logging, and a
        // segment without '>' throws out of the method.
        string[] tempLs = InValue.Split(';');
        for(int i = 0 ; i < tempLs.Length ; i ++)
        {
            string[] tempLs1 = tempLs[i].Split('>');
            if(tempLs1[0] == "ItemID")ID = tempLs1[1];
            else if(tempLs1[0] == "Gem") Gem = tempLs1[1];
        }
        
        // If Gem is missing or not an integer, TryParse leaves buygem at 0, and Max raises
        // negatives to 0. So "Gem>-5" and "Gem>abc" both forward 0 gems, while "Gem>30" forwards
        // 30.
        int buygem = 0;
        int.TryParse(Gem, out buygem);
        buygem = UnityEngine.Mathf.Max(0,buygem);
        
        HeroG_Server.ServerBack_IAP_Gem_OK(ID, buygem);
    }
    
    void UserIAPGemErr(string Result)
    {
        string Data = "UIGE";
        switch(Result)
        {
            case "152":Data = "B22";break;
            case "155":Data = "B25";break;
            case "156":Data = "B26";break;
        }
        
        // Bare codes carry no item ID, so the error is forwarded with an empty one.
        HeroG_Server.ServerBack_IAP_Gem_Err(Data, string.Empty);
    }
    
    
    /// <summary>
    /// Reached from Parse's default branch for 153 and 154, so the payload is forwarded as the item
    /// ID.
    /// </summary>
    void UserIAPGemErr_VerificationErr(string Result, string InItemID)
    {
        string Data = "UIGEV";
        switch(Result)
        {
            case "153":Data = "B23";break;
            case "154":Data = "B24";break;
        }
        
        HeroG_Server.ServerBack_IAP_Gem_Err(Data, InItemID);
    }
    
    #region HeroG_Store
    void HeroGStoreOk()
    {
        HeroG_Server.ServerBack_HeroG_Store_BuyItem_OK();
    }	

    void HeroGStoreErr(string Result)
    {
        string Data = "HSE";
        switch(Result)
        {
            case "202":Data = "M02";break;
            case "204":Data = "M04";break;
            case "205":Data = "M05";break;
            case "206":Data = "M06";break;
        }
        
        HeroG_Server.ServerBack_HeroG_Store_BuyItem_Err(Data);
    }
    #endregion HeroG_Store
    
    #region Check Store Item
    void ConfirmItemCanBuyOk(string InData)
    {
        HeroG_Server.ServerBack_CheckStoreItem_OK(InData);
    }

    void ConfirmItemCanBuyErr(string Result)
    {
        string data = "CICE";
        switch(Result)
        {
            case "222":data = "M22";break;
            case "223":data = "M23";break;
            case "224":data = "M24";break;
        }
        HeroG_Server.ServerBack_CheckStoreItem_Err(data);
    }
    #endregion
    
    #region Gift
    void UserGetGiftOk(string InData)
    {
        // Payload key G holds a gem value. Any other key's value is a '@'-separated list of gift
        // records with five '&'-separated fields each, passed one by one to GetGiftOK_Out.
        try{
            string Gem = string.Empty;
            string[] tempLs = InData.Split(';');
            for(int i = 0 ; i < tempLs.Length ; i ++)
            {
                string[] tempLs1 = tempLs[i].Split('>');
                if(tempLs1[0] == "G")
                {
                    Gem = tempLs1[1];
                }else
                {
                    string[] tempLs2 = tempLs1[1].Split('@');
            
                    for(int j = 0 ; j < tempLs2.Length ; j++)
                    { 
                        string[] tempLs3 = tempLs2[j].Split('&');
                        GetGiftOK_Out(tempLs3[0], tempLs3[1], tempLs3[2], tempLs3[3],tempLs3[4]);
                    }
                }
            }
            
            // Runs only after every entry parsed; it receives the G value as raw text, or an empty
            // string if no G key was sent.
            HeroG_Server.ReplyGift(Gem);
        }catch(Exception ex)
        {
            UnityEngine.Debug.Log("Mail 格式怪怪的喔！ err:" + ex);
        }
        
        // This call sits outside the try, so ServerBack_GetGift_OK runs even when parsing failed
        // and ReplyGift was skipped. Gifts delivered before the failure remain delivered.
        HeroG_Server.ServerBack_GetGift_OK();
    }
    
    //### 禮物盒
    void GetGiftOK_Out (string InWho,string InTitle, string InContent, string InItem, string InDateNum)
    {
        string Who = FWToHW(InWho);
        string Title = FWToHW(InTitle);
        string Content = FWToHW(InContent);  
        // As with mail rewards, the item field passes through FWToHW and then HeroCode.Decode, and
        // a resulting "NULL" becomes an empty string.
        string Item = HeroCode.Decode(FWToHW(InItem));
        string DateNum = FWToHW(InDateNum); 
        if(Item == "NULL")Item = string.Empty;        
        
        GiftBoxSystem.GetGift(Who, Title, Content, Item, DateNum);
    }
    

    void UserGetGiftErr(string Result)
    {
        string Data = "UGGE";
        switch(Result)
        {
            case "232":Data = "N02";break;
            case "233":Data = "N03";break;
            case "234":Data = "N04";break;
        }
        
        HeroG_Server.ServerBack_GetGift_Err(Data);
    }
    
    void  ReplyGetGiftErr(string Result)
    {
    }
    
    //領取禮物的回覆
    void ReceiveGiftItemOk()
    {
        HeroG_Server.ServerBack_ReceiveGift_OK();
    }
    
    void ReceiveGiftItemErr(string Result)
    {
        string data = "RGIE";
        switch(Result)
        {
            case "252":data = "N22";break;
            case "253":data = "N23";break;
            case "254":data = "N24";break;
        }
        HeroG_Server.ServerBack_ReceiveGift_Err(data);
    }
    #endregion
   
    
    #region Event
    void EventEndOk(string InGem)
    {
        int Gem = 0;
        // Same rule as UserIAPGemOk: a non-integer value gives 0, and a negative one is raised to
        // 0.
        int.TryParse(InGem,out Gem);
        Gem = UnityEngine.Mathf.Max(0,Gem);
        
        HeroG_Server.ServerBack_SendEvent_OK(Gem);
    }
    
    void EventEndErr(string Result)
    {
        string data = "EEE";
        switch(Result)
        {
            case "262":data = "O02";break;
            case "263":data = "O03";break;
            case "264":data = "O04";break;
            case "265":data = "O05";break;
            case "266":data = "O06";break;
            case "267":data = "O07";break;
            case "268":data = "O08";break;
        }
        HeroG_Server.ServerBack_SendEvent_Err(data);
    }
    #endregion
    
    void GetTransfreCodeOk(string InCode)
    {
        if(UnityEngine.Application.isEditor)UnityEngine.Debug.Log("GetTransfreCodeOK_Editor");
        HeroG_Server.ServerBack_GetTransfreCode_OK(InCode); 
    }
    
    void GetTransfreCodeErr(string Result)
    {
        string Data = "GTCE01";
        switch(Result)
        {
            case "092":Data = "F02";break;
            case "093":Data = "F03";break;
        }

        if(UnityEngine.Application.isEditor)UnityEngine.Debug.Log("GetTransfreCodeErr_Editor:" + Data);

        HeroG_Server.ServerBack_GetTransfreCode_Err(Data);
    }
    
    void UseTransfreCodeOk(string InValue)
    {
        if(UnityEngine.Application.isEditor)UnityEngine.Debug.Log("UseTransfreCodeOk_Editor");

        string Key = string.Empty;
        string Data = string.Empty;
        string Ver = string.Empty;
        
        string[] tempLs = InValue.Split(';');
        for(int i = 0 ; i < tempLs.Length ; i ++)
        {
            string[] tempLs1 = tempLs[i].Split('>');
            // Keys are Key, Data and TCV. The Data value goes through
            // Server_MainApi.MainServer.User_JsonToXml before forwarding, while Key and TCV pass
            // as received. Unknown keys are logged and skipped. A segment without '>' throws out
            // of the method, since nothing here catches it.
            if(tempLs1[0] == "Key")
                Key = tempLs1[1];
            else if(tempLs1[0] == "Data")
                Data = Server_MainApi.MainServer.User_JsonToXml(tempLs1[1].ToString());
            else if(tempLs1[0] == "TCV")
                Ver = tempLs1[1];
            else
                UnityEngine.Debug.Log("ERR!!!!NO Type");
        }

        if(UnityEngine.Application.isEditor)UnityEngine.Debug.Log("Key:" + Key);
        if(UnityEngine.Application.isEditor)UnityEngine.Debug.Log("XML:" + Data);
        if(UnityEngine.Application.isEditor)UnityEngine.Debug.Log("TCV:" + Ver);
        
        HeroG_Server.ServerBack_UseTransfreCode_OK(Key,Data,Ver); 
    }  
    
    void UseTransfreCodeErr(string Result)
    {
        string Data = "GTCE01";
        switch(Result)
        {
            case "102":Data = "F12";break;
            case "103":Data = "F13";break;
            case "104":Data = "F14";break;
            case "105":Data = "F15";break;
            case "106":Data = "F16";break;
            case "107":Data = "F17";break;
        }

        if(UnityEngine.Application.isEditor)UnityEngine.Debug.Log("UseTransfreCodeErr_Editor");

        HeroG_Server.ServerBack_UseTransfreCode_Err(Data);
    }    
    
    void GetVerIsNewOk(string InValue)
    {
        // Only the exact value "T" counts as success; any other payload, including an empty one,
        // is reported as error F.
        if(InValue == "T")
        {
            HeroG_Server.ServerBack_GetAppVersion_OK();
        }else
        {
            HeroG_Server.ServerBack_GetAppVersion_Err("F");
        }
    }    
    
    
    void GetVerIsNewErr(string Result)
    {
        string Data = "GVINE01";
        switch(Result)
        {
            case "142":Data = "I02";break;
            case "143":Data = "I03";break;
            case "144":Data = "I04";break;
        }

        HeroG_Server.ServerBack_GetAppVersion_Err(Data);
    }
    
    //-------------------------------------------
    
    void ServerFine()
    {
        if(UnityEngine.Application.isEditor)UnityEngine.Debug.Log("ServerFine_Editor");
        HeroG_Server.ServerBack_HelloServer_OK();
    }
    
    void  GetNowTime(string InTime)
    {
        if(UnityEngine.Application.isEditor)UnityEngine.Debug.Log("GetNowTime_Editor");
    }
    
    void SysTalk(string InLs)
    {
            string Con = string.Empty;
            string Do = string.Empty;
            
            // Payload form is 'Con>text;Do>action'. Other keys are ignored, and a missing key
            // leaves an empty string.
            string[] tempLs = InLs.Split(';');
            for(int i = 0 ; i < tempLs.Length ; i ++)
            {
                string[] tempLs1 = tempLs[i].Split('>');
                if(tempLs1[0] == "Con")
                {
                    Con = tempLs1[1];
                }else if(tempLs1[0] == "Do")
                {
                    Do = tempLs1[1];
                }
            }
        
        // The second argument is true only when Do is exactly "Lock". For example,
        // 'Con>hello;Do>Lock' passes true, while 'Do>lock' or no Do key passes false.
        UI_ServerMsg.Display(Con,Do == "Lock");
    }
    
    void  InstructionErr()
    {
        if(UnityEngine.Application.isEditor)UnityEngine.Debug.Log("InstructionErr_Editor");
        // Handles the ZZZ reply by sending code Z3 through the catch-all error callback.
        HeroG_Server.ServerBack_AllEvent_Err("Z3");
    }
    
    void  ParseErr()
    {
        if(UnityEngine.Application.isEditor)UnityEngine.Debug.Log("ParseErr_Editor");
    }
    
    public void SocketMiss()
    {
        // Public, unlike the other handlers, and it bypasses the frame path. It sends the string
        // SocketMiss through the same catch-all callback as InstructionErr.
        HeroG_Server.ServerBack_AllEvent_Err("SocketMiss");
    }
}
