/*
 * Sets the target's left and right weapons, each only when its flag is on, then shows or hides
 * weapons by DisplayWeapon. The step then waits WaitTime, or one frame when Wait is off.
 */
using UnityEngine;
using System.Collections;

public class DramaAction_T_SetWeapon:DramaAction_Target{

	public bool isSetWeaponLeft;
	public PaperDollFitting SetWeaponLeft;
	public bool isSetWeaponRight;
	public PaperDollFitting SetWeaponRight;

	public bool DisplayWeapon = true;
	public float WaitTime = 0.25f;
	public bool Wait = true;

	public override IEnumerator Action(){
		var actor = ActionTarget;
		if(isSetWeaponLeft){
			actor.SetWeaponLeft( SetWeaponLeft);
		}

		if(isSetWeaponRight){
			actor.SetWeaponRight( SetWeaponRight);
		}

		actor.WeaponDisplay (DisplayWeapon);

		if(Wait){
			for(float i=0; i<WaitTime; i+= Time.deltaTime){
				yield return 0;
			}
		}else{
			yield return 0;
		}
	}
}
