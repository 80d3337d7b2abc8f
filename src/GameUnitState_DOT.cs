/*
 * Deals periodic damage to the host from the source's total damage read at start, each tick scaled
 * by rate per second, stack count and cycle length, ending early if the host dies.
 */
using UnityEngine;
using System.Collections.Generic;
public class GameUnitState_DOT : GameUnitState {
	public float DurationTime = 1;
	public float CycleTime = 1;
	public float DamageScalePerSecond = 1;

	public List<AttributeLabels> DamageTags = new List<AttributeLabels>();
	private	Damage dmg;

	public GameUnitState_DOT(){
	}

	public override void OnStateStart ()
	{
		if(CycleTime > 0)
			PlayCycleEvent(CycleTime);
		if(DurationTime > 0)
			PlayDuration(DurationTime);
		dmg = From.TotalDamage;
	}
	public override void OnCycleEvent ()
	{
		if(Value.isDead)StateEnd();
		else{
			HitInfo hit = HitInfo.Get(null,Value.Unit);
			hit.Tags = DamageTags;
			// E.g. DamageScalePerSecond 1, CycleTime 0.5 and 2 stacks deal the source damage once
			// per tick.
			hit.damage = dmg * DamageScalePerSecond * CurrentCount * CycleTime;
			hit.CanBeCounter = false;
			hit.SpecialEfficacy = false;
			OnUnitGetHit.Main(hit);
		}
	}
}
