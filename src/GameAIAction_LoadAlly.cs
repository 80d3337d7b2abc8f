/*
 * Turns the acting AI into a copy of the ally slot chosen by CopyTarget. It clones that slot's
 * attached AI prefabs under the AI and copies attack speed and battle range. It loads the slot's
 * skill with a lengthened cooldown. Finally it copies the six skin parts from the slot's first
 * unit, rebuilds the skin and calls ai.LoadState.
 */
using UnityEngine;

public class GameAIAction_LoadAlly : GameAIAction
{
    /// <summary>
    /// Skin on this AI that receives the copied parts.
    /// </summary>
    public UnitSkin skin;
    /// <summary>
    /// The cast-skill action and cooldown condition that receive the copied skill and its cooldown.
    /// </summary>
    public GameAIAction_CastSkill setSkill;
    public GameAICondition_CD CD;

    public AllyTeamType CopyTarget;

    protected override void Action(GameAI ai, float time)
    {
        UnitSkin sin = null;
        GameUnitValue val = null;
        Data_Skill skill = null;

        switch (CopyTarget)
        {
            case AllyTeamType.Hero:
                sin = AllyTeam.Hero.Units[0].GetComponent<UnitSkin>();
                val = AllyTeam.Hero.Value;
                // The hero copies the AI prefabs attached to its equipped weapon data rather than
                // an army position list.
                AddAI(ai, MainData.Hero.Equip_Weapon.LinkData.AttachAI);
                skill = MainData.Skill;
                break;
            case AllyTeamType.Front:
                sin = AllyTeam.Front.Units[0].GetComponent<UnitSkin>();
                val = AllyTeam.Front.Value;
                AddAI(ai, ArmySystem.Position_Front.Base.AiList.ToArray());
                skill = ArmySystem.Position_Front.Base.Skill;
                break;
            case AllyTeamType.Center:
                sin = AllyTeam.Center.Units[0].GetComponent<UnitSkin>();
                val = AllyTeam.Center.Value;
                AddAI(ai, ArmySystem.Position_Center.Base.AiList.ToArray());
                skill = ArmySystem.Position_Center.Base.Skill;
                break;
            case AllyTeamType.Back:
                sin = AllyTeam.Back.Units[0].GetComponent<UnitSkin>();
                val = AllyTeam.Back.Value;
                AddAI(ai, ArmySystem.Position_Back.Base.AiList.ToArray());
                skill = ArmySystem.Position_Back.Base.Skill;
                break;
            default: break;
        }

        ai.Values.AttackSpeed = val.AttackSpeed;
        ai.Values.BattleRangeMax = val.BattleRangeMax;
        ai.Values.BattleRangeMin = val.BattleRangeMin;
        if (skill != null)
        {
            setSkill.LoadSkill(ai, skill.attackEvent);
            // Cooldown example: CdTime 10 becomes 15, and any CdTime under 0.5 becomes a flat 40.
            CD.CdTime = skill.CdTime < 0.5f ? 40 : skill.CdTime * 1.5f;
        }

        skin.Skin_Body = sin.Skin_Body;
        skin.Skin_Head = sin.Skin_Head;
        skin.Skin_WeaponL = sin.Skin_WeaponL;
        skin.Skin_WeaponR = sin.Skin_WeaponR;
        skin.Skin_Tail = sin.Skin_Tail;
        skin.Skin_Wind = sin.Skin_Wind;
        // PreLoad and SetEquip run only after all six parts have been assigned.
        skin.PreLoad();
        skin.SetEquip();
        ai.LoadState();

    }
    void AddAI(GameAI ai, GameObject[] objs)
    {
        // Each prefab is cloned and parented to the AI at its local origin.
        foreach (GameObject o in objs)
        {
            GameObject _o = Instantiate(o);
            _o.transform.SetParent(ai.transform);
            _o.transform.localPosition = Vector3.zero;
        }
    }
}
