/*
 * Pulls the host each frame toward a point fixed at start with height 2, slowed by knockback
 * resistance, and pins its effects to that point after detaching them.
 */
using UnityEngine;

public class GameUnitState_Chain : GameUnitState {
	
	public float DurationTime = 1f;
	Vector3 pos;
	public GameUnitState_Chain(){
	}
	public override void OnStateStart ()
	{
		pos = transform.position;
		pos.y = 2;
		if(DurationTime > 0)
			PlayDuration(DurationTime);
	}

	void LateUpdate(){
		// Resistance 1 stops the pull; at 0 each frame covers 10 times deltaTime of the remaining
		// distance.
		transform.position = Vector3.Lerp(transform.position,pos,Time.deltaTime * 10 * (1 - Value.ResistantKonkBack));
		foreach(GameObject obj in EffectObjects){
			if(obj.transform.parent != null){
				obj.transform.SetParent(null);
				obj.transform.localScale = Vector3.one;
			}
			Vector3 pos_p = pos;
			pos_p.z = obj.transform.position.z;
			obj.transform.position = pos_p;
		}
	}
	void OnDisable(){
		foreach(GameObject obj in EffectObjects){
			Destroy(obj.gameObject);
		}
		EffectObjects.Clear();
	}
}
