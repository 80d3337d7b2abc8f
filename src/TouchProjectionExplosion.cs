/*
 * Detonates this object's AttackProjection when the input-over event fires.
 */
using UnityEngine;

public class TouchProjectionExplosion : TouchableObject {
	public override void OnInputOver(){
		GetComponent<AttackProjection> ().Detonated ();
	}
}
