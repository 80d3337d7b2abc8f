/*
 * Runs a startup coroutine that checks the network, asks the server whether this device and
 * account are locked, and then either loads scene index 1 or shows a lock screen. Process drives
 * the whole flow and calls Server_CheckPass, which stores lock states in PlayerPrefs and sets
 * GamePass and the message text that Process reads afterwards. The "Cheat" and "ServerLock" flags
 * persist in PlayerPrefs between runs, so a lock found once still blocks play when offline.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class StartCheck : MonoBehaviour
{

    /// <summary>
    /// Starts true and is cleared only by a detected lock; Process reads it to choose between
    /// loading the game and showing the lock UI.
    /// </summary>
    private bool GamePass = true;
    /// <summary>
    /// Fixed equipment XML passed to UploadData along with the decoded local save when the server
    /// confirms a cheater lock.
    /// </summary>
    private string defaultHeroData = "<HeroG><Equip><ID>1</ID><Link>1013</Link><DmgMin>82</DmgMin><DmgMax>289</DmgMax><Def>0</Def><Skin>0</Skin><AffixLs><Affix><Link>12</Link><Values><Value>0.08</Value></Values></Affix></AffixLs><Dodge>0</Dodge><SkillPower>0.44</SkillPower></Equip><Equip><ID>2</ID><Link>3010</Link><DmgMin>94</DmgMin><DmgMax>187</DmgMax><Def>0</Def><Skin>0</Skin><AffixLs><Affix><Link>14</Link><Values><Value>0.1</Value></Values></Affix></AffixLs><Dodge>0</Dodge><SkillPower>0.28</SkillPower></Equip><Equip><ID>3</ID><Link>4010</Link><DmgMin>110</DmgMin><DmgMax>244</DmgMax><Def>0</Def><Skin>0</Skin><AffixLs><Affix><Link>7</Link><Values><Value>0.1</Value></Values></Affix><Affix><Link>2</Link><Values><Value>11</Value><Value>18</Value></Values></Affix></AffixLs><Dodge>0</Dodge><SkillPower>0.22</SkillPower></Equip><Equip><ID>4</ID><Link>6007</Link><DmgMin>27</DmgMin><DmgMax>48</DmgMax><Def>0</Def><Skin>0</Skin><AffixLs></AffixLs><Dodge>0</Dodge><SkillPower>0</SkillPower></Equip><Equip><ID>5</ID><Link>7010</Link><DmgMin>32</DmgMin><DmgMax>364</DmgMax><Def>0</Def><Skin>0</Skin><AffixLs><Affix><Link>2</Link><Values><Value>13</Value><Value>17</Value></Values></Affix><Affix><Link>12</Link><Values><Value>0.1</Value></Values></Affix></AffixLs><Dodge>0</Dodge><SkillPower>0.78</SkillPower></Equip><Equip><ID>6</ID><Link>8004</Link><DmgMin>36</DmgMin><DmgMax>42</DmgMax><Def>0</Def><Skin>0</Skin><AffixLs><Affix><Link>2</Link><Values><Value>23</Value><Value>33</Value></Values></Affix></AffixLs><Dodge>0</Dodge><SkillPower>0</SkillPower></Equip></HeroG>";

        /// <summary>
        /// Refreshed on each run by Process: PassHint gets a random five-digit suffix, and PassKey
        /// is its HeroCode encoding.
        /// </summary>
        public static string PassKey = "Null";
    public static string PassHint = "Null";
    public Text DisplayState;

    public GameObject CheaterDisplay;
    public GameObject LoadDisplay;


    /// <summary>
    /// Shown in DisplayState when play is blocked and the cheater screen is not used;
    /// Server_CheckPass fills it from the lock state.
    /// </summary>
    public string DispalyStateText;

	// Use this for initialization
	void Start ()  {

        StartCoroutine(Process());

	}


    IEnumerator Process()
    {
        PassHint = "HeroG" + UnityEngine.Random.Range(10000, 99999);
        PassKey = HeroCode.Encode(PassHint);
        Server_MainApi api = GetComponent<Server_MainApi>();
        // A missing key reads as an empty string, and an empty HeroG_Key skips the platform step
        // below.
        string HeroG_Key = PlayerPrefs.GetString("HeroG_Key", string.Empty);
        string HeroG_Mail = PlayerPrefs.GetString("Hero_Mail", string.Empty);
        string Imei = SystemInfo.deviceUniqueIdentifier;

        if (Application.isEditor)
        {
            Debug.Log(HeroG_Mail);
        }

        // Read before any server call, then read again at the end because Server_CheckPass or the
        // lock path may change them.
        bool isLocalCheat = PlayerPrefs.GetInt("Cheat", 0) == 1;
        bool isServerLock = PlayerPrefs.GetInt("ServerLock", 0) == 1;

        // The probe's result is not returned; it is read from TestNet's static flag after the
        // coroutine ends.
        yield return StartCoroutine(TestNet.checkInternetConnection());
        yield return 0;
        bool isLinkNet = TestNet.NetTestResult;

        if (isLinkNet)
            api.Init();

        yield return 0;
        // The server path needs both reachability and api.isLink after Init; otherwise only the
        // stored server lock is checked.
        if (isLinkNet && api.isLink)    // 執行診 Server 檢查
        {
            //======= 設定版號/Imei ========//
            if (HeroG_Key != string.Empty && PlayerPrefs.GetInt("SetPlatform",0)!=1)
            {
                // Sent only when a key exists and "SetPlatform" is not 1; the loop yields each
                // frame until the reply arrives.
                ServerEvent SetPlatform = HeroG_Server.SetPlatformAndIMEI(HeroG_Key);
                while (SetPlatform.isWait) yield return 0;
            }
            if (!isLocalCheat)
            {
                // A clean local state asks the server for this mail and device's lock status.
                yield return StartCoroutine(Server_CheckPass(HeroG_Mail, Imei));
            }
            else
            {
                // A locally flagged cheater is reported to the server for locking.
                ServerEvent lockUser = HeroG_Server.LockCheater(HeroG_Mail, Imei);
                while (lockUser.isWait) yield return 0;
                
                //已經鎖定
                if (lockUser.isOK)
                {
                    //鎖定Server
                    PlayerPrefs.SetInt("ServerLock", 1);
                    //切換資料
                    HeroG_Server.UploadData(HeroG_Key, HeroCode.Decode(PlayerPrefs.GetString("XmlSave")), defaultHeroData);
                    // Only a confirmed lock blocks play here; if the lock request fails, the game
                    // still loads.
                    GamePass = false;
                }

                // A pending "XDATA" message is sent, prefixed with the key and a colon, then
                // deleted and saved so later runs skip it unless it is written again.
                string cheaterMsg = PlayerPrefs.GetString("XDATA",string.Empty);
                if (cheaterMsg != string.Empty)
                {
                    Server_MainApi.MainServer.Data_ToServerSavr(HeroG_Key + ":" + cheaterMsg);
                    PlayerPrefs.DeleteKey("XDATA");
                    PlayerPrefs.Save();
                }
                    
            }
        }
        else if (isServerLock) // 沒連線只檢查Server硬鎖
        {
            // Offline, only a stored server lock blocks play; the local cheat flag alone does not.
            GamePass = false;
        }
        

        if (GamePass)
        {
            // Loads build scene index 1 and yields each frame until loading completes.
            AsyncOperation LoadLevel = Application.LoadLevelAsync(1);
            while (LoadLevel.isDone == false)
            {
                yield return 0;
            }
        }
        else
        {
            isLocalCheat = PlayerPrefs.GetInt("Cheat", 0) == 1;
            isServerLock = PlayerPrefs.GetInt("ServerLock", 0) == 1;

            LoadDisplay.SetActive(false);
            // The cheater screen needs both flags, for example after state L13. Any other block
            // shows DispalyStateText, which keeps its earlier value if the state set no message.
            if (isServerLock && isLocalCheat) //切換
            {
                CheaterDisplay.SetActive(true);
            }            
            else
            {
                DisplayState.gameObject.SetActive(true);
                DisplayState.text = DispalyStateText;
            }
        }
    }


    /// <summary>
    /// Yields each frame until the device-lock reply arrives, then maps a failing state code to
    /// flags, GamePass and the message.
    /// </summary>
    IEnumerator Server_CheckPass(string mail, string imei)
    {
        ServerEvent se = HeroG_Server.CheckDeviceLock(mail,imei);
        while (se.isWait)
            yield return 0;

        if (!se.isOK)
        {
            switch (se.State)
            {
                // L13 and L16 set both persistent flags, so the next run takes the local-cheat
                // path, and this run ends on the cheater screen.
                case "L13"://被鎖
                    PlayerPrefs.SetInt("Cheat", 1);
                    PlayerPrefs.SetInt("ServerLock", 1);
                    GamePass = false;
                    break;
                case "L14"://小被鎖一陣子
                    DispalyStateText = "偵測到資料異常，帳號暫時鎖定";
                    GamePass = false;
                    break;
                case "L15"://雙修改者被鎖
                    DispalyStateText = "偵測到資料異常，帳號已鎖定";
                    GamePass = false;
                    break;
                case "L16":
                    PlayerPrefs.SetInt("Cheat", 1);
                    PlayerPrefs.SetInt("ServerLock", 1);
                    GamePass = false;
                    break;
                case "L17":
                    DispalyStateText = "Email資料異常";
                    GamePass = false;
                    break;
                // An unknown state shows the raw code but leaves GamePass true, so the game still
                // loads.
                default:
                    DispalyStateText = se.State;
                    break;


                    
            }
            
        }

        // Saves in every case, including when the check passed.
        PlayerPrefs.Save();

    }
}
