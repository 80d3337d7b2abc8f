/*
 * Defines missions as data assets built from pluggable accept conditions, failure checks,
 * completion targets and rewards, plus a static registry that tracks them at runtime. LoadMission
 * fills the registry from the assets on the scene's MissionSystem. LoadXml then restores
 * completed, accepted and read states by mission ID, and XmlData writes them back as comma-joined
 * ID lists. SystemUpdate scans every loaded mission to auto-accept or list the newly eligible
 * ones, and drops accepted missions whose failure checks fire. MissionComplete runs a mission's
 * rewards as coroutines in order, then records completion, refreshes dependent UI and saves.
 * Completion is remembered only for one-time and mainline missions, so others can be taken again.
 */
using System;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds one mission's configuration, while its accepted and complete state lives in
/// MissionSystem's static lists and is looked up by MissionID; a duplicated ID resolves to the
/// first mission in load order.
/// </summary>
public class Mission : ScriptableObject {
	public bool DebugMode;					//除錯專用
	public int MissionID;					//任務編號
	public bool Once;						//是否為一次性任務
	public bool AutoAccept;					//自動接受?
	public Drama PlayStoryOnGetMission;		//接到任務時播放劇情
	public List<MissionAcceptCondition> AcceptConditions;	//接受限制條件(其中一個為false就不接受任務)
	public List<MissionFailure> Failures;	//任務失敗條件(其中一個為true就任務失敗)
	public List<MissionTarget> Targets;		//任務完成條件(其中一個為false就未達成)
	public List<MissionReward> Rewards;		//獲得獎品
	public List<CustomMail> GetMailOnComplete;	//完成任務送出郵件
	public string ClearAddIC = string.Empty;			//完成時重置IC
	public Data_Item QuestItem;				//任務物品(接受時放入物品欄作為追蹤用)
	public bool isTargetBuild;				//是否指定目標建築
	public BuildingType TargetBuild;		//目標建築
	public bool isMainline;					//是否為主線任務 不可放棄

	[NonSerialized]
	public bool isRead;						//是否查看任務內容

	/// <summary>
	/// Text key shared by name and info: MissionID 5 gives 26005, and the name and info read index
	/// 0 and 1 of that entry.
	/// </summary>
	int MissionInfoKey{
		get{return 26000 + MissionID;}
	}

	public string MissionName{
		get{
				return Language.GetText(MissionInfoKey,"@",0);
		}
	}

	public string MissionInfo{
		get{
				return Language.GetText(MissionInfoKey,"@",1);
		}
	}

	public bool isComplete{
		get{return MissionSystem.isMissionComplete(MissionID);}
	}

	public bool isAchieve{
		get{return CheckAchieve();}
	}

	public bool isAccept{
		get{return MissionSystem.isMissionAccept(MissionID);}
	}

	/// <summary>
	/// True as soon as one reward reports isOnlineMode; an empty reward list gives false.
	/// </summary>
	public bool isGetRewartRequireONLINE{
		get{
			foreach(MissionReward r in Rewards){
				if(r.isOnlineMode)return true;
			}
			return false;
		}
	}

	/// <summary>
	/// Lets each target initialize against its owning mission; MissionSystem calls this on load and
	/// again on Clear.
	/// </summary>
	public void OnLoad(){
		foreach(MissionTarget t in Targets){
			t.OnLoad(this);
		}
	}

	/// <summary>
	/// Stops at the first condition that fails; an empty condition list accepts.
	/// </summary>
	public bool CheckAcceptMission(){
		bool accept = true;
		foreach(MissionAcceptCondition mc in AcceptConditions){
			accept = mc.Check();
			if(!accept)break;
		}
		return accept;
	}

	/// <summary>
	/// Stops at the first check that reports failure; an empty list never fails.
	/// </summary>
	public bool CheckFailure(){
		bool failure = false;
		foreach(MissionFailure ff in Failures){
			failure = ff.Check();
			if(failure)break;
		}
		return failure;
	}

	/// <summary>
	/// Every target must pass and the loop stops at the first that does not, so a mission with no
	/// targets counts as achieved.
	/// </summary>
	public bool CheckAchieve(){
		bool achieve = true;
		foreach(MissionTarget tg in Targets){
			achieve = tg.Check();
			if(!achieve)break;
		}
		return achieve;
	}

	/// <summary>
	/// Each reward's coroutine is awaited before the next one starts, so rewards apply in list
	/// order. Target OnComplete hooks, such as counter resets, run only after every reward has
	/// finished. Mails follow, then one increment of the ClearAddIC entry when that string is
	/// non-empty.
	/// </summary>
	public IEnumerator GetReward(MonoBehaviour mono){
		foreach(MissionReward r in Rewards){
			yield return mono.StartCoroutine(r.GetReward());
		}
		foreach(MissionTarget r in Targets){
			r.OnComplete();
		}
		foreach(CustomMail m in GetMailOnComplete){
			m.GetMail();
		}
		if(ClearAddIC.Length>0){
			InformationCollectionSystem.Collection(ClearAddIC,1);
		}
	}
}

/// <summary>
/// Base accept condition that always passes; subclasses override Check.
/// </summary>
public class MissionAcceptCondition : ScriptableObject {
	public virtual bool Check(){
		return true;
	}
}

/// <summary>
/// Base target: Check passes and the hooks do nothing, so a bare instance never blocks completion.
/// </summary>
public class MissionTarget : ScriptableObject {

	public virtual string Info(){
		return string.Empty;
	}
	public virtual bool Check(){
		return true;
	}
	public virtual void OnComplete(){}
	public virtual void OnLoad(Mission mission){}
	
}

/// <summary>
/// Subclasses override Check; the base returns true, which CheckFailure treats as failure.
/// </summary>
public class MissionFailure : ScriptableObject {
	public virtual bool Check(){
		return true;
	}
}

#region MissionAcceptCondition
public class MissionAcceptCondition_CompleteMission : MissionAcceptCondition {
	public Mission PevMission;
	/// <summary>
	/// Passes only once PevMission is in the completed list, which holds only one-time and mainline
	/// missions.
	/// </summary>
	public override bool Check(){
		return PevMission.isComplete;
	}
}

public class MissionAcceptCondition_ContainsItem : MissionAcceptCondition {
	public Data_Item Item;
	public override bool Check(){
		// Either a regular inventory entry or a quest item with the same ID satisfies the
		// condition.
		return ItemSystem.ContainItem(Item.ID) || ItemSystem.ContainQuestItem(Item.ID);
	}
}

public class MissionAcceptCondition_GamePass : MissionAcceptCondition {
	public HeroG_UnlockPackage PassName;
	public override bool Check(){
		return MainData.CheckCompetence(PassName);
	}
}

public class MissionAcceptCondition_IC_Check : MissionAcceptCondition {
	public InformationCollection IC;
	public Op Operation;
	public enum Op{
		GreaterThen,
		LessThan,
		Equal,
	}
	public int Number;
	/// <summary>
	/// Comparisons are strict: with Number 3, GreaterThen needs a count of 4 or more and LessThan
	/// needs 2 or less.
	/// </summary>
	public override bool Check(){
		int ICCount = IC.Count;
		bool r = false;
		switch(Operation){
			case Op.Equal:r = ICCount == Number;break;
			case Op.GreaterThen:r = ICCount > Number;break;
			case Op.LessThan:r = ICCount < Number;break;

		}
		return r;
	}
}
#endregion
#region MissionReward

/// <summary>
/// Base reward: display properties default to empty, and RewardDisplayers wraps title, info and
/// icon into a single entry unless overridden.
/// </summary>
public class MissionReward : ScriptableObject {
	public virtual Sprite Icon{get{return null;}}
	public virtual string RewardTitle{get{return string.Empty;}}
	public virtual string CountInfo{get{return string.Empty;}}
	public virtual string RewardInfo {get{return string.Empty;}}
	public virtual string Info(){
		return string.Empty;
	}

	
	public virtual bool isOnlineMode{
		get{
			return false;
		}
	}

	/// <summary>
	/// Runs as a coroutine so that rewards waiting on the server can be awaited by
	/// Mission.GetReward.
	/// </summary>
	public virtual IEnumerator GetReward(){
		yield return 0;
	}
	/// <summary>
	/// A leading '@' names a reward asset under the mission reward resource folder, and any other
	/// string is handed to MailBoxReward.StrToReward. The name must have at least one character,
	/// since its first character is read.
	/// </summary>
	public static MissionReward GetRewardByName(string name){
		if(name[0] == '@'){
			return Resources.Load<MissionReward>("GameData/Mission/MissionReward/"+name.Substring(1));
		}else{
			return MailBoxReward.StrToReward(name);
		}
	}
	public virtual RewardDiaplay[] RewardDisplayers {get{return new RewardDiaplay[]{new RewardDiaplay(RewardTitle,RewardInfo,Icon)};}}
	public struct RewardDiaplay{
		public string title;
		public string context;
		public Sprite icon;
		public RewardDiaplay(string Title,string Context,Sprite Icon){
			icon = Icon;
			context = Context;
			title = Title;
		}
	}
}

public class MissionReward_GetMoney : MissionReward {
	public Sprite IconImage;
	public int Count;
	public override Sprite Icon{
		get{return IconImage;}
	}
	public override string CountInfo{
		get{return Count.ToString();}
	}

	public override IEnumerator GetReward (){
		MainData.AddMoney(Count);
		yield return 0;
	}
	public override string RewardTitle{
		get{return Language.GetText(10113);}
	}
	public override string RewardInfo{
		get{return CommonWords.Sys_Money + " x " + Count;}
	}
}

public class MissionReward_GetGamePass : MissionReward {
	public Sprite IconImage;
	public string UnlockPackage;
	public override Sprite Icon{
		get{return ItemSystem.GetPassItemImage(UnlockPackage);}
	}
	public override string CountInfo{
		get{return string.Empty;}
	}

	/// <summary>
	/// Waits one frame, then grants the package locally and saves the unlock to the server.
	/// </summary>
	public override IEnumerator GetReward (){
		yield return 0;
		MainData.AddCompetence(UnlockPackage);
		HeroG_Server.SaveStageUnlock(UnlockPackage);
	}
	public override string RewardTitle{
		get{return Language.GetText(10113);}
	}
	public override string RewardInfo{
		get{
			return Language.GetText(24401,"@",0);
		}
	}
	/// <summary>
	/// Makes Mission.isGetRewartRequireONLINE true for any mission carrying this reward.
	/// </summary>
	public override bool isOnlineMode{
		get{
			return true;
		}
	}
}

public class MissionReward_UnlockStage : MissionReward {
	public int StageFileID;
	/// <summary>
	/// Loads every StageFile under the stage resource folder and returns the first with a matching
	/// ID, or null; Icon, RewardInfo and GetReward each repeat this search.
	/// </summary>
	public StageFile stage{
		get{
			foreach(StageFile f in Resources.LoadAll<StageFile>("GameData/Stage/StageFile")){
				if(f.ID == StageFileID)return f;
			}
			return null;
		}
	}
	public Sprite RewardIcon{
		get{
			return stage.DisplayCard;
		}
	}
	public override Sprite Icon{
		get{
			return RewardIcon;
		}
	}

	public override string CountInfo{
		get{
			return string.Empty;
		}
	}

	public override IEnumerator GetReward (){
		stage.Unlock = true;
		yield return 0;
	}

	public override string RewardTitle {
		get {
			return Language.GetText(10114);
		}
	}

	public override string RewardInfo{
		get{
			return stage.StageName;
		}
	}
}

public class MissionReward_GetMission : MissionReward {
	public Mission GetMission;
	public Sprite DisplayIcon;
	public override string RewardTitle {
		get {return Language.GetText(10116);}
	}

	/// <summary>
	/// Accepts the follow-up mission directly; MissionAccept ignores it if it is already current.
	/// </summary>
	public override IEnumerator GetReward (){
		MissionSystem.MissionAccept(GetMission);
		yield return 0;
	}

	public override Sprite Icon{
		get{return DisplayIcon;}
	}

	public override string RewardInfo{
		get{return GetMission.MissionName;}
	}
}

public class MissionReward_GetItem : MissionReward {
	public Data_Item Item;
	public int Count;
	public override Sprite Icon{
		get{return Item.DisplayIcon;}
	}
	public override string CountInfo{
		get{return Count.ToString();}
	}

	public override IEnumerator GetReward (){
		ItemSystem.AddItem(Item.ID, Count);
		yield return 0;
	}

	public override string RewardTitle {
		get {
			return Language.GetText(10113);
		}
	}

	public override string RewardInfo{
		get{
			return Item.ItemName + " x " + Count;
		}
	}
}

public class MissionReward_RandomEgg : MissionReward {
	public int ItemCount = 3;
	public Data_Item[] ItemList;
	public Sprite IconImage;
	/// <summary>
	/// Filled by GetReward with the names and icons of the rolled items, so RewardDisplayers lists
	/// what was actually given; before a roll it returns an empty array.
	/// </summary>
	List<string> Infos = new List<string>();
	List<Sprite> Sprites = new List<Sprite>();
	public override Sprite Icon{
		get{return IconImage;}
	}
	public override string CountInfo{
		get{return ItemCount.ToString();}
	}

	public override IEnumerator GetReward (){
		Infos.Clear();
		Sprites.Clear();
		// At least one item and never more than the pool holds: ItemCount 3 with a pool of 2
		// yields 2, and ItemCount 0 yields 1.
		int count = Mathf.Clamp(ItemCount,1,ItemList.Length);
		List<Data_Item> Items = new List<Data_Item>();
		Items = GetItemLs(Items,count);
		foreach(Data_Item i in Items){
			Infos.Add(i.ItemName);
			Sprites.Add(i.DisplayIcon);
			ItemSystem.AddItem(i.ID,1);
		}

		yield return 0;
	}
	public override RewardDiaplay[] RewardDisplayers {
		get {
			// One display entry per rolled item, all sharing the same title.
			var temp = new RewardDiaplay[Infos.Count];
			for(int i = 0;i<Infos.Count;i++){
				temp[i] = new RewardDiaplay(RewardTitle,Infos[i],Sprites[i]);
			}
			return temp;
		}
	}

	public override string RewardTitle {
		get {
			return Language.GetText(10113);
		}
	}

	public override string RewardInfo{
		get{
			return name;
		}
	}

	/// <summary>
	/// Draws random entries from ItemList, redrawing whenever the pick is already in ls, until ls
	/// holds count distinct items.
	/// </summary>
	public List<Data_Item> GetItemLs(List<Data_Item> ls,int count){
		Data_Item item = ItemList[UnityEngine.Random.Range(0,ItemList.Length)];
		if(ls.Contains(item)){
			return GetItemLs(ls,count);
		}else{
			ls.Add(item);
			if(count == ls.Count){
				return ls;
			}else{
				return GetItemLs(ls,count);
			}
		}
	}
}

public class MissionReward_GetEquip : MissionReward {
	public Data_Equip Equip;
	public int MaxAffixCnt;
	public int MaxAffixLv;
	public bool isFixedAffixCnt;
	public override Sprite Icon{
		get{return Equip.Icon;}
	}
	public override string CountInfo{
		get{return string.Empty;}
	}

	public override IEnumerator GetReward (){
		// Builds a new equipment instance from the template with the configured affix limits, then
		// adds it to the player's equipment.
		EquipInstance equip = EquipSystem.CreateEquip(Equip,MaxAffixCnt,MaxAffixLv,isFixedAffixCnt);
		EquipSystem.AddEquip(equip);
		yield return 0;
	}

	public override string RewardTitle {
		get {
			return Language.GetText(10119);
		}
	}

	public override string RewardInfo {
		get {
			return Equip.BaseName;
		}
	}
}

public class MissionReward_EquipBox : MissionReward {
	public int BoxKey;
	public Sprite IconImage;
	/// <summary>
	/// Icon of the last rolled equipment; the Icon getter returns it once and clears it, so later
	/// reads show IconImage again.
	/// </summary>
	Sprite getEquip;
	[Serializable]
	public class GetEquip{
		public Data_Equip Equip;
		public float Rate = 1f;
	}
	public List<GetEquip> GetEquips = new List<GetEquip>();
	public int FixedAffixCount = 3;
	public int MaxAffixLevel = 3;
	string itemName = string.Empty;
	public override Sprite Icon{
		get{
			if(getEquip != null){
				var temp = getEquip;
				getEquip = null;
				return temp;
			}
			return IconImage;
		}
	}
	public override string CountInfo{
		get{return string.Empty;}
	}

	/// <summary>
	/// Each entry goes into the dice with its Rate as weight. The result of Cast is created with
	/// FixedAffixCount affixes up to MaxAffixLevel and gem-upgraded, and its name and icon are kept
	/// for display.
	/// </summary>
	public override IEnumerator GetReward (){
		var dice = new WeightDice<Data_Equip>();
		foreach(GetEquip e in GetEquips){
			dice.Add(e.Equip,e.Rate);
		}
		var equip = EquipSystem.CreateEquip(dice.Cast(),FixedAffixCount,MaxAffixLevel,true);

		equip.GemUpgarde();

		itemName = equip.ItemName;
		EquipSystem.AddEquip(equip);

		getEquip = equip.Icon;
		yield return 0;
	}
	public override string RewardTitle {
		get {
			return Language.GetText(10113);
		}
	}
	
	public override string RewardInfo{
		get{
			return itemName;
		}
	}
}

public class MissionReward_GetBadge : MissionReward {
	public Sprite IconImage;
	public int Count;
	public override Sprite Icon{
		get{return IconImage;}
	}
	public override string CountInfo{
		get{return Count + string.Empty;}
	}

	public override IEnumerator GetReward (){
		MainData.AddBadge(Count);
		yield return 0;
	}
	public override string RewardTitle {
		get {
			return Language.GetText(10113);
		}
	}

	public override string RewardInfo{
		get{
			return CommonWords.Sys_Badge + " x " + Count;
		}
	}
}

public class MissionReward_GetGemEvent : MissionReward {
	public Sprite IconImage;
	public int DisplayCount;
	public override Sprite Icon{
		get{return IconImage;}
	}
	public override string CountInfo{
		get{return DisplayCount + string.Empty;}
	}

	public string SendEvent = string.Empty;
	public override IEnumerator GetReward (){
		// With an event name, the coroutine yields each frame until the server event stops
		// waiting; without one, it calls GetGem and ends at once.
		if(SendEvent != string.Empty){
			ServerEvent se = HeroG_Server.SendEvent(SendEvent);
			while(se.isWait)yield return  0;
		}else{
			HeroG_Server.GetGem();
		}
	}
	public override string RewardTitle {
		get {
			return Language.GetText(10113);
		}
	}
	public override string RewardInfo{
		get{
			return CommonWords.Sys_Gem + " x " + DisplayCount;
		}
	}

	public override bool isOnlineMode{
		get{
			return true;
		}
	}
}

public class MissionReward_InfoFixed : MissionReward{
	public int InfoFixed_FixedInfoID;
	public int InfoFixed_FixedValue;
	public InfoFixedType InfoFixed_FixedType;
	public enum InfoFixedType{
		Add,
		Set,
		Max,
	}
	public override Sprite Icon{
		get{return Resources.Load<Sprite>("Error");}
	}
	public override string CountInfo{
		get{return string.Empty;}
	}
	
	/// <summary>
	/// With a current count of 5 and a value of 3, Add gives 8, Set gives 3 and Max keeps 5. An
	/// unknown ID changes nothing, but the achievement display still refreshes.
	/// </summary>
	public override IEnumerator GetReward (){
		InformationCollection ic = InformationCollectionSystem.GetIcByID(InfoFixed_FixedInfoID);
		if(ic != null){
			switch(InfoFixed_FixedType){
				case InfoFixedType.Add:ic.Count += InfoFixed_FixedValue;break;
				case InfoFixedType.Set:ic.Count = InfoFixed_FixedValue;break;
				case InfoFixedType.Max:ic.Count = Mathf.Max(InfoFixed_FixedValue,ic.Count);break;
			}
		}
		AchievementSystem.DisplayUpdate();
		yield return 0;
	}
	
	public override string RewardTitle {
		get {
			return Language.GetText("RwdMsg_FixedInfo_Title");
		}
	}
	
	public override string RewardInfo{
		get{
			return Language.GetText("RwdMsg_FixedInfo_Content");
		}
	}
}
#endregion

/// <summary>
/// Static registry and mission flow; the component instance only supplies scene references through
/// main, which Awake sets, so static members that read main need that object to have woken.
/// </summary>
public class MissionSystem : MonoBehaviour {
	public static MissionSystem main;
	public List<GameVersionPackageCheck> VersionPackageCheckList = new List<GameVersionPackageCheck>();
	public List<Mission> LoadFields = new List<Mission>();
	public Animator AniMationMissionComplete;
	public GameObject VesionUpdateBtn;
	/// <summary>
	/// CurrentMissions holds accepted missions, MissionList every loaded mission, CompleteMissions
	/// the finished one-time and mainline missions, and AcceptableList the eligible non-auto
	/// missions found by the last SystemUpdate.
	/// </summary>
	public static List<Mission> CurrentMissions = new List<Mission>();
	static List<Mission> MissionList = new List<Mission>();
	static List<Mission> CompleteMissions = new List<Mission>();
	static List<Mission> AcceptableList = new List<Mission>();
	/// <summary>
	/// AchiveCount is the number of current missions whose targets pass; AnimationAchiveCount is
	/// that number as of the last time the completion animation played.
	/// </summary>
	static int AchiveCount;
	static int AnimationAchiveCount;

	void Awake(){
		main = this;
	}

	void _PlayMissionComplete(){
		AniMationMissionComplete.Play("MissionComplete");	
	}

	public static bool AnyMissionIsNew{
		get{
			foreach(Mission m in CurrentMissions){
				if(!m.isRead)return true;
			}
			return false;
		}
	}
	/// <summary>
	/// AnyMissionIsAchieve runs first and refreshes AchiveCount. The animation then plays only if
	/// the count differs from the last animated one: with 2 achieved and 2 recorded nothing plays,
	/// while a third achievement plays it once and records 3.
	/// </summary>
	public static void PlayMissionComplete(){
		if( AnyMissionIsAchieve && AnimationAchiveCount != AchiveCount){
			AnimationAchiveCount = AchiveCount;
			main._PlayMissionComplete();
		}
	}
	public static bool AnyMissionIsAchieve{
		get{
			UpdateAchieveCount();
			foreach(Mission m in CurrentMissions){
				if(m.isAchieve)return true;
			}
			return false;
		}
	}

	public static bool AnyMainlineMissionIsAchieve{
		get{
			foreach(Mission m in CurrentMissions){
				if(m.isAchieve && m.isMainline)return true;
			}
			return false;
		}
	}

	static void UpdateAchieveCount(){
		AchiveCount = 0;
		foreach(Mission m in CurrentMissions){
			if(m.isAchieve)AchiveCount++;
		}
	}

	/// <summary>
	/// Only missions not yet achieved count, so a building stops being a target once its mission's
	/// targets pass.
	/// </summary>
	public static bool CheckTargetBuild(BuildingType typ){
		foreach(Mission m in CurrentMissions){
			if(m.isAchieve)continue;
			if(m.isTargetBuild && m.TargetBuild == typ)return true;
		}
		return false;
	}

	/// <summary>
	/// Must run before LoadXml, which resolves saved IDs through GetMission over MissionList.
	/// </summary>
	public static void LoadMission(){
		foreach(Mission m in main.LoadFields){
			MissionList.Add(m);
			m.OnLoad();
		}
	}
	public static Mission GetMission(int missionID){
		foreach(Mission m in MissionList){
			if(m.MissionID == missionID)return m;
		}
		return null;
	}

	public static bool isMissionComplete(int missionID){
		foreach(Mission m in CompleteMissions){
			if(m.MissionID == missionID)return true;
		}
		return false;
	}

	public static bool isMissionAccept(int missionID){
		foreach(Mission m in CurrentMissions){
			if(m.MissionID == missionID)return true;
		}
		return false;
	}

	/// <summary>
	/// Offers each loaded mission whose conditions pass and that is neither current nor a finished
	/// one-time or mainline mission. Auto-accept ones are taken at once and may queue their story;
	/// the rest go to AcceptableList.
	/// </summary>
	public static void SystemUpdate(){
		AcceptableList.Clear();
		foreach(Mission m in MissionList){
			if(m.CheckAcceptMission()){
				if(CurrentMissions.Contains(m))continue;
				if((m.Once || m.isMainline) && m.isComplete)continue;
				if(m.AutoAccept){
					MissionAccept(m);
					if(m.PlayStoryOnGetMission != null){
						DramaSystem.SetPlayAtHome(m.PlayStoryOnGetMission);
					}
				}else{
					AcceptableList.Add(m);
				}
			}
		}
		// Failed missions are gathered first and removed afterwards, because removing from
		// CurrentMissions while iterating over it would throw.
		List<Mission> failure = new List<Mission>();
		foreach(Mission m in CurrentMissions){
			if(m.CheckFailure()){
				failure.Add(m);
			}
		}
		foreach(Mission m in failure){
			MissionFailure(m);
		}

		UI_Sort.DrawButton();
	}

	/// <summary>
	/// True when a checked mission is complete but the player lacks its package; only one-time and
	/// mainline missions can trigger it, since no others enter CompleteMissions.
	/// </summary>
	public static bool isVersionPackaTip{
		get{
			foreach(GameVersionPackageCheck check in main.VersionPackageCheckList){
				if(check.mission.isComplete && !MainData.CheckCompetence(check.version)){
					return true;
				}
			}
			return false;
		}
	}

	/// <summary>
	/// Duplicates are ignored; a new mission starts unread and, if it has a quest item, one is
	/// added to the inventory.
	/// </summary>
	public static void MissionAccept(Mission mission){
		if(!CurrentMissions.Contains(mission)){
			CurrentMissions.Add(mission);
			mission.isRead = false;
			if(mission.QuestItem != null){
				ItemSystem.AddItem(mission.QuestItem.ID,1);
			}
		}
	}
	/// <summary>
	/// Rewards finish before the mission leaves CurrentMissions. Resetting AnimationAchiveCount to
	/// 0 lets the next nonzero achieved count play the animation, and SystemUpdate runs before
	/// saving so that newly accepted missions are stored.
	/// </summary>
	public static IEnumerator MissionComplete(Mission mission,MonoBehaviour mono){
		yield return mono.StartCoroutine(mission.GetReward(mono));
		CurrentMissions.Remove(mission);
		if(!CompleteMissions.Contains(mission)){
			if(mission.Once || mission.isMainline)CompleteMissions.Add(mission);
		}
		AnimationAchiveCount = 0;
		SystemUpdate();
		BuildMissionLock.UpdateAllState();
		mission_Switch.UpdateDisplay();
		MainData.SaveXml();
	}
	public static void MissionRead(Mission mission){
		mission.isRead = true;
	}
	/// <summary>
	/// Only removes the mission from the current list; nothing records the failure, so SystemUpdate
	/// may offer it again.
	/// </summary>
	public static void MissionFailure(Mission mission){
		CurrentMissions.Remove(mission);
	}

	/// <summary>
	/// 取消任務 不進根除歷史紀錄 可以重複接取
	/// </summary>
	/// <param name="mission">Mission.</param>
	public static void CancelMission(Mission mission){
		// Mainline missions cannot be cancelled. After removal SystemUpdate runs, so an
		// auto-accept mission whose conditions still pass is taken again at once.
		if(mission.isMainline)return;
		CurrentMissions.Remove(mission);
		SystemUpdate();
		MainData.SaveXml();
	}

	/// <summary>
	/// Each list is comma-separated IDs such as "3,7,12". An empty value is skipped, a non-numeric
	/// entry logs an error while the rest continue, and IDs with no loaded mission are ignored.
	/// </summary>
	public static void LoadXml(XmlNode xml){
		string c = (string)NodeXml.GetNodeVal(xml,"Complete");
		if(c.Length > 0){
			string[] cl = c.Split(","[0]);
			foreach(string str in cl){
				int r = 0;
				if(int.TryParse(str,out r)){
					Mission m = GetMission(r);
					if(m != null)CompleteMissions.Add(m);
				}else{
					Debug.LogError("MissionDataCorrupted");
				}
			}
		}

		string a = (string)NodeXml.GetNodeVal(xml,"Accept");
		if(a.Length > 0){
			string[] al = a.Split(","[0]);
			foreach(string str in al){
				int r = 0;
				if(int.TryParse(str,out r)){
					Mission m = GetMission(r);
					if(m != null && !CurrentMissions.Contains(m))CurrentMissions.Add(m);
				}else{
					Debug.LogError("MissionDataCorrupted");
				}
			}
		}

		string rr = (string)NodeXml.GetNodeVal(xml,"Read");
		if(rr.Length > 0){
			string[] rrl = rr.Split(","[0]);
			foreach(string str in rrl){
				int r = 0;
				if(int.TryParse(str,out r)){
					Mission m = GetMission(r);
					if(m != null)m.isRead = true;
				}else{
					Debug.LogError("MissionDataCorrupted");
				}
			}
		}

		// Aligns the animated count with the restored achieved count, so loading a save does not
		// replay the completion animation.
		UpdateAchieveCount();
		AnimationAchiveCount = AchiveCount;

	}

	/// <summary>
	/// Writes the three lists that LoadXml reads; Read covers only current missions, so isRead of
	/// other missions is not saved.
	/// </summary>
	public static NodeXml XmlData(){
		string complete = string.Empty;
		foreach(Mission m in CompleteMissions){
			if(complete.Length>0)complete += ",";
			complete += m.MissionID;
		}
		NodeXml completeXml = new NodeXml("Complete",complete);
		string accept = string.Empty;
		foreach(Mission m in CurrentMissions){
			if(accept.Length>0)accept += ",";
			accept += m.MissionID;
		}
		NodeXml acceptXml = new NodeXml("Accept",accept);

		string read = string.Empty;
		foreach(Mission m in CurrentMissions){
			if(m.isRead){
				if(read.Length>0)read += ",";
				read += m.MissionID;
			}
		}
		NodeXml readXml = new NodeXml("Read",read);
		return new NodeXml("Mission",completeXml,acceptXml,readXml);
	}

	/// <summary>
	/// Resets every target through OnLoad and empties the runtime lists, while MissionList keeps
	/// the loaded missions.
	/// </summary>
	public static void Clear(){
		foreach(Mission m in MissionList){
			m.OnLoad();
		}
		CurrentMissions.Clear();
		CompleteMissions.Clear();
		AcceptableList.Clear();
	}

	/// <summary>
	/// Replaces the scene object's LoadFields with every Mission asset in the mission data resource
	/// folder.
	/// </summary>
	public static void Data_LoadFidles(){
		MissionSystem ms = FindObjectOfType<MissionSystem>();
		ms.LoadFields = new List<Mission>(Resources.LoadAll<Mission>("GameData/Mission/MissionData"));
	}
}

/// <summary>
/// Pairs a mission with a package for isVersionPackaTip to compare.
/// </summary>
[Serializable]
public class GameVersionPackageCheck {
	public Mission mission;
	public HeroG_UnlockPackage version;
}
