using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the gift list. It shows the gift's title and sender, shows the icon only when the
/// gift has rewards, and highlights the row if it is the box's CurrentGift. A click resets every
/// row in the scene to unselected, highlights this one and asks the box to show its gift.
/// </summary>
public class UI_GiftBoxListBtn : MonoBehaviour {
	public Text MailName;
	public Text WhoName;
	public GameGift Gift;
	public Image ItemIcon;
	public Color SelectColor;
	public Color UnSelectColor;
	private UI_GiftBox main;

	private Image img {
		get {
			return base.GetComponent<Image>();
		}
	}

	public void SetMission(UI_GiftBox parent, GameGift gift) {
		this.Gift = gift;
		this.main = parent;
		this.MailName.text = this.Gift.Title;
		this.WhoName.text = this.Gift.Who;
		this.ItemIcon.enabled = (this.Gift.Reward.Count > 0f);
		this.img.color = ((this.main.CurrentGift != this.Gift) ? this.UnSelectColor : this.SelectColor);
	}

	public void BtnDown() {
		UI_GiftBoxListBtn[] array = UnityEngine.Object.FindObjectsOfType<UI_GiftBoxListBtn>();
		foreach (UI_GiftBoxListBtn btn in array) {
			btn.img.color = btn.UnSelectColor;
		}
		this.img.color = this.SelectColor;
		this.main.DisplayGift(this.Gift);
	}
}
