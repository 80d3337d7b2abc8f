/*
 * Sends version-check and save requests as an encoded command code and an encoded payload joined
 * by ':'.
 */
using UnityEngine;
using System;

public class Server_MainData : Server_Modle
{
	public void GetVerIsNew(string InVer, string InType)
	{
		server_Write(E("IZ1i")+":"+E("Ver>"+InVer+";Type>"+InType));
	}

	public void ToServerSave(string InData)
    {
        server_Write(E("Over") + ":" + E(InData));
    }
}
