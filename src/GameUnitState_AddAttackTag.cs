/*
 * Adds Tag to each hit passed to OnHitInfoHandle with chance Rate.
 */
using UnityEngine;
public class GameUnitState_AddAttackTag : GameUnitState {
	public AttributeLabels Tag;
	public float	Rate = 0.5f;
	public GameUnitState_AddAttackTag(){
	}
	public override void OnHitInfoHandle (HitInfo hit)
	{
		if(Random.Range(0f,1f) < Rate)
			hit.AddTag(Tag);
	}
}
