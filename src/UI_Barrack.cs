/*
 * Barrack screen. On enable, child display units are matched by GameObject name to the three army
 * positions and the hero. On disable they are detached and the Buffs objects destroyed, and
 * UnitLayer is toggled with the view. Select opens the hero view or the unit view for the tapped
 * slot, with this view as the back target.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_Barrack : UI_View_SupportGameGuide
{
	public UI_BarrackUnit View_Unit;
	public UI_View View_Hero;

	List<GameObject> Buffs = new List<GameObject>();

	void Start()
	{
	}

	protected override void OnEnable()
	{
		base.OnEnable();

		LoadAllys();
		LoadBuffs();
		UnitLayer.enabled = true;
		SetCameraEnable(true);
	}
	void LoadAllys()
	{
		UI_DiplayUnit[] DisAlly = GetComponentsInChildren<UI_DiplayUnit>(true);

		foreach (UI_DiplayUnit ally in DisAlly) {
			// Matching is by exact name: "Front", "Center", "Back" or "Hero"; any other name is
			// left unattached.
			if (ally.name == "Front") {
				ally.Attach(ArmySystem.Position_Front);
			} else if (ally.name == "Center") {
				ally.Attach(ArmySystem.Position_Center);
			} else if (ally.name == "Back") {
				ally.Attach(ArmySystem.Position_Back);
			}
			if (ally.name == "Hero") {
				ally.Attach(MainData.Hero, null);
			}
		}
	}

	void LoadBuffs()
	{
	}

	protected override void OnDisable()
	{
		base.OnDisable();

		UI_DiplayUnit[] DisAlly = GetComponentsInChildren<UI_DiplayUnit>(true);
		foreach (UI_DiplayUnit ally in DisAlly) {
			ally.Detach();
		}

		foreach (GameObject buff in Buffs) {
			Destroy(buff);
		}
		// The list is emptied after destroying, so the next disable does not reach already
		// destroyed objects.
		Buffs.Clear();

		UnitLayer.enabled = false;
	}

	public void Select(Transform a)
	{
		if (a.name == "Hero") {
			View_Hero.DisplayAndSetBack(this);
		} else {
			// The unit view is shown before it is configured; a name other than the three slots
			// shows it without calling StartBarrackUnit.
			View_Unit.DisplayAndSetBack(this);
			switch (a.name) {
				case "Front":
					View_Unit.StartBarrackUnit(a.name, ArmySystem.Position_Front.Base.type, ArmySystem.Position_Front);
					break;
				case "Center":
					View_Unit.StartBarrackUnit(a.name, ArmySystem.Position_Center.Base.type, ArmySystem.Position_Center);
					break;
				case "Back":
					View_Unit.StartBarrackUnit(a.name, ArmySystem.Position_Back.Base.type, ArmySystem.Position_Back);
					break;
			}
		}
	}
	void Update()
	{
	}
}
