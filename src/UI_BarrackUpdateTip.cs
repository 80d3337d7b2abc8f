/*
 * Shows this Image on enable only when ArmySystem reports any troop as new.
 */
using UnityEngine;
using UnityEngine.UI;
using RTS;

public class UI_BarrackUpdateTip : MonoBehaviour {

	void OnEnable()
	{
		Image view = GetComponent<Image> ();
		view.enabled = ArmySystem.AnyTroopIsNew;
	}
}
