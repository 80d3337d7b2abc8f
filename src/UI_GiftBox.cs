/*
 * Shows the player's gift mailbox. On enable it clears the detail pane and makes sure there is a
 * server login, asking the player if needed. It fetches gifts only when GiftBoxSystem reports
 * none, then builds one list button per gift. A list button calls DisplayGift, which fills the
 * detail pane and lays out reward icons. Btn_GetReward then claims CurrentGift from the server,
 * removes it locally, plays the reward display and redraws the list. Spawned rows and icons are
 * tracked in GiftBtnList and MailRewardLs so each redraw can destroy the previous set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_GiftBox : UI_View {
	public GameGift CurrentGift;
	public UI_GiftBoxListBtn Btn_Gift;
	public UI_MailReward Btn_Reward;
	public UI_MissionGetReward RewardDisplayer;
	public UI_Slider MailListSlider;
	public UI_Slider MailInfoSlider;
	public UI_Slider MailRewardSlider;
	public Text MailName;
	public Text MailInfo;
	public Text MailWho;
	public Text MailDate;
	public GameObject Btn_GetItem_Enable;
	public GameObject Btn_GetItem_Disable;
	public GameObject CheckDelMailView;
	public UI_ItemFull ItemFull;
	public UI_ServerSelectMode_Login LoginProcess;
	/// <summary>
	/// Clones of Btn_Gift made by DrawMailLs; ClearMissionLs destroys them before every redraw.
	/// </summary>
	private List<UI_GiftBoxListBtn> GiftBtnList = new List<UI_GiftBoxListBtn>();
	/// <summary>
	/// Clones of Btn_Reward made by DisplayReward; ClearReward destroys them when another gift is
	/// shown or the pane is cleared.
	/// </summary>
	private List<UI_MailReward> MailRewardLs = new List<UI_MailReward>();

	protected override void OnEnable() {
		base.OnEnable();
		base.StartCoroutine(this.OpenMailUI());
	}

	private IEnumerator OpenMailUI() {
		this.ClearInfo();
		UI_Wait.Display();
		yield return new WaitForSeconds(0.15f);
		HeroG_Server.Relink();
		// The wait overlay is hidden first so the login prompt is visible. Login can still fail,
		// so isLogin is tested again below rather than assumed.
		if (!HeroG_Server.isLogin) {
			yield return base.StartCoroutine(UI_Wait.Hide());
			yield return base.StartCoroutine(this.LoginProcess.LoginAsk(this));
		}
		if (HeroG_Server.isLogin) {
			UI_Wait.Display();
			if (!GiftBoxSystem.HasGift) {
				UI_Wait.Display();
				ServerEvent se = HeroG_Server.GetGift();
				// Polls once per frame until the request finishes. The outcome is not inspected;
				// DrawMailLs draws whatever GiftBoxSystem holds afterwards.
				while (se.isWait) {
					yield return 0;
				}
			}
			this.DrawMailLs();
			yield return base.StartCoroutine(UI_Wait.Hide());
		} else {
			yield return base.StartCoroutine(UI_Wait.Hide());
			this.BackPev();
		}
	}

	/// <summary>
	/// Needs CurrentGift to be set by DisplayGift; ClearInfo nulls it, so the claim button is only
	/// meaningful between a selection and the next clear.
	/// </summary>
	private IEnumerator GetRewardCoro() {
		UI_Wait.Display();
		ServerEvent CheckGift = HeroG_Server.ReceiveGift(this.CurrentGift.GID);
		while (CheckGift.isWait) {
			yield return 0;
		}
		if (CheckGift.isOK) {
			this.RewardDisplayer.gameObject.SetActive(true);
			// The gift leaves the local list before DrawMailLs runs below, so the redrawn list no
			// longer shows it.
			GiftBoxSystem.Remove(this.CurrentGift);
			yield return base.StartCoroutine(this.CurrentGift.GetReward(this));
			yield return base.StartCoroutine(UI_Wait.Hide());
			yield return base.StartCoroutine(this.RewardDisplayer.DisplayCoro(this.CurrentGift));
			this.DrawMailLs();
			this.ClearInfo();
			// If the claim left items or equipment that did not fit, ItemFull is shown and the
			// save waits until the player closes it.
			if (ItemSystem.FullItem.Count > 0 || EquipSystem.FullEquips.Count > 0) {
				this.ItemFull.Display();
				while (this.ItemFull.isActiveAndEnabled) {
					yield return 0;
				}
			}
			MainData.SaveXml(0.2f, true);
		} else {
			yield return base.StartCoroutine(UI_Wait.Hide());
			string State = CheckGift.State;
			switch (State) {
			// N23 and N24 both drop the gift locally, and TimeOut keeps it for another try. Any
			// other state shows no message, but the save below still runs.
			case "N23":
				GiftBoxSystem.Remove(this.CurrentGift);
				UI_TopInfo.Display(Language.GetText("Server_N23"));
				break;
			case "N24":
				GiftBoxSystem.Remove(this.CurrentGift);
				UI_TopInfo.Display(Language.GetText("Server_N24"));
				break;
			case "TimeOut":
				UI_TopInfo.Display(Language.GetText("Server_TimeOut"));
				break;
			}
			MainData.SaveXml();
			// Holds the coroutine until the message is dismissed.
			while (UI_TopInfo.isDisplay) {
				yield return 0;
			}
		}
		yield break;
	}

	/// <summary>
	/// Each clone sits 40 units below the previous one (35 height plus 5 gap), so the third gift
	/// lands at y = -80. LoadSubs runs only after every row exists.
	/// </summary>
	private void DrawMailLs() {
		Vector2 Pos = Vector2.zero;
		float space = 5f;
		float width = 35f;
		this.ClearMissionLs();
		foreach (GameGift gift in GiftBoxSystem.GiftList) {
			GameObject btn = UnityEngine.Object.Instantiate<GameObject>(this.Btn_Gift.gameObject);
			RectTransform trs = btn.GetComponent<RectTransform>();
			UI_GiftBoxListBtn btnScr = btn.GetComponent<UI_GiftBoxListBtn>();
			trs.SetParent(this.Btn_Gift.transform.parent);
			trs.localScale = Vector3.one;
			trs.anchoredPosition = Pos;
			btn.SetActive(true);
			btnScr.SetMission(this, gift);
			Pos += Vector2.down * (space + width);
			this.GiftBtnList.Add(btnScr);
		}
		this.MailListSlider.LoadSubs();
	}

	public void DisplayGift(GameGift gift) {
		this.CurrentGift = gift;
		this.MailName.text = this.CurrentGift.Title;
		this.MailInfo.text = this.CurrentGift.Context;
		this.MailWho.text = this.CurrentGift.Who;
		this.MailDate.text = this.CurrentGift.Date;
		// The claim button is enabled only when the gift has reward entries; the disabled variant
		// shows whenever the enabled one is not active in the hierarchy.
		this.Btn_GetItem_Enable.SetActive(gift.Reward.Count > 0);
		this.Btn_GetItem_Disable.SetActive(!this.Btn_GetItem_Enable.activeInHierarchy);
		this.Resize();
		base.StartCoroutine(this.DisplayReward(gift));
	}

	/// <summary>
	/// Adds one icon per non-empty reward name, each 45 units right of the last, so the third icon
	/// is at x = 90. It yields a frame after each icon, then refreshes the reward slider.
	/// </summary>
	private IEnumerator DisplayReward(GameGift gift) {
		Vector2 Pos = Vector2.zero;
		float space = 5f;
		float width = 40f;
		this.ClearReward();
		foreach (string name in gift.Reward) {
			if (!(name == string.Empty)) {
				MissionReward reward = MissionReward.GetRewardByName(name);
				GameObject btn = UnityEngine.Object.Instantiate<GameObject>(this.Btn_Reward.gameObject);
				RectTransform trs = btn.GetComponent<RectTransform>();
				UI_MailReward btnScr = btn.GetComponent<UI_MailReward>();
				trs.SetParent(this.Btn_Reward.transform.parent);
				trs.localScale = Vector3.one;
				trs.anchoredPosition = Pos;
				btn.SetActive(true);
				btnScr.SetAward(reward.Icon, reward.CountInfo);
				Pos += Vector2.right * (space + width);
				this.MailRewardLs.Add(btnScr);
				yield return 0;
			}
		}
		yield return 0;
		this.MailRewardSlider.LoadSubs();
		yield break;
	}

	/// <summary>
	/// Grows the body and sender texts to their preferred heights and gives MailInfoSlider their
	/// combined height.
	/// </summary>
	private void Resize() {
		Vector2 size = this.MailInfo.rectTransform.sizeDelta;
		size.y = (float)this.MailInfo.preferredHeight;
		this.MailInfo.rectTransform.sizeDelta = size;
		size = this.MailWho.rectTransform.sizeDelta;
		size.y = (float)this.MailWho.preferredHeight;
		this.MailWho.rectTransform.sizeDelta = size;
		this.MailInfoSlider.LoadSubs(this.MailInfo.rectTransform.sizeDelta.y + size.y);
	}

	public void Btn_GetReward() {
		base.StartCoroutine(this.GetRewardCoro());
	}

	private void ClearInfo() {
		this.CurrentGift = null;
		this.MailName.text = string.Empty;
		this.MailInfo.text = string.Empty;
		this.MailDate.text = string.Empty;
		this.MailWho.text = string.Empty;
		this.ClearReward();
		this.Resize();
		this.Btn_GetItem_Enable.SetActive(false);
		this.Btn_GetItem_Disable.SetActive(!this.Btn_GetItem_Enable.activeInHierarchy);
	}

	private void ClearReward() {
		foreach (UI_MailReward gift in this.MailRewardLs) {
			UnityEngine.Object.Destroy(gift.gameObject);
		}
		this.MailRewardLs.Clear();
	}

	private void ClearMissionLs() {
		foreach (UI_GiftBoxListBtn btn in this.GiftBtnList) {
			UnityEngine.Object.Destroy(btn.gameObject);
		}
		this.GiftBtnList.Clear();
	}
}
