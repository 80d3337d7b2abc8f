/*
 * Unlock condition that passes when ArmySystem reports Troop as unlocked.
 */
using UnityEngine;

public class TechnologyUnlock_HasTroop : TechnologyUnlock {
	public Data_Unit Troop;
	public TechnologyUnlock_HasTroop()
	{
	}

	public override bool CheckUnlock(){
		return ArmySystem.isUnlockTroop (Troop);
	}
}
