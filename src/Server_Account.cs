/*
 * Builds account requests and passes each to server_Write as two E-wrapped parts joined by a
 * colon: a fixed command code, and the arguments written as Name>value pairs separated by
 * semicolons.
 */
using UnityEngine;

public class Server_Account : Server_Modle
{

    public void Create(string InVer, string InP)
    {
        // For example, Create with 1 and x puts the argument string Ver>1;P>x through E.
        server_Write(E("AZ9a") + ":" + E("Ver>" + InVer + ";P>" + InP));
    }

    public void Login(string InName, string KeyNum)
    {
        server_Write(E("AI9a") + ":" + E("Name>" + InName + ";Key>" + KeyNum));
    }

    public void ChangeMail(string oldMail, string newMail, string Key)
    {
        server_Write(E("AO9a") + ":" + E("Old>" + oldMail + ";New>" + newMail + ";Key>" + Key));
    }

    public void ChangeIsLock(string InID, string InMail)
    {
        server_Write(E("JZ0j") + ":" + E("ID>" + InID + ";Mail>" + InMail));
    }


    public void SetIDAndP(string InKey, string InID, string InPlatform)
    {
        server_Write(E("KZ9k") + ":" + E("Key>" + InKey + ";ID>" + InID + ";P>" + InPlatform));
    }


    public void GetMailStatus(string InMail, string InID)
    {
        server_Write(E("LI8l") + ":" + E("Mail>" + InMail + ";ID>" + InID));
    }
}
