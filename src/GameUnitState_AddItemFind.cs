/*
 * Raises the player's item and equipment find while active, optionally for DurationTime seconds,
 * and subtracts the same amounts when the state ends.
 */
using UnityEngine;

public class GameUnitState_AddItemFind : GameUnitState {
	public float DurationTime;
	public float addItemFind;
	public float addEquipFind;
	
	public GameUnitState_AddItemFind(){
	}
	public override void OnStateStart ()
	{
		PlayerValue.ItemFind+= addItemFind;
		PlayerValue.EquipFind+= addEquipFind;
		if(DurationTime > 0)
			PlayDuration(DurationTime);
	}
	public override void OnStateEnd ()
	{
		PlayerValue.ItemFind-=addItemFind;
		PlayerValue.EquipFind-=addEquipFind;
		base.OnStateEnd ();
	}
}
