/*
 * Weakens incoming hits: damage shrinks by ElementResistance for each listed element tag, and the
 * hit's state attach chance shrinks by StateResistance for listed state tags.
 */
using UnityEngine;
using System.Collections.Generic;
public class GameUnitState_ElementDef : GameUnitState {
	public List<AttributeLabels> DefElement = new List<AttributeLabels>();
	public float ElementResistance = 0.5f;
	
	public List<GameUnitStateTag> DefStates = new List<GameUnitStateTag>();
	public float StateResistance = 0.5f;
	public override void OnGetHitHandle (HitInfo hit)
	{
		for(int i = 0;i < hit.Tags.Count;i++){
			AttributeLabels tag = hit.Tags[i];
			if(DefElement.Contains(tag)){
				// Matches compound, e.g. two matching tags at 0.5 leave a quarter of the damage.
				hit.damage = hit.damage * (1f - ElementResistance);
			}
		}

		if(hit.AttachState != null)
		if(DefStates.Contains(hit.AttachState.StateTag)){
			hit.AttachStateRate = Mathf.Clamp(hit.AttachStateRate * (1f - StateResistance),0,1);
		}
	}
}
