/*
 * Runs a unit's combat loop. The Reaction coroutine ticks every frame, and once ReactionTime has
 * passed with no freeze left and the unit near the ground, it does one of three things: it steps
 * away from a target that is too close, attacks the targets in range with one AIAttack picked by
 * weight, or moves every AIMove toward a random target. Targets arrive as Transforms through
 * SetTargets or AddTarget, or one can be forced with SetLockTarget. All timings are divided or
 * multiplied by TimeScale, and disabling the unit or calling Die stops the loop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AIFight : MonoBehaviour {
	public float AttackTime = 0.5f;
	public float AttackCDTime = 0.5f;
	public float ReactionTime = 0.5f;
	public float AttackRange = 5;
	public int AttackType;
	public float AttackRangeMin;
	public Damage damage;
	public float DamageScale = 1;
	public float TimeScale = 1;
	public float FreezeTime;
	TargetableObject LockTarget;
	/// <summary>
	/// When a lock target is set it is returned alone, even if dead or inactive; otherwise only
	/// living targets that are active in the hierarchy are returned.
	/// </summary>
	List<TargetableObject> ActiveTargets{
		get{
			List<TargetableObject> ls = new List<TargetableObject> ();
			if(LockTarget == null){
				foreach (var i in Targets) {
					if(!i.isDead && i.gameObject.activeInHierarchy)
						ls.Add (i);
				}
			}else{
				ls.Add (LockTarget);
			}
			return ls;
		}
	}
	List<TargetableObject> Targets = new List<TargetableObject>();
	protected UnitSkin action{
		get{
			return GetComponent<UnitSkin> ();
		}
	}
	void OnEnable () {
		StartCoroutine (Reaction());
		// OnDisable stops the coroutines, so each enable starts a fresh Reaction loop with its
		// counter at zero.
		GetComponent<Animator>().SetFloat("AttackType",AttackType);
	}
	public void SetLockTarget(TargetableObject target){
		LockTarget = target;
	}
	IEnumerator Attack (List<TargetableObject> ls) {
		// Adds ±20% jitter, so AttackTime 0.5 gives 0.4 to 0.6, and with TimeScale 2 that becomes
		// 0.2 to 0.3.
		float time = AttackTime+Random.Range (-0.2f,0.2f)*AttackTime;
		time /= TimeScale;
		if(ls.Count>0){
			
			SendMessage("Sound_Attack",SendMessageOptions.DontRequireReceiver);
			// Every AIAttack on the object is a candidate, weighted by its Weight field.
			WeightDice<AIAttack> attackDice= new WeightDice<AIAttack>();
			foreach (var i in GetComponents<AIAttack>()) {
				attackDice[i] = i.Weight;
			}
			AIAttack atk = attackDice.Cast();
			if(atk != null){
				// Attack runs before the targets and damage are set, so attacks that use them read
				// them later: the dash at the end of the frame, and the projectile attack when its
				// Invoke fires.
				atk.Attack(GetTarget(ls),time);
				// Adds the other living, enabled targets that were out of range, so the chosen
				// attack may still hit them.
				foreach (var i in Targets) {
					if(i.isDead)continue;
					if(!i.isActiveAndEnabled)continue;
					if(ls.Contains(i))continue;
					ls.Add(i);
				}
				atk.SetTargets(ls);
				atk.SetDamage(damage*DamageScale);

			}
		}
		// The cooldown counts scaled time, so TimeScale 2 halves the real wait.
		for (float i = 0; i < AttackCDTime; i+=Time.deltaTime*TimeScale) {
			yield return 0;
		}
	}
	IEnumerator Reaction () {
		float ReactionTimeCount = 0;
		while(true){
			ReactionTimeCount+=Time.deltaTime*TimeScale;
			if(FreezeTime>0)
			FreezeTime = Mathf.Max(FreezeTime-Time.deltaTime*TimeScale,0);
			if(ReactionTimeCount>ReactionTime && FreezeTime<=0){
				// Acts only when the unit is below 2.1, close to the ground height of 2. While the
				// unit is higher, the counter keeps growing.
				if(transform.position.y<2.1f){
				// Subtracting instead of resetting keeps the leftover time.
				ReactionTimeCount-= ReactionTime;
				GetComponent<Animator>().speed = 1 / TimeScale;
				var ls = ActiveTargets;
				float half = ReactionTime*0.5f;
				// With ReactionTime 0.5 this gives 0.5 to 0.75 seconds, used as the duration of
				// any move ordered now.
				float nextTime = ReactionTime+Random.Range(0f,half);
				if(!CheckTargetInMinDistance(ls,nextTime)){
					List<TargetableObject> atkList = new List<TargetableObject>();
					foreach (var i in ls) {
						if(!i.gameObject.activeInHierarchy)continue;
						if(i.isDead)continue;
						Vector3 targetPosition = i.transform.position;
						// Distance is measured with the target at height 2 and at this unit's z. A
						// target counts only when AttackRangeMin <= d < AttackRange, so with min 1
						// and range 5 a target 5 units away is left out.
						targetPosition.y = 2;
						targetPosition.z = transform.position.z;
						float distance = Vector3.Distance(targetPosition,transform.position);
						if(distance<AttackRange && distance>=AttackRangeMin){
							atkList.Add(i);
						}
					}
					if(atkList.Count>0){
						yield return StartCoroutine(Attack(atkList));
						// The leftover is above zero after the subtraction, so adding ReactionTime
						// puts the counter over the threshold again. The next decision then comes
						// on the frame after the cooldown.
						ReactionTimeCount+=ReactionTime;
					}else{
						// If the list is empty, GetTarget returns this unit's own position, so the
						// move keeps it in place.
						Vector3 move = GetTarget(ls);
						Move(move,nextTime);
					}
				}
				}
			}
			yield return 0;
		}
	}
	/// <summary>
	/// Reflects this unit's position away from the nearest target. With the target at (3,0) and the
	/// unit at (2,0), v is (1,0) and the retreat point is (1,0), with z becoming 0. With an empty
	/// list the nearest position is Vector2.zero, so a unit within AttackRangeMin of the origin
	/// still steps away from it.
	/// </summary>
	bool CheckTargetInMinDistance(List<TargetableObject> ls,float nextTime){
		Vector2 targetLocation = NearTargetPosition(ls);
		if(Vector2.Distance(targetLocation,transform.position)<AttackRangeMin){
			Vector2 v = targetLocation-(Vector2)transform.position;
			Vector2 p = (Vector2)transform.position-v;
			Move(p,nextTime);
			return true;
		}
		return false;
	}
	void Move(Vector3 pos,float time){
		foreach (var i in GetComponents<AIMove>()) {
			i.Move(pos,time);
		}
	}
	/// <summary>
	/// Picks one target uniformly at random and moves its z to this unit's z.
	/// </summary>
	Vector3 GetTarget(List<TargetableObject> ls){
		List<TargetableObject> MaxHrePlayer = new List<TargetableObject>();
		foreach (var i in ls) {
			MaxHrePlayer.Add(i);
		}
		if(MaxHrePlayer.Count==0)return transform.position;
		Vector3 pos = MaxHrePlayer[Random.Range(0,MaxHrePlayer.Count)].transform.position;
		pos.z = transform.position.z;
		return pos;
	}
	Vector2 NearTargetPosition(List<TargetableObject> ls){
		float NearDistance = float.MaxValue;
		Vector2 NearTarget = Vector2.zero;
		foreach (var i in ls) {
			// Vector3 values convert to Vector2 here, so z is ignored when finding the nearest
			// target.
			float d = Vector2.Distance(transform.position,i.transform.position);
			if(d<NearDistance){
				NearDistance = d;
				NearTarget = i.transform.position;
			}
		}
		return NearTarget;
	}
	public void OnHit(HitInfo hit){
	}
	public void SetTargets(List<Transform> targets){
		ClearTargets ();
		AddTargets (targets);
	}
	public void AddTargets(List<Transform> targets){
		foreach (var i in targets) {
			AddTarget(i);
		}
	}
	/// <summary>
	/// Ignores transforms that have no TargetableObject and targets that are already listed.
	/// </summary>
	public void AddTarget(Transform target){
		TargetableObject target2 = target.GetComponent<TargetableObject> ();
		if(target2!=null && !Targets.Contains(target2))
		Targets.Add (target2);
	}
	public void ClearTargets(){
		Targets.Clear ();
	}
	void OnDisable () {
		this.StopAllCoroutines ();
	}
	/// <summary>
	/// Clears the targets and stops the loop before disabling. OnDisable then stops the coroutines
	/// once more, which does no harm.
	/// </summary>
	public void Die () {
		ClearTargets ();
		StopAllCoroutines ();
		enabled = false;
	}
}
