/*
 * Ends the falling-symbol round. It restores the mana, skill and info displays and touch input,
 * passes the score ratio to SendMsgObj, and hides the skill power bar. It then casts the skill
 * with power set between MinPower and MaxPower by that ratio, and on a perfect score also casts
 * the bonus event at power 1.
 */
using UnityEngine;

public class OnFallingEnd
{
    public static void Main(FallingSymbolRespond Respond, GameUnitValue val)
    {
        bool isPerfect = Respond.Score == Respond.MaxScore;
        float per = Respond.Score / Respond.Group.Length;

        ManaSystem.SetActive(true);
        SkillSystem.SetViewable(true);
        ViewTouch.isTouchable = true;
        GameInfo.SetViewable(true);

        // The message goes out before the skill is cast.
        if (Respond.SendMsgObj != null) Respond.DoSendMsg(per);

        Game.main.SkillPower.gameObject.SetActive(false);

        if (Respond.skill != null)
        {
            SkillEvent skill = Respond.skill.attackEvent;
            if (skill != null)
            {
                // Mathf.Lerp clamps per to 0..1. For example, Min 1, Max 3 and per 0.5 give 2.
                float power = Mathf.Lerp(skill.MinPower, skill.MaxPower, per);
                OnSkillCast.Main(val, skill, power);

                if (isPerfect && Respond.skill.BonusEvent != null)
                    OnSkillCast.Main(val, Respond.skill.BonusEvent, 1f);
            }
        }
    }
}
