/*
 * Shows or hides the HP bar by isDisplay, then yields one frame.
 */
using UnityEngine;
using System.Collections;

public class DramaAction_N_DisplayHPBar:DramaAction{

	public bool isDisplay;
	public override IEnumerator Action(){
		UI_HpBar.SetActive (isDisplay);

		yield return 0;
	}
}
