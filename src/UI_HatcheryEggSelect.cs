/*
 * Fills and shows the egg picker. It collects every distinct egg type in the inventory with its
 * total count and lays them out as buttons in a grid. A button press closes the picker and hands
 * the egg to the hatchery.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UI_HatcheryEggSelect : MonoBehaviour {
	public UI_HatcheryEggSelectButton Btn;
	public UI_Slider Slider;
	private UI_Hatchery Parent;
	private Dictionary<Data_ItemEgg, int> dic = new Dictionary<Data_ItemEgg, int>();
	private List<GameObject> Btns = new List<GameObject>();

	public void Display(UI_Hatchery parent) {
		base.gameObject.SetActive(true);
		this.ClearBtns();
		this.dic.Clear();
		this.Parent = parent;
		foreach (ItemInstance item in ItemSystem.Items) {
			// The exact type is compared, so only items whose link is precisely Data_ItemEgg
			// count. The dictionary keeps one button per egg type even when several inventory
			// entries share it.
			if (item.Link.GetType() == typeof(Data_ItemEgg)) {
				Data_ItemEgg Egg = (Data_ItemEgg)item.Link;
				if (!this.dic.ContainsKey(Egg)) {
					this.dic[Egg] = ItemSystem.ItemCount(Egg.ID);
				}
			}
		}
		int space = 0;
		foreach (KeyValuePair<Data_ItemEgg, int> pair in this.dic) {
			GameObject btn = UnityEngine.Object.Instantiate<GameObject>(this.Btn.gameObject);
			RectTransform Pos = btn.GetComponent<RectTransform>();
			UI_HatcheryEggSelectButton btnSrc = btn.GetComponent<UI_HatcheryEggSelectButton>();
			Pos.SetParent(this.Btn.transform.parent);
			Pos.localScale = Vector3.one;
			// Four columns 70 units apart: index 5 gives column 1, row 1, at (70, -70).
			float tx = (float)(space % 4);
			float ty = Mathf.Floor((float)(space / 4));
			Pos.anchoredPosition = new Vector2(70f * tx, 70f * -ty);
			this.Btns.Add(btn);
			btn.SetActive(true);
			btnSrc.Set(this, pair.Key, pair.Value.ToString() + string.Empty);
			space++;
		}
		this.Slider.LoadSubs();
	}

	private void ClearBtns() {
		foreach (GameObject btn in this.Btns) {
			UnityEngine.Object.Destroy(btn);
		}
		this.Btns.Clear();
	}

	public void Close() {
		base.gameObject.SetActive(false);
	}

	public void OnBtnDown(Data_ItemEgg egg) {
		this.Close();
		this.Parent.OnEggSelect(egg);
	}
}
