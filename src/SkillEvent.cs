/*
 * Base for skill effects: subclasses override OnSkillInit and DoEvent. The Instance property keeps
 * one clone per object name in a static dictionary, so coroutines can run on that copy.
 * SkillMotion sends a "SkillCast" forced event to the AI of each living unit on the caster's team.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillEvent : MonoBehaviour {

    static Dictionary<string, SkillEvent> instance=new Dictionary<string,SkillEvent>();


    public SkillEvent Instance
    {
        get {
            // A destroyed clone compares equal to null in Unity, so it is recreated.
            if (!instance.ContainsKey(name) || instance[name] == null)
            {
                instance[name] = Instantiate(this);
                // Instantiate appends "(Clone)" to the name; renaming keeps the clone's name equal
                // to its key.
                instance[name].name = name;
            }
            return instance[name];
        }
    }

    #region  战斗时间放大参数

    public float MinPower = 1;
    public float MaxPower = 2;

    #endregion
    public virtual void DoEvent(GameUnitValue val,float DmageScale)
    {
        
    }

    public static void StopAll()
    {
        // Finds active SkillEvent objects, clones included, and stops their coroutines.
        var events = FindObjectsOfType<SkillEvent>();
        foreach (var skillE in events)
        {
            skillE.StopAllCoroutines();
        }
    }


    public virtual void OnSkillInit(GameUnitValue val)
    {

    }


    protected void SkillMotion(GameUnitValue val)
    {

        // With no caster unit nothing is sent, even if there is a team.
        if(val.Unit == null)
        {
            return;
        }

        if (val.Team != null)
        {
            foreach(var unit in val.Team.Units)
            {
                if (unit.isDead == false)
                    unit.GetComponent<GameAI>().OnForcedEvent("SkillCast");
            }
        }
    }
}
