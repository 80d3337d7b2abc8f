/*
 * Plays one drama, chosen from DramaLs by weight through a WeightDice. An entry flagged
 * SetSummonDmg also writes this cast's damage scale into the static
 * DramaAction_N_CreateAlly.SkillDmg before the drama starts.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillEvent_Drama:SkillEvent {
	[System.Serializable]public class DramaCast{
		public Drama DramaEvent;
		public float weight;
		public bool SetSummonDmg;
	}
	public List<DramaCast> DramaLs;
	public string AIEvent = "Skill";
	public override void DoEvent (GameUnitValue val, float DamageScale)
	{
		WeightDice<DramaCast>  dice = new WeightDice<DramaCast> ();
		foreach (var item in DramaLs) {
			dice.Add (item, item.weight);
		}
		var selectItem = dice.Cast ();
		if (selectItem.SetSummonDmg) {
			DramaAction_N_CreateAlly.SkillDmg = DamageScale;
		}
		DramaSystem.Play (selectItem.DramaEvent);
	}

	public override void OnSkillInit (GameUnitValue val)
	{
	}
}
