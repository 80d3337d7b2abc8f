/*
 * Spawns Effect from the object pool at the target's position plus offest, at fixed depth -9.9.
 */
using UnityEngine;
using System.Collections;

public class DramaAction_T_Effect:DramaAction_Target{

	public GameObject Effect;
	public Vector2 offest;

	public override IEnumerator Action(){
		Vector3 pos = ActionTarget.Position;
		pos += (Vector3)offest;
		pos.z = -9.9f;
		ObjectPool.Create ( Effect, pos);
		yield return 0;
	}
}
