/*
 * Each kill drops coins at the victim with chance DropRate; the int Random.Range excludes CounMax
 * unless it equals CounMin, so defaults 1 and 1 give 1.
 */
using UnityEngine;

public class GameUnitState_KillDropCoin : GameUnitState {
	
	public float DurationTime;
	public int CounMin = 1;
	public int CounMax = 1;
	public float DropRate = 0.1f;
	public GameUnitState_KillDropCoin(){
	}
	public override void OnStateStart ()
	{
		if(DurationTime > 0)
			PlayDuration(DurationTime);
	}
	public override void OnThisKillSomeone (TargetableObject who, HitInfo hit)
	{
		if(Random.Range(0f,1f) < DropRate){
			CoinSystem.CreateCoin(who.transform.position,Random.Range(CounMin,CounMax));
		}
	}
}
