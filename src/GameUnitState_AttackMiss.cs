/*
 * For DurationTime seconds, or with no timed end if it is not positive, sets each outgoing hit's
 * MissRate to MissRate.
 */
using UnityEngine;

public class GameUnitState_AttackMiss : GameUnitState {
	
	public float DurationTime;
	public float MissRate = 0.5f;

	public GameUnitState_AttackMiss(){
	}
	public override void OnStateStart ()
	{
		if(DurationTime >0)
			PlayDuration(DurationTime);
	}
	public override void OnHitInfoHandle (HitInfo hit)
	{
		hit.MissRate = MissRate;
	}
}
