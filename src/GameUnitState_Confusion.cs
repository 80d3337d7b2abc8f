using UnityEngine;

/// <summary>
/// For DurationTime seconds, moves the host into a new group named Confusion plus a rising counter,
/// then restores Enemy or Ally by the object's name.
/// </summary>
public class GameUnitState_Confusion : GameUnitState {
	
	static int	ConfusionID = 0;
	public float DurationTime = 1;
	public GameUnitState_Confusion(){
	}
	public override void OnStateStart ()
	{
		Value.Group = "Confusion" + ConfusionID;
		ConfusionID++;
		PlayDuration(DurationTime);
	}
	public override void OnStateEnd ()
	{
		if(Value.name.Contains("Enemy"))Value.Group = "Enemy";
		else  Value.Group = "Ally";
	}
}
