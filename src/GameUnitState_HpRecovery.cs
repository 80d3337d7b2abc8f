/*
 * Heals the host by RecoveryScale of health per stack spread over RecoveryTime seconds, repeated
 * every CycleTime seconds or run once if CycleTime is not positive.
 */
using UnityEngine;
using System.Collections;

public class GameUnitState_HpRecovery : GameUnitState {
	
	public float DurationTime = 0;
	public float CycleTime = 1;
	
	public float RecoveryTime = 1;
	public float RecoveryScale = 0.1f;

	public GameUnitState_HpRecovery(){
	}
	public override void OnStateStart ()
	{
		if(CycleTime > 0)
			PlayCycleEvent(CycleTime);
		else StartCoroutine(HpRecovery());
		if(DurationTime > 0)
			PlayDuration(DurationTime);
	}
	public override void OnCycleEvent ()
	{
		StartCoroutine(HpRecovery());
	}
	IEnumerator HpRecovery(){
		float i = 0;
		while(i < RecoveryTime){
			if(Value.isDead)break;
			HitInfo cure = HitInfo.Get(From.Unit,Value.Unit);
			// Per-frame shares add up to about RecoveryScale times CurrentCount over RecoveryTime,
			// e.g. 0.1 over 1 second is 0.1 per second.
			cure.Percentage = (RecoveryScale / RecoveryTime) * Time.deltaTime * CurrentCount;
			Value.Cure(cure);
			yield return 0;
			i+= Time.deltaTime;
		}
	}
}
