/*
 * Runs the street screen. Goto pans the street camera to a building's mapped position. After about
 * 0.3 seconds with touch and the listed buttons disabled, it opens that building's menu, or in
 * edit mode the building editor. Enabling the view turns the camera and touch back on and plays
 * any home story, or else mission completions.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
public class ViewerStreet : UI_View {
	public StreetCamera streetCam;
	[System.Serializable]
	public class BuildData{
		public string Tag;
		public BuildingType type;
		public Transform Build;
		public float Xoffset;
		public UI_View OpenUI;
	}
	public List<BuildData> builds;
	public SceneLayer BuildLayer;
	public SceneLayer GroundLayer;
	public UI_SystemSetting SystemSetting;
	public UI_BuildEditor BuindEditor;


	public GameObject Group_MainMenu;
	public GameObject Group_EditorEditor;
	
	/// <summary>
	/// Filled in Start from builds; a later entry with the same type replaces an earlier one.
	/// </summary>
	Dictionary<BuildingType,BuildData> dic=new Dictionary<BuildingType,BuildData>();

	void Start () {
		foreach(var i in builds){
			dic[i.type]=i;
		}
	}
	bool isBuildEditing;
	/// <summary>
	/// True while DelayDisplay runs, which makes Goto ignore further requests.
	/// </summary>
	bool isGoingUI=false;
	public List<Button> MoveCloseFunction=new List<Button>();
	protected override void OnEnable(){
		base.OnEnable();
		// Reset here because a coroutine stopped by deactivation never reaches its own reset.
		// Without this, Goto would stay blocked and the buttons would stay disabled.
		isGoingUI=false;
		SetCameraEnable(true);
		Street.SetTouchable(true);
		if(!DramaSystem.PlayStoryAtHome())MissionSystem.PlayMissionComplete();
		foreach(var i in MoveCloseFunction){
			i.enabled=true;
		}
		UI_MissionBuildTip.UpdateAllTip();
	}

	public void BtnSystemSetting(){
		SystemSetting.DisplayAndSetBack(this);
	}
	public void Btn_EditorBuild(bool isEditing){
		isBuildEditing=isEditing;
		Group_MainMenu.SetActive(!isEditing);
		Group_EditorEditor.SetActive(isEditing);
	}
	void Update(){
		// The Android back key opens the system settings.
		if(Input.GetKeyDown(KeyCode.Escape) && Application.platform==RuntimePlatform.Android){
			BtnSystemSetting();
		}
	}
	#region GotoBuilding Buttns
	public void BtnHeroHouse(){
		Goto(BuildingType.HeroHouse);
	}
	public void BtnBarrack(){
		Goto(BuildingType.Barrack);
	}
	public void BtnTeleport(){
		Goto(BuildingType.Teleport);
	}
	public void BtnWarehouse(){
		Goto(BuildingType.Warehouse);
	}
	public void BtnHatchery(){
		Goto(BuildingType.Hatchery);
	}
	public void BtnDevelopers(){
	}
	public void BtnTechnology(){
		Goto(BuildingType.Technology);
	}
	public void BtnSmithy(){
		Goto(BuildingType.Smithy);
	}
	public void BtnMailBox(){
		Goto(BuildingType.MailBox);
	}
	public void BtnAlter(){
		Goto(BuildingType.Altar);
	}
	public void BtnHeroG_Store(){
		Goto(BuildingType.HeroG_Store);
	}
	#endregion
	public void Goto(BuildingType tag){
		if(isGoingUI)return;
		if(!dic.ContainsKey(tag)){
			return;
		}
		Sound.Play("UiIn");
		BuildData E=dic[tag];
		Vector3 vec=E.Build.localPosition;
		// Rescales x from the build layer's width to the ground layer's: x 10 with ground width
		// 200 and build width 100 becomes 20, and then Xoffset is added.
		vec.x=vec.x*(GroundLayer.size.x/BuildLayer.size.x);
		vec.x+=E.Xoffset;
		streetCam.GotoTarget(vec);
		// The camera still moves while the view is inactive, but no menu opens, because a
		// coroutine cannot start on an inactive object.
		if(!gameObject.activeInHierarchy)return;
		StartCoroutine(DelayDisplay(E));
	}
	IEnumerator DelayDisplay(BuildData Bdata){
		isGoingUI=true;
		Street.SetTouchable(false);
		foreach(var i in MoveCloseFunction){
			i.enabled=false;
		}
		for(float i=0;i<0.3f;i+=Time.deltaTime){
			yield return 0;
		}
		// In edit mode the building editor opens with this building selected, instead of the
		// building's own menu; a building with no skins (the store) opens nothing.
		if(!isBuildEditing){
			Bdata.OpenUI.DisplayAndSetBack(this);
		}else if(BuildingSystem.GetBuildingData(Bdata.type)!=null){
			BuindEditor.DisplayAndSetBack(this);
			BuindEditor.SelectBuilding(Bdata.type);
		}
		foreach(var i in MoveCloseFunction){
			i.enabled=true;
		}
		isGoingUI=false;
	}
}
