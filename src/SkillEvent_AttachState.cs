/*
 * Applies AttachState with field values built from ValueSetting, to a target set chosen by the
 * Target enum. Values marked Scaleable are multiplied by the damage scale passed to DoEvent.
 * Without a team, ThisTeam falls back to the caster unit, and ThisTeamUnit and AllTeam fall back
 * to every active member of the caster's group; AllTeamUint always uses that group.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillEvent_AttachState : SkillEvent
{
    public GameUnitState AttachState;
    public Target target;
    public enum Target
    {
        ThisTeam,
        AllTeam,
        ThisTeamUnit,
        AllTeamUint,
    }

    /// <summary>
    /// Serializable, so the inspector can edit the list entries.
    /// </summary>
    [System.Serializable]
    public class SetStateValue
    {
        public string Field;
        public float Value;
        public bool Scaleable = true;
    }

    public List<SetStateValue> ValueSetting=new List<SetStateValue>();

    public override void DoEvent(GameUnitValue val,float DmageScale)
    {
        SkillMotion(val);

        Dictionary<string, float> valueSetting = new Dictionary<string, float>();
        for (int i = 0; i < ValueSetting.Count; i++)
        {
            SetStateValue w = ValueSetting[i];
            // Value 10 marked scaleable, with scale 1.5, gives 15; a repeated Field keeps the last
            // entry.
            valueSetting[w.Field] = w.Value * (w.Scaleable ? DmageScale : 1);
        }

        if (target == Target.ThisTeam)
        {
            // The state goes on the team as a whole, or on the caster alone.
            if(val.Team!=null)
                AttachState.Attach(val.Team,val, valueSetting);
            else
                AttachState.Attach(val.Unit, val, valueSetting);
        }
        else if (target == Target.ThisTeamUnit)
        {
            if (val.Team != null)
            {

                // Each unit of the caster's team gets its own attachment, dead or not.
                foreach (var team in val.Team.Units)
                    AttachState.Attach(team, val, valueSetting);
            }
            else
                AttachAll(val, valueSetting);
        }
        else if (target == Target.AllTeam)
        {
            // Every team in Allys.Teams, used only when the caster has a team.
            if(val.Team!=null)
            foreach (var team in Allys.Teams)
                AttachState.Attach(team, val, valueSetting);
            else
                AttachAll(val, valueSetting);
        }
        else if (target == Target.AllTeamUint)
        {
            AttachAll(val, valueSetting);
        }
    }

    void AttachAll(GameUnitValue val, Dictionary<string, float> dic)
    {
        // Members of the caster's group, skipping any that are inactive or disabled.
        var ls = GameAISystem.GetGroup(val.Group);
        foreach (var enemy in ls)
        {
            if (enemy.isActiveAndEnabled)
                AttachState.Attach(enemy, val, dic);
        }
    }
}
