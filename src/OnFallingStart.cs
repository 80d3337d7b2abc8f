/*
 * Starts a falling-symbol round. It hides the mana, skill and info displays, disables touch, and
 * sends SkillStart to the AI of each living member of the caster's team. It then resets the skill
 * power bar to span 0 to MaxScore and shows it; OnFallingEnd undoes these steps.
 */
using UnityEngine;

public class OnFallingStart : MonoBehaviour
{
    public static void Main(FallingSymbolRespond Respond, GameUnitValue val)
    {
        ManaSystem.SetActive(false);
        SkillSystem.SetViewable(false);
        GameInfo.SetViewable(false);
        ViewTouch.isTouchable = false;

        // With no caster or no team, no AI is notified, but the bar is still set up.
        if (val != null && val.Team != null)
        {
            foreach (var unit in val.Team.Units)
            {
                if (unit.isDead) continue;
                unit.GetComponent<GameAI>().OnForcedEvent("SkillStart");
            }
        }

        Game.main.SkillPower.Min = 0;
        Game.main.SkillPower.Max = Respond.MaxScore;
        Game.main.SkillPower.Clear();
        Game.main.SkillPower.gameObject.SetActive(true);
    }
}
