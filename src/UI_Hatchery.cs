/*
 * Runs the hatchery screen. The player places one egg from the inventory through
 * UI_HatcheryEggSelect and OnEggSelect. The egg is then fed incubator items through CostItem,
 * advanced with PodanItem, or destroyed. LoadEgg and DrawFunction redraw the egg, progress bar,
 * animation stage and action buttons from EggSystem state. Both feeding paths end in HatchEggCoro,
 * which plays the break animation, lifts and enlarges the new troop, and opens its info. The
 * PevBtns are disabled during a hatch and re-enabled by LoadEgg, which runs again when the troop
 * info closes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Dradetec;

public class UI_Hatchery : UI_View_SupportGameGuide {
	public UIValueBar Bar;
	public Transform EggTexture;
	public Animator EggAnimator;
	public Data_Item Incubators;
	public GameObject EggObject;
	public GameObject View_DeleteEgg;
	public GameObject Btn_PutEgg_Enable;
	public GameObject Btn_PutEgg_Disable;
	public GameObject Btn_Hatch_Enable;
	public GameObject Btn_Hatch_Disable;
	public GameObject Btn_Break_Enable;
	public GameObject Btn_Break_Disable;
	public GameObject Btn_Podan;
	public UI_HatcheryEggSelect EggSelect;
	public ParticleSystem Effect;
	public Button[] PevBtns;
	public GameObject GrowObject;
	public GameObject PodanCheck;
	public Mission UnlockBreakMission;
	public Data_Item PodanItem;
	public UI_DiplayUnit UnitDisplay;
	public UI_TroopInfo TroopDisplayer;
	public Text BorthCount;
	/// <summary>
	/// Captured once in Awake so every hatch animation starts the unit from the same spot.
	/// </summary>
	private Vector2 InitUnitPos;

	private void Awake() {
		InitUnitPos = UnitDisplay.Pos;
	}

	private void SetPevEnable(bool active) {
		for (int i = 0; i < PevBtns.Length; i++) {
			PevBtns[i].interactable = active;
		}
	}

	protected override void OnEnable() {
		base.OnEnable();
		LoadEgg();
		UnitLayer.enabled = true;
		DrawBorthCount();
	}

	protected override void OnDisable() {
		base.OnDisable();
		GrowObject.SetActive(false);
		UnitLayer.enabled = false;
	}

	public void DrawBorthCount() {
		BorthCount.text = "x" + ItemSystem.ItemCount(2);
	}

	/// <summary>
	/// Closing the hatched troop's info detaches the model and reloads the egg state, which also
	/// re-enables PevBtns.
	/// </summary>
	public void CloseUnitInfo() {
		if (UnitDisplay != null) {
			UnitDisplay.Detach();
		}
		TroopDisplayer.gameObject.SetActive(false);
		LoadEgg();
	}

	/// <summary>
	/// With an egg present, the bar's max is the egg's demand and its value is the amount fed so
	/// far. Without one, the bar is zeroed and the egg renderers are hidden.
	/// </summary>
	private void LoadEgg() {
		SetPevEnable(true);
		Data_ItemEgg currentEgg = EggSystem.CurrentEgg;
		if (currentEgg != null) {
			Bar.Max = currentEgg.Demand;
			Bar.Value = EggSystem.CurrentItemCount;
			SetTexture(currentEgg.DisplayEgg);
		} else {
			SetTexture(null);
			Bar.Value = 0f;
		}
		EggObject.SetActive(currentEgg != null);
		if (currentEgg == null) {
			Btn_PutEgg_Enable.SetActive(true);
		} else {
			Btn_PutEgg_Enable.SetActive(false);
		}
		SetAnimationState();
		DrawFunction();
	}

	/// <summary>
	/// Picks the egg's idle stage from bar fill; for example, Slider 0.5 plays idle2. The lowest
	/// stage is applied only while the animator is active and enabled.
	/// </summary>
	private void SetAnimationState() {
		if (Bar.Slider > 0.666f) {
			EggAnimator.CrossFade("idle3", 0.1f, 0);
		} else if (Bar.Slider > 0.333f) {
			EggAnimator.CrossFade("idle2", 0.1f, 0);
		} else if (EggAnimator.isActiveAndEnabled) {
			EggAnimator.CrossFade("idle1", 0.1f, 0);
		}
	}

	private void DrawFunction() {
		Data_ItemEgg currentEgg = EggSystem.CurrentEgg;
		// Hatching needs an egg and at least one incubator item. Breaking needs an egg and a
		// completed UnlockBreakMission.
		Btn_Hatch_Enable.SetActive(currentEgg != null && ItemSystem.ItemCount(Incubators.ID) > 0);
		Btn_Hatch_Disable.SetActive(!Btn_Hatch_Enable.activeInHierarchy);
		Btn_Break_Enable.SetActive(currentEgg != null && UnlockBreakMission.isComplete);
		Btn_Break_Disable.SetActive(!Btn_Break_Enable.activeInHierarchy);
		Btn_Podan.SetActive(EggSystem.CurrentEgg != null && ItemSystem.ContainItem(PodanItem.ID));
	}

	private void SetTexture(Texture2D texture) {
		Renderer[] componentsInChildren = EggTexture.GetComponentsInChildren<Renderer>(true);
		foreach (Renderer r in componentsInChildren) {
			r.enabled = (texture != null);
			r.material.mainTexture = texture;
		}
	}

	public void OpenSelectEggView() {
		if (ArmySystem.isFullLoad) {
			UI_TopInfo.Display(Language.GetText(10123));
		} else if (!ItemSystem.ContainsEgg()) {
			UI_TopInfo.Display(Language.GetText(10124));
		} else {
			EggSelect.Display(this);
		}
		ClearEffect();
	}

	/// <summary>
	/// The egg object is hidden while the delete confirmation is open; CloseDeleteView restores it.
	/// </summary>
	public void OpenDeleteView() {
		View_DeleteEgg.SetActive(true);
		EggObject.SetActive(false);
	}

	public void CloseDeleteView() {
		View_DeleteEgg.SetActive(false);
		EggObject.SetActive(true);
	}

	public void DeleteEgg() {
		EggSystem.DeleteEgg();
		InformationCollectionSystem.Collection("EggBreaker", 1);
		CloseDeleteView();
		LoadEgg();
	}

	/// <summary>
	/// Ignored while an egg is already placed; otherwise one unit of the chosen egg item is
	/// consumed.
	/// </summary>
	public void OnEggSelect(Data_ItemEgg egg) {
		if (EggSystem.CurrentEgg != null) {
			return;
		}
		EggSystem.CurrentEgg = egg;
		ItemSystem.CostItem(egg.ID, 1);
		LoadEgg();
	}

	/// <summary>
	/// Feeds from the first inventory entry linked to Incubators; nothing happens when none exists.
	/// </summary>
	public void CostItem() {
		foreach (ItemInstance item in ItemSystem.Items) {
			if (item.Link == Incubators) {
				base.StartCoroutine(CostItemCoro(item));
				return;
			}
		}
	}

	public void Btn_PodanFunction() {
		PodanCheck.SetActive(false);
		EggObject.SetActive(true);
		base.StartCoroutine(PodanCoro());
	}

	public void Btn_OpenPodanCheck() {
		EggObject.SetActive(false);
		PodanCheck.SetActive(true);
	}

	public void Btn_ClosePodanCheck() {
		EggObject.SetActive(true);
		PodanCheck.SetActive(false);
		SetAnimationState();
	}

	private IEnumerator PodanCoro() {
		// Everything below runs only if one PodanItem was actually consumed.
		if (ItemSystem.CostItem(PodanItem.ID, 1)) {
			EggSystem.Podan();
			Bar.Value = EggSystem.CurrentItemCount;
			SetAnimationState();
			yield return base.StartCoroutine(HatchEggCoro());
			DrawFunction();
		}
		yield break;
	}

	private IEnumerator CostItemCoro(ItemInstance item) {
		ClearEffect();
		EggObject.SetActive(false);
		// Remaining demand is passed to the consume dialog, e.g. demand 10 with 3 fed gives 7.
		int defNum = EggSystem.CurrentEgg.Demand - EggSystem.CurrentItemCount;
		UI_ItemConsumeResult r = new UI_ItemConsumeResult();
		yield return base.StartCoroutine(UI_ItemConsume.main.StartItemConsume(r, item, defNum));
		if (r.isConsume) {
			int addCount = r.ConsumeNumber;
			// Clamped to the count held so CostItem is never asked for more than the inventory
			// has.
			addCount = Mathf.Min(addCount, ItemSystem.ItemCount(item.Link.ID));
			ItemSystem.CostItem(item.Link.ID, addCount);
			EggSystem.CurrentItemCount += addCount;
			Bar.Value = EggSystem.CurrentItemCount;
			Effect.Play();
			MainData.SaveXml();
			DrawBorthCount();
		}
		EggObject.SetActive(true);
		SetAnimationState();
		// Runs even when nothing was consumed; HatchEggCoro does nothing unless EggSystem reports
		// the egg hatchable.
		yield return base.StartCoroutine(HatchEggCoro());
		DrawFunction();
		yield break;
	}

	/// <summary>
	/// The troop is created by Hatch before any animation. After 2 s the egg breaks, and after 0.2
	/// s more the unit rises 40 units while its scale grows from 1 to 2 over 1 s. Halfway through
	/// it is 20 units up at scale 1.5.
	/// </summary>
	private IEnumerator HatchEggCoro() {
		if (EggSystem.isHatchable) {
			SetPevEnable(false);
			ArmyInstance NewTroop = EggSystem.Hatch();
			this.DrawFunction();
			for (float time2 = 0f; time2 < 2f; time2 += Time.deltaTime) {
				yield return 0;
			}
			this.EggAnimator.CrossFade("Break", 0.1f);
			for (float time2 = 0f; time2 < 0.2f; time2 += Time.deltaTime) {
				yield return 0;
			}
			this.Bar.Value = 0f;
			this.UnitDisplay.Attach(NewTroop);
			this.UnitDisplay.CrossFade("happy", 0.1f);
			this.GrowObject.SetActive(true);
			float MoveTime = 1f;
			for (float time = 0f; time < MoveTime; time += Time.deltaTime) {
				this.UnitDisplay.GetComponent<RectTransform>().anchoredPosition = this.InitUnitPos + Vector2.up * 40f * (time / MoveTime);
				this.UnitDisplay.unit.Scale = 1f + time / MoveTime;
				yield return 0;
			}
			this.TroopDisplayer.Display(NewTroop);
		}
		yield break;
	}

	private void ClearEffect() {
		Effect.Clear();
		Effect.Stop();
	}
}
