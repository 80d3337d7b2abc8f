/*
 * Creates and handles one cell of the equipment grid. Create is called on a template instance to
 * clone a cell, and it highlights the cell holding the slot's current item. A click reports the
 * cell's item to the owning picker and then marks the cell as selected.
 */
using UnityEngine;
using UnityEngine.UI;
using RTS;

public class UI_BarrackUnitTroopEquipSelectField : MonoBehaviour {

	public Image Icon;
	public Image Base;

	public Sprite Select_icon;
	public Sprite Unselect_icon;

	EquipInstance equip;
	UI_BarrackUnitTroopEquipSelect parent;

	public UI_BarrackUnitTroopEquipSelectField Create(Vector2 pos,EquipInstance e,UI_BarrackUnitTroopEquipSelect p)
	{
		// The clone is parented beside the template, so every cell shares the template's
		// container.
		GameObject objc = GameObject.Instantiate (this.gameObject);
		RectTransform rect = objc.GetComponent<RectTransform> ();
		rect.SetParent (this.transform.parent);
		rect.localScale = Vector3.one;
		rect.anchoredPosition = pos;

		UI_BarrackUnitTroopEquipSelectField field = objc.GetComponent<UI_BarrackUnitTroopEquipSelectField> ();
		field.Icon.sprite = e.Icon;
		field.Icon.color = e.Icon == null ? Color.clear : Color.white;
		field.equip = e;
		field.parent = p;
		objc.SetActive (true);
		this.Base.sprite = Unselect_icon;

		// Items are matched by AutoID against the slot's current equipment.
		if (e.AutoID == p.currentEquip.AutoID) {
			field.Base.sprite = Select_icon;
		}
		return field;
	}

	public void CancelSelect()
	{
		this.Base.sprite = Unselect_icon;
	}

	public void OnBtnDown()
	{
		// The parent clears every highlight inside this call, so the highlight must be set after
		// it.
		this.parent.SelectEquip (this.equip,this.GetComponent<RectTransform>());
		this.Base.sprite = Select_icon;
	}
}
