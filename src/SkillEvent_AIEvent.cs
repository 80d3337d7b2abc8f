/*
 * Forwards a skill to unit AI. OnSkillInit clones each AttachAI prefab under every unit of the
 * team, or under the lone unit, at local position zero. DoEvent sends AIEvent with the damage
 * scale to each living team unit's GameAI, or to the lone unit's AI when there is no team.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillEvent_AIEvent : SkillEvent {

    public string AIEvent = "Skill";
    public List<GameObject> AttachAI = new List<GameObject>();

    public override void DoEvent(GameUnitValue val,float DamageScale)
    {
        if (val.Team != null)
        {
            foreach (var unit in val.Team.Units)
            {
                // Dead units are skipped here but not in OnSkillInit.
                if(unit.isDead == false)
                    unit.GetComponent<GameAI>().OnForcedEvent(AIEvent, DamageScale);
            }
        }
        else
        {
            val.Unit.AI.OnForcedEvent(AIEvent, DamageScale);
        }
    }


    public override void OnSkillInit(GameUnitValue val)
    {
        if (val.Team != null)
        {
            // The team is enumerated directly and no isDead check is made, so each unit it yields
            // gets the attachments.
            foreach (var unit in val.Team)
            {
                foreach (var ai in AttachAI)
                {
                    var a = Instantiate(ai);
                    a.transform.SetParent(unit.transform);
                    a.transform.localPosition = Vector3.zero;
                }
            }
        }
        else
        {
            foreach (var ai in AttachAI)
            {
                var a = Instantiate(ai);
                a.transform.SetParent(val.Unit.transform);
                a.transform.localPosition = Vector3.zero;
            }
        }
    }
}
