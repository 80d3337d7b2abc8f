/*
 * Builds the troop from living front, centre and back allies that carry a DramaActor, in that
 * order, refilling one shared list on each read. When none qualify, the list holds
 * DramaSystem.DeadUnit alone, so it is never empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class DramaAction_Troop:DramaAction{
	List<DramaActor> troops =new List<DramaActor>();
	protected List<DramaActor> Troops{
		get{
			troops.Clear ();
			foreach(var i in AllyTeam.Front.Units ){
				if(i.isDead) continue;
				var drama = i.GetComponent<DramaActor> ();
				if(drama!=null){
					troops.Add(drama);
				}
			}

			foreach(var i in AllyTeam.Center.Units ){
				if(i.isDead) continue;
				var drama = i.GetComponent<DramaActor> ();
				if(drama!=null){
					troops.Add(drama);
				}
			}

			foreach(var i in AllyTeam.Back.Units){
				if(i.isDead) continue;
				var drama = i.GetComponent<DramaActor>();
				if(drama!=null){
					troops.Add(drama);
				}
			}

			if(troops.Count==0){
				troops.Add (DramaSystem.DeadUnit);
			}

			return troops;
		}
	}



}
