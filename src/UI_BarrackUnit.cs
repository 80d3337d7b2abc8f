/*
 * Drives the barracks screen that picks a troop for one army position ("Front", "Center" or
 * "Back"). StartBarrackUnitCoro fills the displays list with one cloned UI_DiplayUnit per eligible
 * troop of the current troop type. Select is an unbounded counter that ArrIndex wraps onto that
 * list. LateUpdate lays the clones out on a rotating ring that eases toward Select.
 * DisplayClassInfo refreshes the name, tab text, index and equipment icons for the wrapped
 * selection, and the buttons change Select, the type or the equipment before calling it again. The
 * displays list must be cleared before any reload because the loader only appends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using RTS;

public class UI_BarrackUnit : UI_View
{
	public UI_DiplayUnit display;

	public Text Name;
	public Text Info;
	public Text Capacity;
	public Text Index;

	public Text TroopTypeName;

	/// <summary>
	/// Ring radius in UI units; LateUpdate also divides by it to turn a position into light and
	/// scale factors.
	/// </summary>
	private float Radius = 200;
	private List<UI_DiplayUnit> displays = new List<UI_DiplayUnit> ();
	/// <summary>
	/// Eased copy of Select that LateUpdate moves toward Select each frame, so the ring turns
	/// smoothly.
	/// </summary>
	private float SelectDisplay = 0;
	/// <summary>
	/// Can go below zero or past the list length because the buttons step it without wrapping.
	/// </summary>
	private int Select = 0;
	private int SelectType = 0;

	public UI_Slider Slider;

	private string position;

	private Image CurrentTag;
	public List<Image> InfoTags = new List<Image> ();
	public Color TagColorEnable;
	public Color TagColorDisable;

	public GameObject DeleteView;
	public GameObject DelBtn;

	public UI_BarrackUnitTroopEquipSelect EquipSelect;
	public Sprite LockIcon;
	public Image Equip1Display;
	public Image Equip2Display;

	public Image TroopTypeIcon;
	[System.Serializable]
	public class TroopTypeBtn
	{
		public TroopType type;
		public Sprite icon;
		public int TroopKey;
	}
	public List<TroopTypeBtn> TroopTypes = new List<TroopTypeBtn>();
	TroopTypeBtn CurrentType
	{
		get
		{
			// The offset handles negative counters: SelectType -1 with 3 types gives -1 % 3 = -1,
			// then +3 = 2.
			int idx = SelectType % TroopTypes.Count;
			if (idx < 0)idx += TroopTypes.Count;
			return TroopTypes [idx];
		}
	}

	public TroopType CurrentTroopType
	{
		get
		{
			return CurrentType.type;
		}
	}

	int ArrIndex
	{
		get
		{
			// Same wrap as CurrentType: Select -1 with 5 displays maps to index 4, and Select 7
			// maps to index 2.
			int idx = Select % displays.Count;
			if (idx < 0)idx += displays.Count;
			return idx;
		}
	}

	protected override void OnEnable ()
	{
		base.OnEnable ();
		// UnitLayer is the inherited layer that shows the unit visuals; it is on only while this
		// view is enabled and no equip picker is open.
		UnitLayer.enabled = true;
	}

	protected override void OnDisable ()
	{
		base.OnDisable ();
		UnitLayer.enabled = false;
	}

	public ArmyInstance CurrentClass
	{
		get
		{
			return displays [ArrIndex].Troop;
		}
	}

	UI_DiplayUnit CurrentDisplayer
	{
		get
		{
			return displays [ArrIndex];
		}
	}

	void SetTroopType(TroopType type)
	{
		// Counts entries up to the first one with a matching type. If no entry matches, i ends
		// equal to TroopTypes.Count, which CurrentType wraps to index 0.
		int i = 0;
		foreach (TroopTypeBtn s in TroopTypes) {
			if (s.type != type) {
				i++;
			} else {
				break;
			}
		}
		SelectType = i;
		TroopTypeIcon.sprite = this.CurrentType.icon;
	}

	public void DisplayClassInfo()
	{
		UnitLayer.enabled = true;
		// The delete button is hidden while the display at index 0 is selected, so that troop
		// cannot be deleted from here.
		DelBtn.SetActive (Select%displays.Count != 0);
		CurrentClass.Read ();
		Name.text = CurrentClass.Base.ClassName;

		// Tag names other than these three leave Info with its previous text.
		switch (CurrentTag.name) {
		case "Values":
			Info.text = CurrentClass.ArmyInfo;
			break;
		case "Skills":
			Info.text = CurrentClass.Base.SkillInfo;
			break;
		case "Info":
			Info.text = CurrentClass.Base.ClassInfo;
			break;
		}

		// Turns off the child sprite renderers that the loader switches on for troops whose isRead
		// is false.
		foreach (SpriteRenderer r in CurrentDisplayer.GetComponentsInChildren<SpriteRenderer>())r.enabled = false;

		// Grows the text box to fit its text, then hands that height to the slider so scrolling
		// covers the whole text.
		Vector2 size = Info.rectTransform.sizeDelta;
		size.y = Info.preferredHeight;
		Info.rectTransform.sizeDelta = size;

		Slider.LoadSubs (size.y);

		Index.text = "(" + (ArrIndex + 1) + "/" + displays.Count + ")";
		TroopTypeName.text = Language.GetText (CurrentType.TroopKey);
		DisplayEquip ();
	}

	private void DisplayEquip()
	{
		
		// Both slots start as the lock icon, and only as many slots as Socket allows get equipment
		// icons. An image whose final sprite is null is hidden.
		Image Equip2;
		Image Equip1;
		Sprite Lock;
		Equip1 = Equip1Display;
		Equip2 = Equip2Display;
		Lock = LockIcon;
		Equip1.sprite = Lock;
		Equip2.sprite = Lock;
		EquipInstance equip;
		EquipInstance equip2;
		if (CurrentClass.Socket >= 1) {
			equip = CurrentClass.Equips [0];
			Equip1.sprite = equip.Icon;
		}
		if (CurrentClass.Socket >= 2) {
			equip2 = CurrentClass.Equips [1];
			Equip2.sprite = equip2.Icon;
		}
		Equip2.enabled = Equip2.sprite != null;
		Equip1.enabled = Equip1.sprite != null;
	}

	public void StartBarrackUnit(string Position, TroopType type,ArmyInstance clas)
	{
		StartCoroutine (StartBarrackUnitCoro(Position, type,clas));
	}

	public bool isLoading;
	/// <summary>
	/// Builds one clone per shown troop and yields a frame after each clone. The clones stay
	/// inactive until every one is built, and then all of them are shown together. isLoading stays
	/// true for the whole run.
	/// </summary>
	public IEnumerator StartBarrackUnitCoro(string Position, TroopType type,ArmyInstance clas)
	{
		isLoading = true;
		// Every load starts on the first info tab.
		CurrentTag = InfoTags [0];
		position = Position;
		SetTroopType (type);
		int count = 0;
		Name.text = string.Empty;
		foreach (ArmyInstance i in ArmySystem.GetTroopsByType (type)) {
			// A troop is shown when ContainsClass returns false for its base and this position,
			// when it is the passed troop, or when its base UnitClassID is 1.
			if (!ArmySystem.ContainsClass (i.Base, position)||clas==i||i.Base.UnitClassID==1) {
				GameObject obj = GameObject.Instantiate (display.gameObject) as GameObject;
				obj.transform.SetParent (display.transform.parent);
				obj.transform.localScale = Vector3.one;
				UI_DiplayUnit dis = obj.GetComponent<UI_DiplayUnit> ();
				dis.Attach (i.Base,i);
				displays.Add (dis);
				if(!i.isRead)foreach (SpriteRenderer r in obj.GetComponentsInChildren<SpriteRenderer>(true))r.enabled = true;
				if (clas == i) {
					// Setting SelectDisplay as well puts the ring at the passed troop at once,
					// without a turning animation. When the passed troop is not in the list,
					// Select keeps its earlier value.
					SelectDisplay = Select = count;
				}
				count++;
				obj.SetActive (false);
				dis.SetDisplay (false);
				yield return 0;
			}
		}
		foreach (UI_DiplayUnit dis in displays) {
			dis.SetDisplay (true);
			dis.gameObject.SetActive (true);
		}
		DisplayClassInfo ();
		Capacity.text = ArmySystem.CapacityCurrent+"/"+ArmySystem.CapacityMax;
		Btn_InfoTag (InfoTags [0]);
		isLoading = false;
	}

	public void Btn_SelectEquip(int equipPos)
	{
		// equipPos is 1-based: button 2 works only when Socket is at least 2. The picker gets the
		// 0-based slot index.
		if (equipPos <= CurrentClass.Socket) {
			// The layer comes back on through DisplayClassInfo when the picker closes.
			UnitLayer.enabled = false;
			EquipSelect.Display (this, this.CurrentClass, equipPos - 1);
		}
	}

	void LateUpdate()
	{
		// Closes 10% of the remaining gap each frame.
		SelectDisplay = Mathf.Lerp (SelectDisplay, Select, 0.1f);
		for (int i = 0; i < displays.Count; i++) {
			// Spacing is 360 degrees divided by the display count. With 4 displays that settle at
			// Select 1, display 1 gets 0 degrees. It sits at the front (0,-200) with LightColor 1,
			// and its y squashes to -60, so z is -60 and its scale is 1.3. Display 3 gets 180
			// degrees: it sits at the back with LightColor -1 and scale 0.7. Display 0 gets -90
			// degrees and sits at (-200,0) with scale 1.
			float deg = (360f / displays.Count) * i - (360f / displays.Count) * SelectDisplay;
			Vector3 pos = Quaternion.Euler (0, 0, deg) * Vector3.down * Radius;
			displays [i].unit.LightColor = -pos.y / Radius;
			pos.y *= 0.3f;
			// Depth follows the squashed height, so front units sit nearer to the camera.
			pos.z = pos.y;
			displays [i].unit.Scale = 1 - pos.y/Radius;
			displays [i].GetComponent<RectTransform> ().anchoredPosition3D = pos;
		}
	}

	public void OpenDelTroop()
	{
		this.DeleteView.SetActive (true);
	}

	public void CloseDelTroop()
	{
		this.DeleteView.SetActive (false);
	}

	public void DelTroop()
	{
		this.DeleteView.SetActive (false);
		// The type is read before deletion because the reload needs it.
		TroopType type = CurrentClass.Base.type;
		ArmySystem.DeleteTroop (CurrentClass);
		// Resetting to index 0 before SelectTroop assigns the first display's troop to this
		// position. That troop is also passed to the reload as the preselected troop, so the
		// selection runs while the displays still exist.
		Select = 0;
		ArmyInstance mini = CurrentClass;
		SelectTroop ();
		foreach (UI_DiplayUnit d in displays) {
			d.Detach ();
			Destroy (d.gameObject);
		}
		displays.Clear ();
		StartBarrackUnit (position, type, mini);
	}

	public void Btn_Next()
	{
		this.Select++;
		Display ();
		Btn_InfoTag (this.CurrentTag);
	}

	public void Btn_Pev()
	{
		this.Select--;
		Display ();
		Btn_InfoTag (this.CurrentTag);
	}

	public void Btn_OK()
	{
		// SelectTroop runs before ClearDisplayers because CurrentClass reads from the displays
		// list.
		this.SelectTroop ();
		this.ClearDisplayers ();
		this.BackPev ();
		MainData.SaveXml ();
	}

	void ClearDisplayers()
	{
		foreach (UI_DiplayUnit d in displays) {
			d.Detach ();
			Destroy (d.gameObject);
		}
		displays.Clear ();
	}

	public void Btn_NextType()
	{
		// CurrentType wraps this counter, so stepping past the last type returns to the first.
		this.SelectType++;
		this.ClearDisplayers ();
		this.StartBarrackUnit (position, CurrentType.type, ArmySystem.Mini);
	}

	void SelectTroop()
	{
		// An unrecognised position string assigns nothing, but the collection check still runs.
		switch (position) {
		case "Front":
			ArmySystem.Position_Front = this.CurrentClass;
			break;
		case "Center":
			ArmySystem.Position_Center = this.CurrentClass;
			break;
		case "Back":
			ArmySystem.Position_Back = this.CurrentClass;
			break;
		}
		// Having all three of these troop classes (2 halberd, 3 shield, 4 spear soldiers) in the team updates the "Technica" collection
		// entry.
		if (ArmySystem.isTroopInTeam (2) &&
		    ArmySystem.isTroopInTeam (3) &&
		    ArmySystem.isTroopInTeam (4)) {
			InformationCollectionSystem.CollectionSetMax ("Technica",1);
		}
	}

	public void Btn_InfoTag(Image tag)
	{
		this.CurrentTag = tag;
		foreach (Image i in InfoTags) {
			if (tag == i) {
				i.color = TagColorEnable;
			} else {
				i.color = TagColorDisable;
			}
		}
		// Re-renders after every tab change, and also after every next/previous click.
		DisplayClassInfo ();
	}
}
