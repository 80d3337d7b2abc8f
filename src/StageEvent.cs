/*
 * Base for stage scripts. LoadStage calls the OnStageStart hook, then, if CycleTime is positive,
 * starts an endless loop that calls OnCycleTime every CycleTime seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StageEvent : MonoBehaviour{
	public float CycleTime = 1;
	public void LoadStage(Data_Stage stage){
		OnStageStart (stage);
		if (CycleTime > 0) {
			StartCoroutine (StartCycleTime (CycleTime));
		}
	}
	protected virtual void OnStageStart(Data_Stage stage){
	}

	protected virtual void OnCycleTime(){
	}

	protected IEnumerator StartCycleTime(float cycleTime){		
		while (true) {
			{float t=0;
				while(t<cycleTime){
					// Time does not accumulate while a drama plays, so cycles pause during dramas.
					if (!DramaSystem.isPlayng) {
						t += Time.deltaTime;
					}
					yield return 0;
				}
			}
			OnCycleTime ();
		}
	}
}
