/*
 * Drives the game's startup as one coroutine chain and exposes the stored account fields through
 * static properties. Awake puts the single instance in a static field so the static properties,
 * DeleteKey and UseTransfreCode can reach its fields. Start runs MainProcess only when a decoded
 * pass key matches a hint. MainProcess sets the frame rate, reads account fields from PlayerPrefs,
 * activates and initializes systems once, loads local data, plays the logo and title, then handles
 * server connection, registration and login before it moves to the main scene. Each UI step is
 * awaited by polling until its object deactivates.
 */
using UnityEngine;
using System.Collections;
using LitJson;

public class HeroG_Process : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; every static member below reads or writes through it, so they need this
    /// component to have run Awake first.
    /// </summary>
    static HeroG_Process main;
    public MainData GameData;
    public HeroG_StartLogoRun StartLogo;
    public HeroG_StartTitle StartTitle;
    public GameObject StartView;
    public GameScene MainScene;
    public bool StartSkip;
    public bool UseServer;
    /// <summary>
    /// Filled from PlayerPrefs in MainProcess; an empty key means no account is known, and
    /// MainProcess then retries the connection and registers a new player.
    /// </summary>
    public string HeroG_Key = string.Empty;
    public string HeroG_Mail = string.Empty;
    public string HeroG_PlayerName = string.Empty;
    public string HeroG_TransfreCode = string.Empty;
    public string HeroG_TransfreVer = string.Empty;
    public Camera HeroG_UI;
    /// <summary>
    /// Set at the end of LoadingSystem so a replay does not activate and initialize the systems
    /// again.
    /// </summary>
    bool isLoadedSystem;
    public Prime31.inAppPurchase StoreApp;
    public Server_MainApi ServerAPI;
    public UI_OpScroll OpScroll;
    //서버 관련 기능
    public UI_ServerUserTerms ServerUserTerms;
    public UI_ServerRegistered ServerRegistered;
    public UI_ServerSelectMode_Login ServerLogin;
    public UI_ServerTranscode ServerTranscode;

    /// <summary>
    /// Activated one per frame in LoadingSystem, before the store, the server API and the game data
    /// are initialized.
    /// </summary>
    public GameObject[] ActiveProcess;
    //파일 출력부-------------------------------------------------
    public static string HeroKey
    {
        get { return main.HeroG_Key; }
        // Each setter updates both the in-memory field and its PlayerPrefs entry so the value
        // outlives the session; PlayerPrefs.Save is not called here.
        set { main.HeroG_Key = value; PlayerPrefs.SetString("HeroG_Key", value); }
    }
    public static string HeroMail
    {
        get { return main.HeroG_Mail; }
        set { main.HeroG_Mail = value; PlayerPrefs.SetString("Hero_Mail", value); }
    }
    public static string PlayerName
    {
        get { return main.HeroG_PlayerName; }
        set { main.HeroG_PlayerName = value; PlayerPrefs.SetString("HeroG_PlayerName", value); }
    }
    public static string TransfreCode
    {
        get { return main.HeroG_TransfreCode; }
        set { main.HeroG_TransfreCode = value; PlayerPrefs.SetString("HeroG_TransfreCode", value); }
    }
    public static string TransfreVer
    {
        get { return main.HeroG_TransfreVer; }
        set { main.HeroG_TransfreVer = value; PlayerPrefs.SetString("HeroG_TransfreVer", value); }
    }
    /// <summary>
    /// Stores the key, mail and transfer version, then loads game data from the given XML with
    /// AchievementSystem.LockDisplay held true only for the length of the load.
    /// </summary>
    public static void UseTransfreCode(string key, string mail, string xml, string tcv)
    {
        HeroKey = key;
        HeroMail = mail;
        TransfreVer = tcv;
        AchievementSystem.LockDisplay = true;
        MainData.LoadNetXml(xml);
        AchievementSystem.LockDisplay = false;
    }
    //-------------------------------------------------------------
    void Awake()
    {   main = this;    }
    //----
    void Start()
    {
        // The run continues only when the decoded PassKey equals PassHint; otherwise the startup
        // coroutine never starts.
        string key = HeroCode.Decode(StartCheck.PassKey);
        if (key != StartCheck.PassHint)
            return;
        StartCoroutine(MainProcess());
    }
    //----
    public string APP_Page_IOS;
    public string APP_Page_Google;
    public void ReplayStart()
    {
        // Lowers the UI camera, stops every coroutine on this component, including a MainProcess
        // still running, closes the title and starts over; LoadingSystem does no work the second
        // time because isLoadedSystem is already set.
        HeroG_UI.depth = -2;
        StopAllCoroutines();
        StartTitle.CloseTitle();
        StartCoroutine(MainProcess());
    }
    IEnumerator MainProcess()
    {
        // 프레임 관련 코드
        if (Application.platform == RuntimePlatform.IPhonePlayer)   Application.targetFrameRate = 60;       //IOS 퍼포먼스 떨어진다 느껴서 30프레임고정 ---> 60 프레임으로 조정 2021.04.16.;
        else if (Application.platform == RuntimePlatform.Android)  Application.targetFrameRate = 45;       // 실험결과 60프레임 고성능기기에서는 문제 없지만 저성능은 프레임 드랍 아주 심함 ; 전체적인 프레임이 심각해지는 이슈가 발생
        else                                                        Application.targetFrameRate = -1;       // 다른 플랫폼은 알아서 쓸만한 정도로 조정; 2021.04.16.
        // Yielding 0 waits one frame; the sequence spaces its steps over frames this way.
        yield return 0;
        Profiler.maxNumberOfSamplesPerFrame = -1;
        yield return 0;
        // Empty defaults mean a fresh install has no key; the transfer version defaults to "0".
        HeroG_Key = PlayerPrefs.GetString("HeroG_Key", string.Empty);
        HeroG_Mail = PlayerPrefs.GetString("Hero_Mail", string.Empty);
        HeroG_PlayerName = PlayerPrefs.GetString("HeroG_PlayerName", string.Empty);
        HeroG_TransfreCode = PlayerPrefs.GetString("HeroG_TransfreCode", string.Empty);
        HeroG_TransfreVer = PlayerPrefs.GetString("HeroG_TransfreVer", "0");
        //로딩전에 에디터처러 Start상태이면 서버 연결 초기화---
        if (!Application.isEditor)
        {
            // Outside the editor the intro always plays and the server is always used, so these
            // inspector toggles only take effect in the editor.
            StartSkip = false;
            UseServer = true;
        }
        //
        yield return 0;
        yield return StartCoroutine(LoadingSystem());
        yield return 0;
        // Local data loads only after LoadingSystem has finished initializing the game data.
        MainData.LoadLocalXml();
        yield return 0;
        if (!StartSkip)
            yield return StartCoroutine(PlayStartLogo());
        yield return 0;
        if (!StartSkip)
            yield return StartCoroutine(PlayStartTitle());
        // The UI camera is raised while the terms and server dialogs are shown and is lowered back
        // to -2 once the title closes.
        HeroG_UI.depth = 7;
        // The terms dialog appears only while the HeroG_UserTerms pref is 0 or missing.
        bool isDisplayUserTerms = PlayerPrefs.GetInt("HeroG_UserTerms", 0) == 0;
        if (isDisplayUserTerms)
            yield return StartCoroutine(Wait_UserTerms());
        if (UseServer)
        {
            // Loops while the client is neither connected nor holding a key: each pass shows the
            // connection notice, asks the server to relink and shows the wait UI for three
            // seconds. A stored key alone ends the loop, even with no connection.
            while (!HeroG_Server.isConnect && HeroG_Key == string.Empty)
            {
                yield return StartCoroutine(RetryLink());   //접속 상황 안내
                //-----
                Server_MainApi.MainServer.Relink();
                UI_Wait.Display();
                // Unscaled time keeps the three-second wait independent of Time.timeScale.
                float rel = 0;
                while (rel < 3)
                {
                    yield return 0;
                    rel += Time.unscaledDeltaTime;
                }
                yield return StartCoroutine(UI_Wait.Hide());
            }
            // 서버 접속했는데 생성한 기록이 없다면? ----
            if (HeroG_Server.isConnect && HeroG_Key == string.Empty)
            {
                //로컬 데이터가 또 로드되지 않도록 PlayerPrefs를 지운다.
                PlayerPrefs.DeleteAll();
                MainData.ClearCompetence();
                MainData.ClearSystemData();
                PlayerPrefs.Save();
                // Waits until both the registration and transfer-code panels are closed.
                yield return StartCoroutine(Wait_Registered()); //본 캐릭터의 생성 신청
            }
            //로그인 -----
            if (!HeroG_Server.isLogin)
                yield return StartCoroutine(Wait_Login());
        }
        
        //타이틀 종료
        StartTitle.CloseTitle();
        HeroG_UI.depth = -2;
        //신규 데이터인 경우 신규 데이터 로드 및 지급--------
        if(MainData.isNewData)
        {
            OpScroll.Display();
            while (OpScroll.gameObject.activeInHierarchy)
                yield return 0;
        }
        StageCamera.SetToStart();
        yield return 0;
        // Unused assets are unloaded and memory collected after the title and dialogs, before the
        // main scene loads.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        yield return 0;
        yield return StartCoroutine(GotoStreet());
    }
    IEnumerator LoadingSystem()
    {
        // Only the first call activates and initializes; a later call from ReplayStart just sets
        // the flag again.
        if (!isLoadedSystem)
        {
            yield return 0;
            for (int i = 0; i < ActiveProcess.Length; i++)
            {
                ActiveProcess[i].SetActive(true);
                yield return 0;
            }
            StoreApp.Init();
            yield return 0;
            System.GC.Collect();
            yield return 0;
            ServerAPI.Init();
            yield return 0;
            System.GC.Collect();
            yield return 0;
            // InitSystem runs as a coroutine hosted on GameData, and this waits until it ends.
            yield return GameData.StartCoroutine(GameData.InitSystem());
            yield return 0;
            System.GC.Collect();
        }
        isLoadedSystem = true;
    }
    IEnumerator PlayStartLogo()
    {
        StartLogo.Play();
        while (StartLogo.gameObject.activeInHierarchy)
            yield return 0;
    }
    IEnumerator PlayStartTitle()
    {
        StartTitle.Play();
        // Waits on the title's UI object rather than the title component's own object.
        while (StartTitle.UI.activeInHierarchy)
            yield return 0;
    }
    IEnumerator GotoStreet()
    {
        // Leaves title camera mode, switches to MainScene and, after about half a second of scaled
        // time, sets the stage lighting to white.
        StageCamera.isTitle = false;
        GameSceneManager.Goto(MainScene);
        float t = 0;
        while (t < 0.5F)
        {
            yield return 0;
            t += Time.deltaTime;
        }
        StageLighting.SetColor(Color.white);
    }
    //--약관 및 서버 관련 Display--------------------------------------
    IEnumerator Wait_UserTerms()
    {
        ServerUserTerms.Display();
        while (ServerUserTerms.gameObject.activeInHierarchy)
            yield return 0;
    }
    IEnumerator Wait_Registered()
    {
        ServerRegistered.Display();
        // Waits until both the registration and the transfer-code panels are inactive.
        while (ServerRegistered.gameObject.activeInHierarchy || ServerTranscode.gameObject.activeInHierarchy)
            yield return 0;
    }
    IEnumerator Wait_Login()
    {
        ServerLogin.Display();
        while (ServerLogin.gameObject.activeInHierarchy)
            yield return 0;
    }
    //----
    IEnumerator RetryLink()
    {
        // With internet access it shows text 10217 together with the homepage link, otherwise text
        // 10152; either way it waits until the info panel closes.
        yield return StartCoroutine(TestNet.checkInternetConnection());
        if(TestNet.NetTestResult)
        {
            UI_TopInfo.SetUrl(MainData.Url_HeroG_HomePage);
            UI_TopInfo.Display(Language.GetText(10217));
        }
        else
            UI_TopInfo.Display(Language.GetText(10152));
        while (UI_TopInfo.isDisplay)
            yield return 0;
    }
    public static void DeleteKey()
    {
        // Clears the account fields in memory, resets the key, mail and transfer entries in
        // PlayerPrefs, putting the transfer version back to "0", and saves.
        main.HeroG_Key = main.HeroG_Mail = main.HeroG_PlayerName = main.HeroG_TransfreCode = main.HeroG_TransfreVer = string.Empty;
        PlayerPrefs.SetString("HeroG_Key", string.Empty);
        PlayerPrefs.SetString("Hero_Mail", string.Empty);
        PlayerPrefs.SetString("HeroG_TransfreCode", string.Empty);
        PlayerPrefs.SetString("HeroG_TransfreVer", "0");
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Lets DeleteKey be run from the component's context menu in the editor.
    /// </summary>
    [ContextMenu("DelKey")]
    void DelKey()
    {
        DeleteKey();
    }

    //부정행위자를 잡아냅니다.
    public static void HaHa_IamCheater(string CheatInfo)
    {
        //우선 서버에 알리고
        if (HeroG_Server.isLogin)
            Server_MainApi.MainServer.Data_ToServerSavr(HeroKey + ":" + CheatInfo);
        else
        {
            //서버에 못띄우면 로컬에 남겨둠---
            string cheatdata = PlayerPrefs.GetString("XDATA", string.Empty);
            if (cheatdata != string.Empty)
                cheatdata += "&";
            cheatdata += CheatInfo;
            PlayerPrefs.SetString("XDATA", cheatdata);
        }
        Debug.LogWarning("GetCheater!");
        // The Cheat flag is set and saved on both paths.
        PlayerPrefs.SetInt("Cheat", 1);
        PlayerPrefs.Save();
    }
}
