/*
 * Sends transfer-code requests, each made of an encoded command code and encoded Key or Code and
 * Mail fields joined by ':'.
 */
using UnityEngine;

public class Server_TransfreCode : Server_Modle
{
    public void GetTransfreCode(string InKey, string InMail)
    {
        server_Write(E("FZ4f") + ":" + E("Key>" + InKey + ";Mail>" + InMail));
    }
    public void UseTransfreCode(string InCode, string InMail)
    {
        server_Write(E("FI4f") + ":" + E("Code>" + InCode + ";Mail>" + InMail));
    }
}
