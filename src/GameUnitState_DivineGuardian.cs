/*
 * On the hero team it cuts incoming damage by HeroDef and cures Cure per second every CureTime;
 * elsewhere it diverts ShareToHero of each hit to the hero unless all heroes are dead.
 */
using UnityEngine;

public class GameUnitState_DivineGuardian : GameUnitState {

	public float DurationTime = 10;
	public float HeroDef = 0.5f;
	public float ShareToHero = 0.25f;
	public float Cure = 0.01f;
	public float CureTime = 2f;
	public GameUnitState_DivineGuardian(){
	}
	public override void OnStateStart ()
	{
		if(DurationTime > 0)
			PlayDuration(DurationTime);
		if(Value.Team == AllyTeam.Hero && CureTime > 0)PlayCycleEvent(CureTime);
	}
	public override void OnCycleEvent ()
	{
		HitInfo info = HitInfo.Get(Value.Unit,Value.Unit);
		info.Percentage = Cure * CureTime;
		OnUnitCure.Main(info);
	}
	public override void OnGetHitHandle (HitInfo hit)
	{
		//分摊伤害
		if(Value.Team == AllyTeam.Hero){
			hit.damage = hit.damage * Mathf.Clamp(1f - HeroDef,0,1);
			return;
		}else{
			if(AllyTeam.Hero.isAllDead)return;
			// E.g. with 0.25, a 100 damage hit leaves 75 here and sends 25 to the hero as an
			// uncounterable hit.
			Damage heroDmg = hit.damage * ShareToHero;
			hit.damage = hit.damage * Mathf.Clamp(1f - ShareToHero,0,1);
			HitInfo info = HitInfo.Get(Value.Unit,AllyTeam.Hero.Value.Unit);
			info.damage = heroDmg;
			info.CanBeCounter = false;
			OnUnitGetHit.Main(info);
		}
	}
}
