/*
 * For DurationTime seconds, or with no timed end, each outgoing hit has chance IgnoringDefenseRate
 * to get IgnoringDefense set to this state's value.
 */
using UnityEngine;

public class GameUnitState_IgnoringDefense : GameUnitState {
	
	public float DurationTime;
	public float IgnoringDefense = 1f;
	public float IgnoringDefenseRate = 1f;

	public GameUnitState_IgnoringDefense(){
	}
	public override void OnStateStart ()
	{
		if(DurationTime > 0)
			PlayDuration(DurationTime);
	}
	public override void OnHitInfoHandle (HitInfo hit)
	{
		if(Random.Range(0f,1f) <= IgnoringDefenseRate)
		hit.IgnoringDefense = IgnoringDefense;
	}
}
