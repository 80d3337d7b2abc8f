/*
 * Every CycleTime seconds, optionally fires AiEvent on each living unit of the host team, then
 * attaches AttachState to every team in Allys.Teams cnt times.
 */
using UnityEngine;

public class GameUnitState_AttachAllAllyState : GameUnitState {

	public GameUnitState AttachState;

	public float CycleTime = 1f;
	public enum AttachCountType{
		one = 0,
		TeamLifeCount = 1,
		TeamClip = 2,
	}
	public AttachCountType AttachCntType = AttachCountType.TeamLifeCount;

	public string AiEvent = string.Empty;

	public override void OnStateStart ()
	{
		PlayCycleEvent(CycleTime);
	}
	public override void OnCycleEvent ()
	{
		if(AiEvent.Length > 0){
			foreach(AllyUnit unit in Value.GetComponent<AllyTeam>().Units){
				if(!unit.isDead)
					unit.GetComponent<GameAI>().OnForcedEvent(AiEvent);
			}
		}
		// cnt is 1, the host's LifeCount or its UnitClip; e.g. LifeCount 3 attaches three times,
		// stacking up to AttachState's MaxCount.
		int cnt = 1;
		switch(AttachCntType){
		case AttachCountType.TeamLifeCount:
			cnt = Value.LifeCount;
			break;
		case AttachCountType.TeamClip:
			cnt = Value.UnitClip;
			break;
		}

		foreach(AllyTeam team in Allys.Teams){
			for(int i = 0 ;i < cnt;i++){
				AttachState.Attach(team,Value);
				
			}
		}
	}
}
