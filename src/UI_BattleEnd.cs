/*
 * Plays the end-of-battle summary in order: play time, coins, and then every item and equipment
 * reward. SettleReward runs after that and the exit button appears. Any key press sets isSkip,
 * which cuts short the waits and count-up animations. Leaving the screen first shows the
 * full-inventory view if any rewards did not fit, waits until that view closes, then returns to
 * the game.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using RTS;

public class UI_BattleEnd : UI_View {
	public UI_Slider Slider;
	public UI_BattleEndItem ItemField;

	public Text GameTimeDisplay;
	string GameTimeDisplayText
	{
		get
		{
			return Language.GetText (10169);
		}
	}
	public Text GameCoinDisplay;
	string GameCoinDisplayText
	{
		get
		{
			return Language.GetText (10170);
		}
	}
	public Text GameItemDisplay;
	string GameItemDisplayText
	{
		get
		{
			return Language.GetText (10113);
		}
	}

	public GameObject ExitBtn;

	public UI_ItemFull ItemFull;

	protected override void OnEnable ()
	{
		base.OnEnable ();
		// Stops a run already in progress, so re-enabling restarts the sequence cleanly.
		StopAllCoroutines ();
		StartCoroutine (DisplayInfoCoro());
		this.UiLayer.gameObject.SetActive (true);
	}

	bool isSkip;

	void Update()
	{
		if (Input.anyKeyDown) {
			isSkip = true;
		}
	}
	IEnumerator DisplayInfoCoro()
	{
		isSkip = false;
		ExitBtn.SetActive (false);
		ClearItemList ();
		GameTimeDisplay.text = GameItemDisplay.text = GameCoinDisplay.text = string.Empty;
		Slider.LoadSubs ();
		// Each step is awaited in turn, so a skip press affects only the step that is running.
		yield return StartCoroutine (DisplayTime());
		yield return StartCoroutine (DisplayCoin());
		yield return StartCoroutine (DisplayItem());
		StatisticsBattle.SettleReward ();
		ExitBtn.SetActive (true);
	}
	IEnumerator DisplayTime()
	{
		for (float f = 0; f < 0.25f; f += Time.deltaTime) {
			if(isSkip)break;
			yield return 0;
		}
		GameTimeDisplay.text = GameTimeDisplayText;
		for (float f = 0; f < 0.25f; f += Time.deltaTime) {
			if(isSkip)break;
			yield return 0;
		}
		for (float f = 0; f < 0.5f; f += Time.deltaTime) {
			if (isSkip)break;
			// Counts up over half a second, then the exact value is written below.
			float time = StatisticsBattle.PlayTime * (f / 0.5f);
			// For 125.4 s the seconds are round(5.4) = 5 and the minutes are (int)(120.4/60) = 2,
			// giving "2m5s". Because of the rounding, 59.6 s shows as "60s" with no minutes.
			float Sec = Mathf.Round (time % 60);
			int Minute = (int)((time - Sec) / 60);
			GameTimeDisplay.text = GameTimeDisplayText + " : " + (Minute > 0 ? Minute + "m" : string.Empty) + Sec + "s";
			yield return 0;
		}
		// The skip is consumed here so that the next step animates normally.
		isSkip = false;
		float endTime = StatisticsBattle.PlayTime;
		float endS = Mathf.Round (endTime % 60);
		int endM = (int)((endTime - endS) / 60);
		GameTimeDisplay.text = GameTimeDisplayText + " : " +(endM>0 ? endM+"m" : string.Empty) + endS + "s";
	}

	IEnumerator DisplayCoin()
	{
		for (float f = 0; f < 0.25f; f += Time.deltaTime) {
			if (isSkip)break;
			yield return 0;
		}
		GameCoinDisplay.text = GameCoinDisplayText;
		for (float f = 0; f < 0.25f; f += Time.deltaTime) {
			if (isSkip)break;
			yield return 0;
		}
		for (float f = 0; f < 0.5f; f += Time.deltaTime) {
			if (isSkip)break;
			float coin = Mathf.Round(StatisticsBattle.MoneyCount * (f / 0.5f));
			GameCoinDisplay.text = GameCoinDisplayText + " : " + coin;
			yield return 0;
		}
		isSkip = false;
		GameCoinDisplay.text = GameCoinDisplayText + " : " + StatisticsBattle.MoneyCount;
	}

	IEnumerator DisplayItem()
	{
		for (float f = 0; f < 0.5f; f += Time.deltaTime) {
			if (isSkip)break;
			yield return 0;
		}
		GameItemDisplay.text = GameItemDisplayText + " :";
		for (float f = 0; f < 0.5f; f += Time.deltaTime) {
			if (isSkip)break;
			yield return 0;
		}
		// Rows stack downward from the template's position, 40 units apart.
		Vector3 locate = (Vector3)ItemField.GetComponent<RectTransform>().anchoredPosition;
		locate.z = 0;
		float heigth = 40;
		foreach (KeyValuePair<Data_Item,StatisticsBattle.ValueLock> i in StatisticsBattle.ItemLs) {
			GameObject NewField = GameObject.Instantiate(ItemField.gameObject);
			RectTransform rect = NewField.GetComponent<RectTransform>();
			UI_BattleEndItem IfScr = NewField.GetComponent<UI_BattleEndItem>();
			rect.SetParent(ItemField.transform.parent);
			rect.localScale = Vector3.one;
			rect.anchoredPosition3D = locate;
			NewField.SetActive(true);
			IfScr.Set(i.Key);
			locate += Vector3.down * heigth;
			Slider.LoadSubs();
			// The slider is reloaded and LocateFinal is called after each new row.
			Slider.LocateFinal();
			// Clones are kept so ClearItemList can destroy them at the start of the next run.
			itemGetLs.Add(NewField);
			// Counts the shown amount up from 2 to the total, about 0.1 s per step. While
			// skipping, each wait loop finishes without yielding a frame.
			if (i.Value.Val > 1) {
				for (int x = 2; x <= i.Value.Val; x++) {
					IfScr.SetCount (x);
					for (float f = 0; f < 0.1f; f += Time.deltaTime) {
						if (!isSkip)yield return 0;
					}
				}
			}
			// This pause between rows does not check isSkip, so each row still waits about 0.1 s.
			for (float f = 0; f < 0.1f; f += Time.deltaTime) {
				yield return 0;
			}
		}
		foreach (StatisticsBattle.EquipReward i in StatisticsBattle.EquipLs) {
			GameObject NewField = GameObject.Instantiate(ItemField.gameObject);
			RectTransform rect = NewField.GetComponent<RectTransform>();
			UI_BattleEndItem IfScr = NewField.GetComponent<UI_BattleEndItem>();
			rect.SetParent(ItemField.transform.parent);
			rect.localScale = Vector3.one;
			rect.anchoredPosition3D = locate;
			NewField.SetActive(true);
			IfScr.Set(i.Equip);
			locate += Vector3.down * heigth;
			Slider.LoadSubs();
			Slider.LocateFinal();
			itemGetLs.Add(NewField);
			for (float f = 0; f < 0.1f; f += Time.deltaTime) {
				if (!isSkip)yield return 0;
			}
		}
		GameCoinDisplay.text = GameCoinDisplayText + " : " + StatisticsBattle.MoneyCount;
	}
	List<GameObject> itemGetLs = new List<GameObject>();
	void ClearItemList()
	{
		foreach (GameObject gobj in itemGetLs) {
			Destroy (gobj);
		}
		itemGetLs.Clear ();
	}
	bool CheckSkip()
	{
		if (isSkip) {
			isSkip = false;
			return true;
		}
		return false;
	}

	public void ExitGame()
	{
		StartCoroutine (ExitCoro ());
	}

	IEnumerator ExitCoro()
	{
		// Rewards that did not fit are shown first, and exit waits until that view is no longer
		// active and enabled.
		if (ItemSystem.FullItem.Count > 0 || EquipSystem.FullEquips.Count > 0) {
			ItemFull.Display ();
			while (ItemFull.isActiveAndEnabled) {
				yield return 0;
			}
		}
		this.UiLayer.gameObject.SetActive (false);
		Game.main.ExitGame ();
		this.Hide ();
	}
}
