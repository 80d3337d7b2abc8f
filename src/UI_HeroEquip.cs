using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the equipment screen for MainData.Hero: its model, one icon per slot (hidden when the slot
/// has no sprite), level texts, and crown markers on gem items. A tab row switches the info text
/// between value and skill descriptions by the selected tag object's name. The text is then resized
/// and handed to the slider. Opening a slot passes its type to UI_HeroEquipSelect and detaches the
/// model.
/// </summary>
public class UI_HeroEquip : UI_View {
	public UI_DiplayUnit DisplayHero;
	public Image IconHelmet;
	public Image IconWeapon;
	public Image IconArmor;
	public Image IconAdronment1;
	public Image IconAdronment2;
	public UI_HeroEquipSelect SelectEquipView;
	public Text HeroInfo;
	public UI_Slider HeroInfoSlider;
	public Text LevelWeapon;
	public Text LevelHelmet;
	public Text LevelArmor;
	public List<Image> tags;
	public Color ColorTagEnable;
	public Color ColorTagDisable;
	public GameObject Crown_Weapon;
	public GameObject Crown_Armor;
	public GameObject Crown_Helmet;
	private Image currentTag;

	private Data_Hero Hero {
		get {
			return MainData.Hero;
		}
	}

	/// <summary>
	/// Depends on the selected tag's game object being named exactly "Skills".
	/// </summary>
	public bool isSelectSkill {
		get {
			return this.currentTag.name == "Skills";
		}
	}

	protected override void OnEnable() {
		base.OnEnable();
		// DisplayState ends in DisplayHeroInfo, which reads currentTag.name, so a tag must be
		// selected first or that read has no tag to use.
		this.SelectTag(this.tags[0]);
		this.DisplayState();
		this.UnitLayer.enabled = true;
	}

	protected override void OnDisable() {
		base.OnDisable();
		this.DisplayHero.Detach();
		this.UnitLayer.enabled = false;
	}

	public void OpenSelectEquip(string equipType) {
		this.SelectEquipView.Display(this, equipType);
		this.DisplayHero.Detach();
	}

	public void DisplayState() {
		this.DisplayHero.Attach(this.Hero, null);
		this.IconHelmet.sprite = this.Hero.Equip_Helmet.Icon;
		this.IconWeapon.sprite = this.Hero.Equip_Weapon.Icon;
		this.IconArmor.sprite = this.Hero.Equip_Aromr.Icon;
		this.IconAdronment1.sprite = this.Hero.Equip_Adronment1.Icon;
		this.IconAdronment2.sprite = this.Hero.Equip_Adronment2.Icon;
		this.Crown_Weapon.SetActive(this.Hero.Equip_Weapon.isGemItem);
		this.Crown_Armor.SetActive(this.Hero.Equip_Aromr.isGemItem);
		this.Crown_Helmet.SetActive(this.Hero.Equip_Helmet.isGemItem);
		// Set after the sprites are assigned so a slot with no icon is hidden rather than drawn
		// blank.
		this.IconHelmet.enabled = (this.IconHelmet.sprite != null);
		this.IconWeapon.enabled = (this.IconWeapon.sprite != null);
		this.IconArmor.enabled = (this.IconArmor.sprite != null);
		this.IconAdronment1.enabled = (this.IconAdronment1.sprite != null);
		this.IconAdronment2.enabled = (this.IconAdronment2.sprite != null);
		this.LevelWeapon.text = this.Hero.Equip_Weapon.LevelString;
		this.LevelHelmet.text = this.Hero.Equip_Helmet.LevelString;
		this.LevelArmor.text = this.Hero.Equip_Aromr.LevelString;
		this.DisplayHeroInfo();
	}

	public void SelectTag(Image tag) {
		foreach (Image image in this.tags) {
			image.color = ((image != tag) ? this.ColorTagDisable : this.ColorTagEnable);
		}
		this.currentTag = tag;
		this.DisplayHeroInfo();
	}

	public void DisplayHeroInfo() {
		string name = currentTag.name;
		// Tag names other than these two leave the text unchanged, though it is still resized.
		switch (name) {
		case "Values":
			this.HeroInfo.text = MainData.Hero.ValueInfo;
			break;
		case "Skills":
			this.HeroInfo.text = MainData.Hero.SkillInfo;
			break;
		}
		Vector2 size = HeroInfo.rectTransform.sizeDelta;
		size.y = (float)HeroInfo.preferredHeight;
		HeroInfo.rectTransform.sizeDelta = size;
		HeroInfoSlider.LoadSubs(size.y);
	}

	/// <summary>
	/// Saves after returning to the previous view.
	/// </summary>
	public void Btn_Back() {
		this.BackPev();
		MainData.SaveXml();
	}
}
