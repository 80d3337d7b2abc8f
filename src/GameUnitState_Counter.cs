/*
 * With chance CounterRate, answers a counterable hit from a known attacker with a hit back at
 * CounterScale times its damage, marked uncounterable.
 */
using UnityEngine;

public class GameUnitState_Counter : GameUnitState {
	public float CounterRate = 0.5f;
	public float CounterScale = 1f;
	public GameUnitState_Counter(){
	}
	public override void OnGetHitHandle(HitInfo hit){
		if(!hit.CanBeCounter)return;
		if(hit.Who == null)return;
		if(Random.Range(0f,1f) < CounterRate){
			HitInfo info = HitInfo.Get(hit.Target,hit.Who);
			info.damage = hit.damage * CounterScale;
			info.CanBeCounter = false;
			OnUnitGetHit.Main(info);
		}
	}
}
