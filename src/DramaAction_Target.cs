/*
 * Resolves the actor a target step acts on from the sibling DramaTarget on every read. It can be
 * the chosen custom actor or the hero: DramaSystem.DeadHero when the hero is dead,
 * DramaSystem.HomeHero outside a game. Otherwise it is a random living non-hero ally, or
 * DramaSystem.DeadUnit if none lives.
 */
using UnityEngine;
using System.Collections.Generic;

public class DramaAction_Target:DramaAction{

	protected DramaActor ActionTarget{
		get{
			var script = GetComponent<DramaTarget>();
			DramaActor target = script.SelectTarget;

			switch(script.Target){
			case DramaTarget.DramaT.CustomActor:
				target = script.SelectTarget;
				break;
			case DramaTarget.DramaT.Hero:
				if(Game.isGameStart){
					if( AllyUnit.Hero.isDead){
						target = DramaSystem.DeadHero;
					}else{
						target = AllyUnit.Hero.GetComponent<DramaActor>();
					}
				}else{
					target = DramaSystem.HomeHero;
				}
				break;
			case DramaTarget.DramaT.AnyAlly:
				target = AnyAlly ();
				break;
			}

			return target;
		}
	}

	DramaActor AnyAlly(){
		List<AllyUnit> live = new List<AllyUnit>(); 
		foreach(var i in Allys.Units){
			if( i != AllyUnit.Hero && ! i.isDead){
				live.Add (i);
			}
		}

		if(live.Count>0){
			// Chosen at random, so each read of ActionTarget may return a different ally.
			return live[Random.Range(0, live.Count)].GetComponent<DramaActor>();
		}

		return DramaSystem.DeadUnit;
	}
}
