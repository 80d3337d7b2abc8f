/*
 * On each hit, a roll under Rate while off cooldown starts a CD-second cooldown, which Update
 * counts down to 0.
 */
using UnityEngine;
public class GameUnitState_DoSkillOnHit : GameUnitState {
	public float Rate = 0.5f;
	public float CD = 1;
	public SkillEvent Skill;
	float CDCount;
	public override void OnThisHitSomeone (TargetableObject who, HitInfo hit)
	{
		if(UnityEngine.Random.Range(0f,1f) <= Rate && CDCount == 0)
		{
			CDCount = CD;
		}
	}
	void Update(){
		if(CDCount > 0)CDCount = Mathf.Max(0,CDCount - Time.deltaTime);
	}
}
