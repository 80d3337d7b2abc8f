/*
 * Base class for request senders. E encodes a message part and makes its half-width separators
 * full-width, D reverses both, and server_Write hands the text to the main link.
 */
using UnityEngine;

public class Server_Modle : MonoBehaviour
{
    FWandHW FH = new FWandHW();
    protected string HWToFW(string InS)
    {
        return FH.HWToFW(InS);
    }
    protected string FWToHW(string InS)
    {
        return FH.FWToHW(InS);
    }
    protected void server_Write(string InStr)
    {
        Server_MainApi.MainServer._server.Write(InStr);
    }
    protected string D(string InData)
	{
		return HeroCode.Decode(FWToHW(InData));
	}
	
	protected string E(string InData)
	{
		return HWToFW(HeroCode.Encode(InData));
	}
}
