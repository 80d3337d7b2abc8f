/*
 * An action that casts PlaySkillEvent through OnSkillCast, scaled by the stored input value, and
 * initializes the skill on first use.
 */
using UnityEngine;

/// <summary>
/// 施放技能
/// </summary>
public class GameAIAction_CastSkill : GameAIAction
{
    public SkillEvent PlaySkillEvent;
    public bool isCustomPower = false;
    public float CustomPower = 3f;
    float DefaultPower = 1;
    private bool isLoadSkill = false;

    protected override void Action(GameAI ai, float time)
    {
        if (!isLoadSkill && PlaySkillEvent != null) { LoadSkill(ai, PlaySkillEvent); }
        if (PlaySkillEvent != null) { OnSkillCast.Main(ai.Values, PlaySkillEvent, isCustomPower ? CustomPower * ValueScale : DefaultPower * ValueScale); }
    }

    public void LoadSkill(GameAI ai, SkillEvent skill)
    {
        PlaySkillEvent = skill;
        skill.OnSkillInit(ai.Values);
        // Reloads the AI's states after the skill has been initialized.
        ai.LoadState();

        // Default power is the midpoint of the skill's range, so min 1 and max 3 give 2, which is
        // then multiplied by ValueScale.
        DefaultPower = (skill.MaxPower + skill.MinPower) / 2f;
        isLoadSkill = true;
    }
}
