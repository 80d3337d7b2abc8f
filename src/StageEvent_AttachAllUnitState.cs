/*
 * Each cycle, optionally shows PlayEffect parented to the camera. Then each living, active AI has
 * an attachRate chance to receive every state in States, with its own values as the source.
 */
using UnityEngine;

public class StageEvent_AttachAllUnitState : StageEvent {
	public GameUnitState[] States;
	public GameObject PlayEffect;
	public float attachRate = 0.5f;
	protected override void OnCycleTime ()
	{
		if (PlayEffect != null) {
			GameObject o = GameEffect.Create (PlayEffect, StageCamera.main.transform.position);
			o.transform.SetParent (StageCamera.Cam.transform);
		}
		for (int k = 0; k < GameAISystem.AIList.Count; k++) {
            var i = GameAISystem.AIList[k];
			if (i == null) {
				continue;
			}
			if (i.isDead) {
				continue;
			}
            if (!i.isActiveAndEnabled)
            {
                continue;
            }
            // The roll is per unit and all-or-none: with attachRate 0.5 about half the units get
            // every state, and the rest get none.
            if (UnityEngine.Random.Range(0f, 1f) < attachRate)
            {
                foreach (var j in States)
                {
                    j.Attach(i, i.Values);
                }
            }
		}
	}
}
