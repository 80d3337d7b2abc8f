/*
 * Owns one TCP connection to the game server. InitLink connects synchronously and stores the
 * stream, Write sends each request encoded by HeroCode and terminated by '#', and Update polls
 * Read every frame while connected. A non-null stream is the only connected state. Close clears
 * it, and a read or write failure calls Server_MainApi.MainServer.SocketMiss, which reconnects.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Net;
using System.Net.Sockets;
using System.Text;

public class Server_Link : MonoBehaviour
{

	public InputField InText;
	TcpClient tcpClient;
	NetworkStream ns;
    string hostIP = "203.0.113.10";
    string port = "16800";

    /// <summary>
    /// With no stream, the request is dropped without notice. The text already holds E-encoded
    /// parts from Server_Modle and is encoded once more as a whole, in two rounds, before the '#'
    /// terminator is added.
    /// </summary>
    public void Write(string In)
    {
        try
        {
            if (ns == null) return;
            if (ns.CanWrite)
            {
                byte[] sendBytes = Encoding.Default.GetBytes(HeroCode.Encode(In) + "#");
                ns.Write(sendBytes, 0, sendBytes.Length);
            }
        }
        catch
        {
            Server_MainApi.MainServer.SocketMiss();
        }
    }
    /// <summary>
    /// Passes whatever one Read returns, at most 1024 bytes, straight to the callback as UTF-8
    /// text, still encoded and not split on '#'. Callers must check ns first, as Update does. A
    /// read exception closes the link before SocketMiss reconnects.
    /// </summary>
    public void Read()
    {
        if (ns.CanRead)
        {
            if (ns.DataAvailable)
            {
                byte[] bytes = new byte[1024];
                int numBytesRead = 0;

                try
                {
                    numBytesRead = ns.Read(bytes, 0, bytes.Length);
                }
                catch
                {
                    Close();
                    Server_MainApi.MainServer.SocketMiss();
                    return;
                }

                System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();
                string returnvalue = encoding.GetString(bytes, 0, numBytesRead);
                Server_MainApi.MainServer._callback.CallBack(returnvalue);
            }
        }
        else
        {
            if(Application.isEditor)
            Debug.Log("Sorry.  You cannot read from this NetworkStream._Editor");
        }
    }

    public bool isLink
    {
        get
        {
            return ns == null ? false : true;
        }
    }
    /// <summary>
    /// The two product names switch to a second host and port, and GAME_SERVER_HOST and
    /// GAME_SERVER_PORT override either one. The host must be a literal IP address and the port a
    /// number, because both Parse calls sit outside the try. Connect blocks the calling frame.
    /// </summary>
    public void InitLink()
    {
        if (Application.productName == "HeroGDemo" || Application.productName == "devtest") 
        {
            hostIP = "203.0.113.11";
            port = "16854";
            Debug.Log("Demo");
        }
        hostIP = System.Environment.GetEnvironmentVariable("GAME_SERVER_HOST") ?? hostIP;
        port = System.Environment.GetEnvironmentVariable("GAME_SERVER_PORT") ?? port;
        IPAddress ip = IPAddress.Parse(hostIP);

        IPEndPoint serverip = new IPEndPoint(ip, int.Parse(port));

        tcpClient = new TcpClient();
        try
        {
            tcpClient.Connect(serverip);
            if (tcpClient.Connected)
            {
                if (Application.isEditor)
                    Debug.Log("連線成功!_Editor");
                ns = tcpClient.GetStream();
            }
            else
            {
                if (Application.isEditor)
                    Debug.Log("連線失敗!_Editor");
            }
        }
        catch (System.Exception e)
        {
            Close();
            if (Application.isEditor)
            {
                Debug.Log("ERR:" + e.Message + "_Editor");
                Debug.Log("Server isn't open !!_Editor");
            }
        }

    }
    public void Close()
    {
        if (tcpClient != null)
        {
            tcpClient.Close();
            tcpClient = null;
        }
        ns = null;
    }
	void Update()
	{
        if (ns != null)
        {
            Read();
        }
	}
    void OnDisable()
    {
        Close();
    }
}
