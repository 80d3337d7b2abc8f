/*
 * Handles a tap on a building button in the street view. OnInputDown records the world touch
 * point, unless the street is not touchable, a drama is playing, the NPC is hidden, or a scene
 * jump is set; a scene jump is taken at once instead. OnInputUp acts only if the collection count
 * is reached, the pointer moved at most 0.1 units and the release is still inside the collider. It
 * then moves the street camera, opens a view and, when both objects are set, swaps them behind a
 * fade.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 建築按鈕
/// </summary>
public class BuildButton : TouchableObject
{
	/// <summary>
	/// 主視窗
	/// </summary>
	public Home Street;
	/// <summary>
	/// 視窗攝影機
	/// </summary>
	public ViewerStreet StreetScr;
	/// <summary>
	///目標建築類型
	/// </summary>
	public BuildingType Type;
	/// <summary>
	/// 開啟UI視窗
	/// </summary>
	public UI_View OpenView;
	/// <summary>
	/// 開啟遊戲物件
	/// </summary>
	public GameObject OpenObject;
	/// <summary>
	/// 關閉遊戲物件
	/// </summary>
	public GameObject CloseObject;
	/// <summary>
	/// 資訊集合
	/// </summary>
	public InformationCollection IC;
	/// <summary>
	/// 關卡場景
	/// </summary>
	public GameScene GotoScene;
	/// <summary>
	/// 收集個數 >= 0
	/// </summary>
	public int IC_Count;


	/// <summary>
	/// Searches the scene with FindObjectOfType on every access rather than using StreetScr; the
	/// result becomes the back target of the opened view.
	/// </summary>
	ViewerStreet streetViewer
	{
		get
		{
			return FindObjectOfType<ViewerStreet>();
		}
	}

	void Start()
	{
	}

	Vector2 DownPos;

	public override void OnInputDown()
	{
		if (Street != null && !Street.isTouchable) {
			return;
		}

		//劇情播放中
		if (DramaSystem.isPlayng) {
			return;
		}

		if (GotoScene != null) {
			GameSceneManager.Goto(GotoScene);
			return;
		}

		Drama_HideNpc hide = GetComponent<Drama_HideNpc>();
		if (hide && hide.isHide) {
			return;
		}

		// If any check above returns early, DownPos keeps the value from an earlier press.
		DownPos = touchPositionWorld;
	}
	public override void OnInputUp()
	{

		if (IC != null && IC.Count < IC_Count) {
			return;
		}

		// Tap versus drag: a press at (0,0) released at (0.05,0.08) is about 0.094 apart and
		// counts; a release at (0.1,0.1) is about 0.141 apart and is ignored.
		if (Vector2.Distance(DownPos, touchPositionWorld) > 0.1f) {
			return;
		}

		if (GetComponent<Collider2D>().OverlapPoint(touchPositionWorld)) {
			OpenUiView();
			if (OpenObject != null && CloseObject != null)
				OpenAndCloseGameObject();
		}
	}

	void OpenUiView()
	{
		if (StreetScr != null) {
			StreetScr.Goto(Type);
		}

		if (OpenView == null)
			return;
		UI_View ui = OpenView.GetComponent<UI_View>();
		if (ui != null) {
			ui.ClearPev();
		}

		OpenView.DisplayAndSetBack(streetViewer);
	}

	void OpenAndCloseGameObject()
	{
		Sound.Play("UiIn");
		StartCoroutine(GotoOtherScene());
	}

	IEnumerator GotoOtherScene()
	{
		//瞬間開啟等待畫面
		ScreenEffect.FadeIn(1);

		//等待畫面顯示結束
		for (float i = 0; i < 1f; i += Time.deltaTime) {
			yield return 0;
		}

		// The swap happens only after about one second of frames, while the fade from FadeIn
		// covers the screen; FadeOut then reveals the new state.
		if (CloseObject != null)
			CloseObject.SetActive(false);
		if (OpenObject != null)
			OpenObject.SetActive(true);

		ScreenEffect.FadeOut(1);
	}



	void Update()
	{
	}
}
