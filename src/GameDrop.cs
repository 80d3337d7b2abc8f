/*
 * Decides a drop: any set mission must be complete, then a 0 to 1 roll must not exceed the base
 * rate times FindValue.
 */
using UnityEngine;

public class GameDrop {
	public	Mission Condition_CompleteMission;
	public	float Condition_DropRate;//基本機率
	
	public GameDrop(){
	}
	public bool Check(float FindValue){
		if(Condition_CompleteMission != null){
			if(!Condition_CompleteMission.isComplete)return false;
		}
		float r =Random.Range(0f,1f);
		return r <= Condition_DropRate * FindValue;
	}
}
