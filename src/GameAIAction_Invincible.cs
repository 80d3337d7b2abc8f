/// <summary>
/// Sets the acting unit's Invincible flag to isInvincible, so separate instances can switch it on
/// and off.
/// </summary>
public class GameAIAction_Invincible : GameAIAction
    {
        public bool isInvincible;

        protected override void Action(GameAI ai, float time)
        {
            ai.Unit.Invincible = isInvincible;
        }
    }
