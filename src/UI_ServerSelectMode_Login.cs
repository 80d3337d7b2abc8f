/*
 * Offers offline or online play and runs the online login sequence. ServerLogin checks the
 * internet, relinks once if needed, checks the app version and logs in, then waits for
 * HeroG_Server's login chain. Each failure is shown through UI_TopInfo, and some login codes wipe
 * the local account and restart. Btn_Login runs this on the view, then compares the server's
 * transfer version with the local one before closing.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UI_ServerSelectMode_Login : UI_View
{
    public GameObject TransfreOK;
    public HeroG_Process MainProcess;

    /// <summary>
    /// Limits the upload for an outdated app to one success per instance of this view.
    /// </summary>
    bool isUpload = false;

    public void Btn_OfflineMode()
    {
        Hide();
    }
    public void Btn_OnlineMode()
    {
        StartCoroutine(Btn_Login());
    }

    public IEnumerator ServerLogin(MonoBehaviour mono)
    {
        UI_Wait.Display();
        // The internet test runs on the given behaviour, so ServerLogin can also be driven from
        // other views through LoginAsk.
        yield return mono.StartCoroutine(TestNet.checkInternetConnection());
        if (TestNet.NetTestResult == true)
        {

            yield return 0;
            // One relink attempt, then a single frame before the connection is checked again.
            if (!HeroG_Server.isConnect) { HeroG_Server.Relink(); yield return 0; }

            if (HeroG_Server.isConnect)
            {
                ServerEvent verCheck = HeroG_Server.GetAppVersion();
                while (verCheck.isWait) yield return 0;

                // The version check decides the route: OK goes on to login, "F" handles an
                // outdated app, and anything else shows a server or maintenance message.
                if (verCheck.isOK)
                {
                    ServerEvent login = HeroG_Server.Login(HeroG_Process.HeroMail, HeroG_Process.HeroKey);
                    while (login.isWait) yield return 0;

                    if (login.isOK)
                    {
                        while (HeroG_Server.isRuningLoginProcess) yield return 0;
                        yield return mono.StartCoroutine(UI_Wait.Hide());
                    }
                    else
                    {
                        yield return mono.StartCoroutine(UI_Wait.Hide());
                        switch (login.State)
                        {
                            case "TimeOut":
                                UI_TopInfo.Display(Language.GetText("Server_TimeOut"));
                                break;
                            case "A13":
                                UI_TopInfo.Display(Language.GetText("Server_A13"));
                                break;
                            case "A14":
                                UI_TopInfo.Display(Language.GetText("Server_A14"));
                                break;
                            case "A15":
                                UI_TopInfo.Display(Language.GetText("Server_A15"));
                                break;
                            // A16 wipes the local key and save and restarts the process; A17 does
                            // the same and also calls HaHa_IamCheater.
                            case "A16":
                                UI_TopInfo.Display(Language.GetText("Server_A16"));
                                HeroG_Process.DeleteKey();
                                MainData.DeleteXml();
                                MainProcess.ReplayStart();
                                Hide();
                                break;
                            case "A17":
                                UI_TopInfo.Display(Language.GetText("Server_A17"));
                                HeroG_Process.DeleteKey();
                                MainData.DeleteXml();
                                HeroG_Process.HaHa_IamCheater(string.Empty);
                                MainProcess.ReplayStart();
                                Hide();
                                break;
                            default:
                                UI_TopInfo.Display(Language.GetText(10153) + login.State);
                                break;
                        }
                        while (UI_TopInfo.isDisplay) yield return 0;
                    }
                }
                else if (verCheck.State == "F")
                {
                    // Uploads the save once; isUpload stays false after a failed upload, so the
                    // next attempt tries again.
                    if (!isUpload)
                    {
                        ServerEvent upload = HeroG_Server.UploadData();
                        while (upload.isWait) yield return 0;
                        if (upload.isOK) isUpload = true;
                        // A transfer code is requested only when none is held and the mail counts
                        // as real by isReallyMail.
                        if (MainProcess.HeroG_TransfreCode == string.Empty && HeroG_Server.isReallyMail)
                        {
                            ServerEvent trsfreC = HeroG_Server.GetTransfreCode();
                            while (trsfreC.isWait) yield return 0;
                        }
                    }

                    yield return mono.StartCoroutine(UI_Wait.Hide());
                    string msg = Language.GetText(10221);
                    // The code is added to the message only if one is now known.
                    if (MainProcess.HeroG_TransfreCode != string.Empty)
                    {
                        msg += "\n" + Language.GetText(10222) + ":" + RichText.Color(MainProcess.HeroG_TransfreCode + string.Empty, RichTextColor.yellow);
                    }
                    UI_TopInfo.SetSubText(msg);
                    UI_TopInfo.SetUrl(MainProcess.APP_Page_Google);
                    UI_TopInfo.Display(10215);
                    while (UI_TopInfo.isDisplay) yield return 0;
                }
                else
                {
                    yield return mono.StartCoroutine(UI_Wait.Hide());
                    switch (verCheck.State)
                    {
                        case "TimeOut":
                            UI_TopInfo.Display(Language.GetText("Server_TimeOut"));
                            break;
                        case "I02":
                            UI_TopInfo.Display(Language.GetText("Server_I02"));
                            break;
                        default:
                            UI_TopInfo.Display(Language.GetText("Server_Maintain"));
                            break;
                    }
                    while (UI_TopInfo.isDisplay) yield return 0;
                }
            }
            else
            {
                yield return mono.StartCoroutine(UI_Wait.Hide());
                UI_TopInfo.Display(Language.GetText("Server_Maintain"));
                while (UI_TopInfo.isDisplay) yield return 0;
            }
        }
        else
        {
            yield return mono.StartCoroutine(UI_Wait.Hide());
            UI_TopInfo.Display(Language.GetText("Server_NotConnected"));
            while (UI_TopInfo.isDisplay) yield return 0;
        }
    }

    /// <summary>
    /// Asks yes or no first and runs ServerLogin only on yes.
    /// </summary>
    public IEnumerator LoginAsk(MonoBehaviour mono)
    {
        yield return mono.StartCoroutine(UI_YesOrNo.StartSelect(mono, Language.GetText("Server_LinkCheck")));
        if (UI_YesOrNo.Anser)
        {
            yield return mono.StartCoroutine(ServerLogin(mono));
        }
    }

    /// <summary>
    /// Hides the TransfreOK panel and this view, then restarts the process.
    /// </summary>
    public void BackSystem()
    {
        Music.Stop(0.5f);
        TransfreOK.SetActive(false);
        Hide();
        MainProcess.ReplayStart();
    }

    IEnumerator Btn_Login()
    {
        yield return StartCoroutine(ServerLogin(this));

        // Only when logged in with a transfer code held does the view fetch the server's transfer
        // version and compare it with the stored TransfreVer.
        if (HeroG_Server.isLogin && HeroG_Process.TransfreCode != string.Empty)
        {
            ServerEvent tcv = HeroG_Server.GetTcv();
            UI_Wait.Display();
            while (tcv.isWait) yield return 0;
            yield return StartCoroutine(UI_Wait.Hide());

            if (tcv.isOK)
            {
                // A different version wipes the local key and save and shows TransfreOK; an equal
                // version or a failed fetch just closes the view.
                if (tcv.Msg != HeroG_Process.TransfreVer)
                {
                    HeroG_Process.DeleteKey();
                    MainData.DeleteXml();
                    TransfreOK.SetActive(true);
                }
                else
                {
                    Hide();
                }
            }
            else
            {
                Hide();
            }
        }
        else if (HeroG_Server.isLogin)
        {
            Hide();
        }
    }
}
