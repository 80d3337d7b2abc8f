/// <summary>
/// Sets and Gets Un-sharable data (aka in-game currency)
/// </summary>

using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Text;
using UnityEngine.UI;
using System;

public class MainData : MonoBehaviour {
	/// <summary>
	/// Assigned in InitSystem. Every static member that reaches mono or its instance fields needs
	/// InitSystem to have run first.
	/// </summary>
	public static MainData mono;
	/// <summary>
	/// Set to DefualHero in InitSystem. Skill, GetClass, LoadXml, XmlData and ClearSystemData all
	/// go through it.
	/// </summary>
	public static Data_Hero Hero;
	public static Data_EquipWeapon EquipWeapon;
	public static ItemSystem Items;
	/// <summary>
	/// Raised by each XmlData call and restored on load. OnDisable saves only while it is above
	/// zero, and CheckLockCheater compares it against Money.
	/// </summary>
	public static int SaveVersion;
	
	public UI_HomeScoreDisplay HomeScoreDisplay;
	/// <summary>
	/// Adds scaled frame time in Update for as long as this component updates.
	/// </summary>
	public static float time = 0f;
	public Text DebugInfo;
	public ItemSystem ItemSys;
	public MonsterBookSystem MonsterBookSys;
	public Server_MainApi ServerAPI_Link;
	public Text GameVersionDisplay;
	public Data_Hero DefualHero;

    // 設定 **************************************
    public static string Url_HeroG_HomePage = "https://www.studio.example/herog";
    public static string Url_HeroG_GoogleApp = "https://play.google.com/store/apps/details?id=com.example.HeroG";
    public static string Url_HeroG_IosApp = "https://itunes.apple.com/us/app/herog/id0000000000?l=zh&ls=1&mt=8";
    //***********************************************
    public static bool isDataSaving = false;
	public static int BestLevel = 0;
	/// <summary>
	/// A comma-separated list of granted entries. Entries are matched whole, never as substrings.
	/// </summary>
	public static string Competence = string.Empty;
	/// <summary>
	/// Has no storage of its own; it reads and writes HeroG_Process.PlayerName.
	/// </summary>
	public static string PlayerName
	{
		get{
			return HeroG_Process.PlayerName;
		}
		set{
			HeroG_Process.PlayerName = value;
		}
	}

	public static int MaxItemCount
	{
		get
		{
			return Technology.Build_Warehouse_CapacityMax;
		}
	}

	public static Data_Skill Skill
	{
		get
		{
			return Hero.HeroSkill;
		}
	}
	
	public static Server_MainApi ServerAPI
	{
		get
		{
			return mono.ServerAPI_Link;
		}
	}

	public static string DataString = string.Empty;
	public static bool isNewData = false;

	public static bool CheckCompetence( HeroG_UnlockPackage competence )
	{
		return CheckCompetence(competence.ToString());
	}

	static bool CheckCompetence(string competence)
	{
		// Splitting "A,B" yields A and B, so "A" is found while "AB" or " B" with a leading space
		// is not.
		string[] comps = Competence.Split(',');
		foreach (string comp in comps) {
			if(competence == comp)
				return true;
		}
		return false;
	}

	public static void AddCompetence( HeroG_UnlockPackage competence )
	{
		AddCompetence(competence.ToString());
	}

    /// <summary>
    /// Replaces rather than merges: the list is emptied, then each entry is added and granted again
    /// through ItemSystem.OnGetCompetence.
    /// </summary>
    public static void SetCompetence(string competence) {
        Competence = string.Empty;
        AddCompetence(competence);
    }

	/// <summary>
	/// "NULL" adds nothing. An entry already present is skipped; each new one is granted.
	/// </summary>
	public static void AddCompetence(string competence)
	{
		if(competence != "NULL")
		{
			string[] comps = competence.Split(',');
			foreach (string comp in comps) {
				if(CheckCompetence(comp))
					continue;
				if(Competence.Length > 0)
					Competence += ",";
				Competence += comp;
				ItemSystem.OnGetCompetence(comp);
			}
		}
		// Runs even when nothing was added, including for "NULL".
		MissionSystem.SystemUpdate();
	}

    public static void ClearCompetence() {
        Competence = string.Empty;
    }

    public string GameVersion {
        get {
            return Application.version;
        }
    }

	void Update()
	{
		time += Time.deltaTime;
	}
	
	/// <summary>
	/// Sets mono and Hero before any loader runs. Each stage updates DebugInfo and yields one
	/// frame, so the label and LoadingBar are drawn before the blocking load. Unused resources are
	/// released after each stage.
	/// </summary>
	public IEnumerator InitSystem()
	{
		DebugInfo.gameObject.SetActive(true);
		LoadingBar.gameObject.SetActive(true);
		DebugInfo.text = "Initialization";

		GameVersionDisplay.text = "Ver"+GameVersion+( Application.productName.Contains("Demo") ? "Demo" : string.Empty );

		mono = this;
		Hero = DefualHero;

		DebugInfo.text = "Load Language...";
		// Language is the only stage awaited as a coroutine; every later stage is a single
		// synchronous call.
		yield return StartCoroutine( Language.LoadLangueage(this) );
		DebugInfo.text = "Load Equips...";
		yield return 0;
		EquipSystem.LoadAntetype();
		Resources.UnloadUnusedAssets();

		LoadingBar.Value = 0.05f;
		LoadingBar.NoLerp();
		DebugInfo.text = "Load Units...";
		yield return 0;
		ArmySystem.LoadUnits();
		Resources.UnloadUnusedAssets();

		LoadingBar.Value = 0.1f;
		LoadingBar.NoLerp();
		DebugInfo.text = "LoadG Affixs...";
		yield return 0;
		GameAffixSystem.LoadAffix();
		Resources.UnloadUnusedAssets();
		
		LoadingBar.Value = 0.15f;
		LoadingBar.NoLerp();
		DebugInfo.text = "Load Skills...";
		yield return 0;
		SkillSystem.LoadSkills();
		Resources.UnloadUnusedAssets();
		
		LoadingBar.Value = 0.2f;
		LoadingBar.NoLerp();
		DebugInfo.text = "Load Building...";
		yield return 0;
		BuildingSystem.LoadShells();
		Resources.UnloadUnusedAssets();
		
		LoadingBar.Value = 0.25f;
		LoadingBar.NoLerp();
		DebugInfo.text = "Load Achievement...";
		yield return 0;
		AchievementSystem.LoadAchievement();
		Resources.UnloadUnusedAssets();
		
		LoadingBar.Value = 0.30f;
		LoadingBar.NoLerp();
		DebugInfo.text = "System Setting...";
		yield return 0;
		GameSetting.Load();
		Resources.UnloadUnusedAssets();

		LoadingBar.Value = 0.35f;
		LoadingBar.NoLerp();
		DebugInfo.text = "Load Technologys...";
		yield return 0;
		TechnologySystem.LoadTechnologys();
		Resources.UnloadUnusedAssets();

		LoadingBar.Value = 0.40f;
		LoadingBar.NoLerp();
		DebugInfo.text = "Load Monsters...";
		yield return 0;
		MonsterBookSys.LoadMonsterBook();
		Resources.UnloadUnusedAssets();

		LoadingBar.Value = 0.50f;
		LoadingBar.NoLerp();
		DebugInfo.text = "Load GameStages...";
		yield return 0;
		StageSystem.InitLoadStages();
		Resources.UnloadUnusedAssets();
		
		LoadingBar.Value = 0.60f;
		LoadingBar.NoLerp();
		DebugInfo.text = "Load Information Collection...";
		yield return 0;
		InformationCollectionSystem.LoadInformationCollection();
		Resources.UnloadUnusedAssets();

		LoadingBar.Value = 0.70f;
		LoadingBar.NoLerp();
		DebugInfo.text = "Load Missions...";
		yield return 0;
		MissionSystem.LoadMission();
		Resources.UnloadUnusedAssets();
		
		LoadingBar.Value = 0.80f;
		LoadingBar.NoLerp();
		DebugInfo.text = "Load Items...";
		yield return 0;
		ItemSys.LoadAntetype();
		Resources.UnloadUnusedAssets();
		
		LoadingBar.Value = 1f;
		LoadingBar.NoLerp();
		
		yield return 0;

		DebugInfo.gameObject.SetActive(false);
		LoadingBar.gameObject.SetActive(false);
		Achievement_GameTimer.PlayTimer();
		System.GC.Collect ();
	}

	/// <summary>
	/// A handle returned by LoadLocalDataSync, so callers can poll isDone.
	/// </summary>
	public class DataLoadState
	{
		public bool isDone;
	}
	/// <summary>
	/// A single shared instance: every LoadLocalDataSync call resets and returns this same object.
	/// </summary>
	static DataLoadState DataState = new DataLoadState();

	public static void NewData()
	{
		isNewData = true;
        // Queues NewDataPlayDrama to play at home. LoadNetXml clears it again with null.
        DramaSystem.SetPlayAtHome(mono.NewDataPlayDrama);

        //New Item!!
        ItemSystem.AddItem(3, 10);
	}

	/// <summary>
	/// Each currency is kept as two scaled shares: slots 0 and 3 for Gem, 1 and 4 for Badge, 2 and
	/// 5 for Money. FakeValueData mirrors the plain values. A getter rebuilds the value from its
	/// shares and reports any mismatch with the mirror through HeroG_Process.HaHa_IamCheater.
	/// </summary>
	static long[] GameValueData = new long[6];
	static int[] FakeValueData = new int[3]; // Gem Badge Money

    public static void SetGem(int gem) {
        Gem = gem;
    }

    public static int GetGem() {
        return Gem;
    }

	/// <summary>
	/// Example: setting 100 with a random share of 40 stores 40 × 217 = 8680 and 60 × -317 =
	/// -19020. Reading gives 8680/217 + -19020/-317 = 40 + 60 = 100, which matches
	/// FakeValueData[0].
	/// </summary>
	private static int Gem
	{
		get{
			int value  = (int)(GameValueData[0] / 217 + GameValueData[3] / -317);
			if( value != FakeValueData[0] )
				HeroG_Process.HaHa_IamCheater(HeroG_Process.HeroKey+"_modify:Gem="+FakeValueData[0]);
			return value;
		}
		set{
			// The shares are longs: a capped 99999999 × 317 is about 3.2e10, beyond int range.
			value = Mathf.Min( value,99999999);
			FakeValueData[0] = value;
			// With int bounds Random.Range excludes the upper bound. For a positive value the
			// first share is therefore 0 to value-1, and the second share is at least 1.
			GameValueData[0] = UnityEngine.Random.Range(0,value);
			GameValueData[3] = value - GameValueData[0];
			GameValueData[0] *= 217;
			GameValueData[3] *= -317;
			// Only the Gem setter refreshes the home display, the store and the technology UI.
			mono.HomeScoreDisplay.UpdateValue();
            UI_HeroG_Store.UpdateValue();
            UI_Technology.UpdateGem();
		}
	}
	
	public static void AddBadge(int badge)
	{
		// This runs the getter, including its mismatch check, before the new total goes through
		// the setter.
		Badge += badge;
	}

	public static int GetBadge()
	{
		return Badge;
	}

	private static int Badge
	{
		get{
			int value = (int)(GameValueData[1] / -717 + GameValueData[4] / 617);
			if( value != FakeValueData[1] )
				HeroG_Process.HaHa_IamCheater(HeroG_Process.HeroKey+"_modify:Badge="+FakeValueData[1]);
			return value;
		}
		set{
			value = Mathf.Min( value, 99999999);
			FakeValueData[1] = value;
			GameValueData[1] = UnityEngine.Random.Range(0,value);
			GameValueData[4] = value - GameValueData[1];
			GameValueData[1] *= -717;
			GameValueData[4] *= 617;
		}
	}

	/// <summary>
	/// Example: with Money at 500, a cost of 200 leaves 300 and returns true, while a cost of 600
	/// returns false and leaves 500. A negative cost overwrites Money with a fixed negative value,
	/// reports it, and returns false.
	/// </summary>
	public static bool CostMoney(int cost)
	{
		if(cost < 0){
			Money = -4878787;
			HeroG_Process.HaHa_IamCheater(HeroG_Process.HeroKey+"_modify:MoneyCost="+cost);
		}
		else if(Money >= cost)
		{
			Money -= cost;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Same rules as CostMoney, applied to Badge.
	/// </summary>
	public static bool CostBadge(int cost)
	{
		if(cost < 0){
			Badge = -4878787;
			HeroG_Process.HaHa_IamCheater(HeroG_Process.HeroKey+"_modify:BadgeCost="+cost);
		}
		else if(Badge >= cost)
		{
			Badge -= cost;
			return true;
		}
		return false;
	}
	
	public static void AddMoney(int money)
	{
		Money += money;
	}

	public static int GetMoney()
	{
		return Money;
	}

	private static int Money
	{
		get{
			int value = (int)(GameValueData[2] / 617 + GameValueData[5] / -727);
			if( value != FakeValueData[2] )
				HeroG_Process.HaHa_IamCheater(HeroG_Process.HeroKey+"_modify:Money="+FakeValueData[2]);
			return value;
		}
		set{
			value = Mathf.Min( value, 99999999);
			FakeValueData[2] = value;
			GameValueData[2] = UnityEngine.Random.Range(0,value);
			GameValueData[5] = value - GameValueData[2];
			GameValueData[2] *= 617;
			GameValueData[5] *= -727;
		}
	}

	public static List<Data_Class> GetClass()
	{
		List<Data_Class> returnValue = new List<Data_Class>();
		// Collects the Data_Class components found by GetComponentsInChildren, which by default
		// skips inactive objects, and leaves out the one assigned to Hero.
		foreach (Data_Class data in mono.GetComponentsInChildren<Data_Class>()) {
			if(data != Hero)
			{
				returnValue.Add(data);
			}
		}
		return returnValue;
	}

	/// <summary>
	/// Both public entry points start SaveDelay with the same arguments.
	/// </summary>
	public static void SaveXml(float daley, bool uploadServer)
	{
		mono.StartCoroutine(SaveDelay(daley, uploadServer));
	}

	public static void SaveXmlNow(float daley, bool uploadServer)
	{
		mono.StartCoroutine(SaveDelay(daley, uploadServer));
	}

	/// <summary>
	/// Does nothing unless HeroG_Server.isLogin is true when it starts. The upload begins one
	/// second after SaveXml returns, and SaveXml returns as soon as its coroutine has started.
	/// </summary>
	public static IEnumerator SaveDelay(float time, bool uploadServer){
        if (HeroG_Server.isLogin) {
            yield return new WaitForSeconds(time);
            SaveXml();
            if (uploadServer) {
                yield return new WaitForSeconds(1f);
                HeroG_Server.UploadData();
            }
        }
    }

	/// <summary>
	/// Spreads building, encoding and storing the save over several frames. isDataSaving stays true
	/// until WriteData_IO returns. PlayerPrefs receives the HeroCode-encoded text under XmlSave,
	/// while DataString keeps the plain XML.
	/// </summary>
	static IEnumerator SaveProcess()
	{
		isDataSaving = true;
		System.GC.Collect();

		Achievement_GameTimer.UpdateTimer();
		// XmlData raises SaveVersion, so each save carries a higher number than the one before.
		var xml = XmlData();
		yield return 0;
		var dataChar = xml.GetData();
		yield return 0;
		DataString = new string(dataChar);
		yield return 0;
		string encode = HeroCode.Encode(DataString);
		yield return 0;
		GameSetting.Save();
		PlayerPrefs.SetString("XmlSave", encode );
		PlayerPrefs.Save();
		yield return 0;
		WriteData_IO();
		isDataSaving = false;
		
		// Runs after storage, so it checks the values that were just saved.
		CheckLockCheater();
	}

    static void CheckLockCheater() {
        // Badge above 5000 is reported at any SaveVersion. Money above 5,000,000 is reported only
        // while SaveVersion is below 100.
        if (Badge > 5000) {
            string str = HeroG_Process.HeroKey + "_ErrorData:Badge=" + Badge;
            HeroG_Process.HaHa_IamCheater(str);
        }
        if (Money > 5000000 && SaveVersion < 100) {
            string str = HeroG_Process.HeroKey +
                "_ErrorData:SaveVersion=" + SaveVersion +
                ",Money=" + Money;
            HeroG_Process.HaHa_IamCheater(str);
        }
    }

    /// <summary>
    /// Does the same steps as SaveProcess within one frame, but without isDataSaving or
    /// CheckLockCheater. OnDisable calls it.
    /// </summary>
    static void SaveXmlNow()
	{
		Achievement_GameTimer.UpdateTimer();
		var xml = XmlData();
		var dataChar = xml.GetData();
		DataString = new string(dataChar);
		string encode = HeroCode.Encode(DataString);
		GameSetting.Save();
		PlayerPrefs.SetString("XmlSave", encode );
		PlayerPrefs.Save();
		WriteData_IO();
	}

    static void WriteData_IO() {
    }

	public static void SaveXml()
	{
		mono.StartCoroutine(SaveProcess());
	}

	/// <summary>
	/// With SaveVersion back at zero, OnDisable also stops writing the current state back.
	/// </summary>
	public static void DeleteXml()
	{
		SaveVersion = 0;
		PlayerPrefs.DeleteKey ("XmlSave");
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Stores the LoadData asset text as the save, clears every system, and loads it like a local
	/// save.
	/// </summary>
	public static void LoadTestData()
	{
		PlayerPrefs.SetString("XmlSave" , mono.LoadData.text);
		ClearSystemData();
		LoadLocalXml();
	}

	public static void LoadLocalXml()
	{
		try{
			if(PlayerPrefs.HasKey("XmlSave"))
			{
				// If decoding yields no text, the stored string itself is parsed, so a save kept
				// as plain XML still loads.
				string code = HeroCode.Decode( PlayerPrefs.GetString("XmlSave") );
				DataString = code;
				if(code == string.Empty)
					code = PlayerPrefs.GetString("XmlSave");
				LoadXml( code );
			}
			else//new data
			{
				ClearSystemData();
				NewData();
				MissionSystem.SystemUpdate();
			}
            AchievementSystem.UpdateMsgCheck();
		}
		catch(Exception e){
			Debug.LogError("LoadError"+e);
		}
	}
	
	public static void LoadNetXml( string code )
	{
		try{	
			ClearSystemData();
			isNewData = false;
			LoadXml( code );
			
			DramaSystem.SetPlayAtHome(null);
			// StartCoroutine runs SaveProcess up to its first yield immediately, and XmlData runs
			// before that yield. The saved data therefore still holds the loaded Competence; only
			// the value in memory is emptied afterwards.
			SaveXml();
			Competence = string.Empty;
		}
		catch(Exception e){
			Debug.LogError("LoadError"+e);
		}
	}

	static void LoadXml( string code )
	{
		// Needs a root element named HeroG. Each system looks up its own child by name, so the
		// order of children in the file does not matter.
		var _DataXml = new XmlDocument();
		_DataXml.LoadXml( code );
		XmlNode _GameNode = _DataXml.SelectSingleNode("HeroG");
		
		// The order of these calls decides which systems see each other's loaded data. GiftBox is
		// loaded last, here and in LoadingDataSync.
		SaveVersion = (int)NodeXml.GetNodeVal(_GameNode, "SaveVersion");
		// Money and Badge go through their setters, so their shares and mirrors are rebuilt from
		// the loaded numbers.
		Money = (int)NodeXml.GetNodeVal (_GameNode,"Money");
		Badge = (int)NodeXml.GetNodeVal (_GameNode,"Badge");
		Competence = (string)NodeXml.GetNodeVal (_GameNode,"Competence");
		PlayerName = (string)NodeXml.GetNodeVal (_GameNode,"PlayerName");

		EquipSystem.LoadXml( _GameNode.SelectSingleNode("Equips") );
		ItemSystem.LoadXml( _GameNode.SelectSingleNode("ItemSys") );
		Hero.LoadXml( _GameNode.SelectSingleNode("Hero") );
		ArmySystem.LoadXML( _GameNode.SelectSingleNode("Army") );
		InformationCollectionSystem.LoadXml( _GameNode.SelectSingleNode("InformationCollection") );
		MissionSystem.LoadXml( _GameNode.SelectSingleNode("Mission") );
		EggSystem.LoadXml( _GameNode.SelectSingleNode("Egg") );
		TechnologySystem.LoadXml( _GameNode.SelectSingleNode("TecSys") );
		StageSystem.LoadXml( _GameNode.SelectSingleNode("StageSys") );
		BuildingSystem.LoadXml( _GameNode.SelectSingleNode("BuildingSys") );
		MailBoxSystem.LoadXml( _GameNode.SelectSingleNode("MailSys") );
		MonsterBookSystem.LoadXML( _GameNode.SelectSingleNode("MonsterBook") );
		AchievementSystem.LoadXML( _GameNode.SelectSingleNode("Achievement") );
		GiftBoxSystem.LoadXml( _GameNode.SelectSingleNode("GBox") );
	}

	public static void ClearSystemData()
	{
		// Zeroing through the setters keeps each pair of shares consistent with its mirror.
		Money = 0;
		Badge = 0;
		SaveVersion = 0;
		InformationCollectionSystem.Clear();
		StageSystem.Clear();
		EquipSystem.Clear();
		ItemSystem.Clear();
		ArmySystem.Clear();
		Hero.Clear();
		TechnologySystem.Clear();
		MissionSystem.Clear();
		BuildingSystem.Clear();
		MailBoxSystem.Clear();
		AchievementSystem.Clear();
		MonsterBookSystem.Clear();
		EggSystem.Clear();
		GiftBoxSystem.Clear();
        AchievementSystem.UpdateMsgCheck();
	}

	public static NodeXml XmlData()
	{
		// Raised before its node is built, so the file stores the new count.
		SaveVersion ++;

		var GameVersion = new NodeXml("GameVersion",mono.GameVersion);
		var SaveVersionNode = new NodeXml("SaveVersion",SaveVersion);
		var MoneyNode = new NodeXml("Money",Money);
		var BadgeNode = new NodeXml("Badge",Badge);
		var CompetenceNode = new NodeXml("Competence",Competence);
		var PlayerNameNode = new NodeXml("PlayerName",PlayerName);

		var EquipsNode = EquipSystem.XmlData();
		var ItemsNode = ItemSystem.XmlData();
		var HeroNode = Hero.XmlData();
		var ArmyNode = ArmySystem.XmlData();
		var InformationCollectionNode = InformationCollectionSystem.XmlData();
		var MissionNode = MissionSystem.XmlData();
		var EggNode = EggSystem.XmlData();
		var TecSysNode = TechnologySystem.XmlData();
		var StageSysNode = StageSystem.XmlData();
		var BuildingSysNode = BuildingSystem.XmlData();
		var MailSysNode = MailBoxSystem.XmlData();
		var MonsterBookNode = MonsterBookSystem.XmlData();
		var AchievementNode = AchievementSystem.XmlData();
		var GBoxNode = GiftBoxSystem.XmlData();

		// This order is only the order written; loading finds children by name.
		return new NodeXml( "HeroG" 
		                   ,new NodeXml[]{
			GameVersion
			,SaveVersionNode
			,MoneyNode
			,BadgeNode
			,CompetenceNode
			,PlayerNameNode
            ,EquipsNode
            ,ItemsNode
            ,HeroNode
            ,ArmyNode
            ,InformationCollectionNode
            ,MissionNode
            ,EggNode
            ,TecSysNode
            ,StageSysNode
            ,BuildingSysNode
            ,MailSysNode
            ,MonsterBookNode
            ,AchievementNode
            ,GBoxNode			
		});
	}

	public void ExitGame()
	{
		Application.Quit();
	}
	
	public void OnDisable()
	{
		// SaveVersion is above zero only once a save has been loaded or written, so a session that
		// has done neither writes nothing here.
		if(SaveVersion > 0)
		{
			GameSetting.Save();
			SaveXmlNow();
		}
	}

	public static DataLoadState LoadLocalDataSync()
	{
		// isDone turns true only at the end of LoadingDataSync. The new-data path and a parse
		// failure return the handle without starting that coroutine.
		DataState.isDone = false;
		if(PlayerPrefs.HasKey("XmlSave"))
		{
			string code = HeroCode.Decode( PlayerPrefs.GetString("XmlSave") );
			if(code == string.Empty)
				code = PlayerPrefs.GetString("XmlSave");
			
			XmlNode _GameNode = null;
			try{
				var _DataXml = new XmlDocument();
				_DataXml.LoadXml( code );
				_GameNode = _DataXml.SelectSingleNode("HeroG");
			}
			catch(Exception e){
				_GameNode = null;
				Debug.LogError("LoadError"+e);
			}

			if(_GameNode != null)
				mono.StartCoroutine(mono.LoadingDataSync(_GameNode));		
		}
		else//new data
		{
			ClearSystemData();
			NewData();
			MissionSystem.SystemUpdate();
		}
		return DataState;
	}

	IEnumerator LoadingDataSync( XmlNode GameNode )
	{
		// If the stored GameVersion is 1.01, the saved content is skipped and NewData runs
		// instead.
		float gameVer = (float)NodeXml.GetNodeVal(GameNode, "GameVersion");
		if(gameVer == 1.01)
		{
			NewData();
		}
		else
		{
		    SaveVersion = (int)NodeXml.GetNodeVal(GameNode, "SaveVersion");
		    Money = (int)NodeXml.GetNodeVal (GameNode,"Money");
			Badge = (int)NodeXml.GetNodeVal (GameNode,"Badge");
			Competence = (string)NodeXml.GetNodeVal (GameNode,"Competence");
		
			// Equipment loads as an awaited coroutine across frames. The other systems load
			// synchronously, in the same order as LoadXml.
			yield return StartCoroutine(EquipSystem.LoadXmlSync( GameNode.SelectSingleNode("Equips") ));
			ItemSystem.LoadXml( GameNode.SelectSingleNode("ItemSys") );
			Hero.LoadXml( GameNode.SelectSingleNode("Hero") );
			ArmySystem.LoadXML( GameNode.SelectSingleNode("Army") );
			InformationCollectionSystem.LoadXml( GameNode.SelectSingleNode("InformationCollection") );
			MissionSystem.LoadXml( GameNode.SelectSingleNode("Mission") );
			EggSystem.LoadXml( GameNode.SelectSingleNode("Egg") );
			TechnologySystem.LoadXml( GameNode.SelectSingleNode("TecSys") );
			StageSystem.LoadXml( GameNode.SelectSingleNode("StageSys") );
			BuildingSystem.LoadXml( GameNode.SelectSingleNode("BuildingSys") );
			MailBoxSystem.LoadXml( GameNode.SelectSingleNode("MailSys") );
			MonsterBookSystem.LoadXML( GameNode.SelectSingleNode("MonsterBook") );
			AchievementSystem.LoadXML( GameNode.SelectSingleNode("Achievement") );
			GiftBoxSystem.LoadXml( GameNode.SelectSingleNode("GBox") );
		}
		DataState.isDone = true;
        AchievementSystem.UpdateMsgCheck();
	}

	/// <summary>
	/// Queued for the home screen by NewData.
	/// </summary>
	public Drama NewDataPlayDrama;
	/// <summary>
	/// Shown and stepped through during InitSystem, and hidden when it finishes.
	/// </summary>
	public UIValueBar LoadingBar;
	/// <summary>
	/// Save text that LoadTestData writes into PlayerPrefs and then loads.
	/// </summary>
	public TextAsset LoadData;
}
