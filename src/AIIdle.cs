/*
 * Idle wandering: from enable, Reaction reschedules itself at random intervals. Each call either
 * stays idle or orders every AIMove to a random point, inside the AIStronghold range if there is
 * one and otherwise within one unit to either side. Disabling cancels the pending call.
 */
using UnityEngine;

public class AIIdle : MonoBehaviour {
	public string[] MoveFace;
	public float ReactionTime= 0.5f;
	public float ChanceIdle=0.5f;
	void OnEnable () {
		Invoke("Reaction",ReactionTime);
	}
	void Start () {
		
	}
	void Reaction () {
		if (!enabled)return;
		// With ReactionTime 0.5, the next call comes after 0.04 to 0.6 seconds.
		float nextTime = ReactionTime*Random.Range(0.08f,1.2f);
		AIStronghold s = GetComponent<AIStronghold> ();
		// With ChanceIdle 0.5, about half of the calls only reschedule and do not move the unit.
		if(Random.Range(0f,1f)<=ChanceIdle){
			Invoke("Reaction",nextTime);
			return ;
		}
		foreach (var i in GetComponents<AIMove>()) {
			UnitSkin action = GetComponent<UnitSkin>();
			if(action != null && MoveFace.Length > 0){
			}
			if(s!=null){
				i.Move(s.RandomPosition,nextTime);
			}else{
				i.Move(transform.position+ Vector3.left * Random.Range(-1f,1f),nextTime);
			}
		}
		Invoke("Reaction",nextTime);
	}
	void OnDisable () {
		CancelInvoke ();
	}
	void Update () {
		
	}
}
