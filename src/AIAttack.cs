/*
 * Base for attack behaviours: it holds a pick weight, its own copy of the target list and a damage
 * value for subclasses to pass on, while the base Attack does nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class AIAttack : AIBehaviour {
	protected Damage damage;
	protected List<TargetableObject> Targets = new List<TargetableObject>();
	public float Weight =1;
	/// <summary>
	/// Clears and refills this component's own list, so later changes to the caller's list do not
	/// reach it.
	/// </summary>
	public void SetTargets(List<TargetableObject> targets){
		Targets.Clear ();
		foreach (var i in targets) {
			Targets.Add(i);
		}
	}
	public List<Transform> Targets_Trs{
		get{
			// Builds a new list on every read and skips entries that compare equal to null, which
			// includes destroyed Unity objects.
			List<Transform> ls = new List<Transform>();
			foreach (var i in Targets) {
				if(i!=null){
					ls.Add(i.transform);
				}
			}
			return ls;
		}
	}
	public void SetDamage(Damage dmg){
		damage = dmg;
	}
	public virtual void Attack (Vector3 target,float time) {
		
	}
}
