/*
 * Edits one equipment slot of a troop in the barracks. Display snapshots the troop's stats as a
 * baseline, builds a grid of selectable equipment fields, and shows the slot's current item.
 * Clicking a field calls SelectEquip, which writes the item into the slot and redraws the stats.
 * Each stat is coloured against the baseline, and Close hands control back to the parent view.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using RTS;

public class UI_BarrackUnitTroopEquipSelect : MonoBehaviour {

	public UI_BarrackUnitTroopEquipSelectField FieldAssets;
	public UI_Slider ItemListSlider;
	public UI_Slider EquipInfoSlider;

	public Image EquipIcon;
	public Text EquipName;
	public Text EquipInfo;

	public Text Value_Dmg;
	public Text Value_Hps;
	public Text Value_HP;
	public Text Value_Def;
	public Text Value_Dodge;
	public Text Value_Skill;

	/// <summary>
	/// The stats captured when the picker opened; each later draw compares against them.
	/// </summary>
	Damage initDmg;
	float initHps;
	float initHP;
	float initDef;
	float initDodge;
	float initSkill;

	private UI_BarrackUnit parent;
	private ArmyInstance Troop;
	/// <summary>
	/// 0-based slot index: 0 selects Equip1 and 1 selects Equip2.
	/// </summary>
	private int Index;
	List<UI_BarrackUnitTroopEquipSelectField> Fields = new List<UI_BarrackUnitTroopEquipSelectField> ();

	public EquipInstance currentEquip
	{
		get
		{
			return this.Troop.Equips [Index];
		}
	}

	public void Display(UI_BarrackUnit p,ArmyInstance troop,int EquipIndex)
	{
		this.Troop = troop;
		this.Index = EquipIndex;
		this.parent = p;
		// Stats are captured before any change, so the colours show the effect of the current
		// session's choices.
		this.initDmg = troop.ValueDamage;
		this.initHP = troop.ValueHP;
		this.initDef = troop.ValueDef;
		this.initHps = troop.ValueHps;
		this.initDodge = troop.ValueDodge;
		this.initSkill = troop.ValueSkillPower;
		this.gameObject.SetActive (true);
		DrawFields ();
		DisplayEquipInfo ();
	}

	public void Close()
	{
		this.gameObject.SetActive (false);
		this.parent.DisplayClassInfo ();
	}
	void DrawFields()
	{
		ClearFields ();
		List<EquipInstance> ens = new List<EquipInstance> ();
		// The first field is the empty choice, so a slot can always be cleared.
		ens.Add (EquipSystem.Null_Unit);
		foreach (EquipInstance_Unit e in EquipSystem.Units) {
			if (e.LinkID == 0)continue;
			// Skips units that are already equipped, except the one in this slot, so that one can
			// stay selected.
			if (e.isEquip () && e != this.currentEquip)continue;
			ens.Add (e);
		}
		for (int i = 0; i < ens.Count; i++) {
			EquipInstance e = ens [i];
			// Four columns of 80 units each: entry 5 lands at column 1, row 1, which is position
			// (80,-80).
			float x = i % 4;
			float y = Mathf.Floor (i / 4);
			UI_BarrackUnitTroopEquipSelectField f = this.FieldAssets.Create (new Vector2 (x * 80, y * -80), e, this);
			this.Fields.Add (f);
		}
		ItemListSlider.LoadSubs ();
	}

	public void DisplayEquipInfo()
	{
		DieplayValue ();
		EquipInstance inst = this.currentEquip;
		this.EquipIcon.sprite = inst.Icon;
		// A missing sprite is made transparent instead of drawing a blank white box.
		this.EquipIcon.color = this.EquipIcon.sprite == null ? Color.clear : Color.white;
		this.EquipName.text = inst.ItemName;
		this.EquipInfo.text = inst.CompleteInformation;
		Vector2 size = this.EquipInfo.rectTransform.sizeDelta;
		size.y = this.EquipInfo.preferredHeight;
		this.EquipInfo.rectTransform.sizeDelta = size;
		this.EquipInfoSlider.LoadSubs (size.y);
	}

	public void DieplayValue()
	{

		Damage dmg = Troop.ValueDamage;
		float hp = Troop.ValueHP;
		float def = Troop.ValueDef;
		float hps = Troop.ValueHps;
		float dod = Troop.ValueDodge;
		float ski = Troop.ValueSkillPower;

		Value_Dmg.text = CommonWords.Value_Dmg + " : " + dmg.DamageString;
		Value_HP.text = CommonWords.Value_HP + " : " + hp;
		// Shows a fraction as a percent with one decimal: 0.1234 gives round(123.4)/10 = 12.3%.
		Value_Def.text = CommonWords.Value_Def + " : " + Mathf.Round(def * 1000)/10 + "%";
		// Shown as seconds per hit: hps 0.5 displays 2. The colour still compares hps itself, so
		// green means a higher hps.
		Value_Hps.text = CommonWords.Value_Hps + " : " + Mathf.Round(1 / hps * 100)/100 +"("+CommonWords.Time_Second+")";
		Value_Dodge.text = CommonWords.Value_Dodge + " : " + Mathf.Round(dod * 1000)/10 + "%";
		Value_Skill.text = CommonWords.Value_SkillPower + " : " +Mathf.Round( ski * 1000)/10 + "%";

		// White means unchanged, green means higher than the baseline, and red means lower.
		Value_Dmg.color = Equal (dmg.Mean, initDmg.Mean) ? Color.white : MoreThen (dmg.Mean, initDmg.Mean) ? Color.green : Color.red;
		Value_HP.color = Equal(hp,initHP) ? Color.white : MoreThen(hp,initHP) ? Color.green : Color.red;
		Value_Def.color = Equal(def,initDef) ? Color.white : MoreThen(def,initDef) ? Color.green : Color.red;
		Value_Hps.color = Equal(hps,initHps) ? Color.white : MoreThen(hps,initHps) ? Color.green : Color.red;
		Value_Dodge.color = Equal(dod,initDodge) ? Color.white : MoreThen(dod,initDodge) ? Color.green : Color.red;
		Value_Skill.color = Equal(ski,initSkill) ? Color.white : MoreThen(ski,initSkill) ? Color.green : Color.red;
	}
	bool MoreThen(float f1,float f2)
	{
		// Both values are compared after rounding to one decimal, so 12.34 and 12.36 count as
		// equal (12.3 each).
		return Mathf.Round (f1 * 10) / 10 > Mathf.Round (f2 * 10) / 10;
	}
	bool Equal(float f1,float f2)
	{
		return Mathf.Round (f1 * 10) / 10 == Mathf.Round (f2 * 10) / 10;
	}
	public void SelectEquip(EquipInstance equip, RectTransform current)
	{
		// Clears every highlight first; the clicked field re-marks itself after this call returns.
		foreach (UI_BarrackUnitTroopEquipSelectField f in Fields) {
			f.CancelSelect ();
		}
		if (Index == 0) {
			this.Troop.Equip1 = (EquipInstance_Unit)equip;
		} else if (Index == 1) {
			this.Troop.Equip2 = (EquipInstance_Unit)equip;
		}
		DisplayEquipInfo ();
	}

	void ClearFields()
	{
		foreach (UI_BarrackUnitTroopEquipSelectField f in Fields) {
			Destroy (f.gameObject);
		}
		Fields.Clear ();
	}
}
