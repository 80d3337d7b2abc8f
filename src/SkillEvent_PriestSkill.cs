/*
 * Makes the caster's team blow itself up. With a team, each living member gets an explosion
 * parented to it. That explosion's damage is the member's current HP times DamageHpScale, with a
 * ±10% spread. Without a team, the caster alone explodes for 15 times its total damage. After
 * DieDelay, Die kills the caster, then cures every unit still in the caster's group by AllyCure.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SkillEvent_PriestSkill: SkillEvent {
	public ExplosionBase ExplosionObj;
	public float DamageHpScale = 2;
	public float DieDelay = 1;
	public float AllyCure = 1;
	public override void DoEvent (GameUnitValue val, float DmageScale)
	{
		SkillMotion (val);
		if (val.Group == "Ally") {
			InformationCollectionSystem.Collection ("PriestSuicide", 1);
		}
		if (val.Team != null) {
			foreach (var ally in val.Team.Units) {
				if (!ally.isDead) {
					float dmg = ally.Value.HpNow * DamageHpScale;
					// For HpNow 100 and DamageHpScale 2, damage ranges from 180 to 220.
					Damage hpDmg = new Damage (dmg * 0.9f, dmg * 1.1f);
					GameObject exp = ExplosionObj.CreateAI (ally.GetComponent<TargetableObject> (), ally.transform.position, hpDmg);
					exp.transform.SetParent (ally.transform);                    
				}
			}
		} else {			
			Damage hpDmg = val.TotalDamage * 15;
			GameObject exp = ExplosionObj.CreateAI (val.Unit, val.transform.position, hpDmg);
			exp.transform.SetParent (val.transform);
		}
		StartCoroutine (Die (val));
	}

	public IEnumerator Die(GameUnitValue val){			
		{float t=0;while(t < DieDelay){ yield return 0;t+=Time.deltaTime;}}
		if(val.Team != null){
			StageCamera.Shake (0.2f, 0.05f);
			// A self-targeted KillTarget hit is sent once per frame, and the loop ends only when
			// the team reports all dead.
			while (!val.Team.isAllDead) {
				HitInfo kill = HitInfo.Get (val.Unit, val.Unit);
				kill.KillTarget = true;
				OnUnitGetHit.Main (kill);
				yield return 0;
			}
		}else{
			HitInfo kill = HitInfo.Get (val.Unit, val.Unit);
			kill.KillTarget = true;
			OnUnitGetHit.Main (kill);
		}
        foreach (var i in GameAISystem.GetGroup(val.Group))
        {
            HitInfo cure = HitInfo.Get(val.Unit, i.Unit);
            cure.Percentage = AllyCure;
            OnUnitCure.Main(cure);
        }

    }

}
