/// <summary>
/// Kills the acting unit by sending it a hit from itself with KillTarget set, through the same
/// OnUnitGetHit.Main path that other actions use for damage.
/// </summary>
public class GameAIAction_KillSelf : GameAIAction
{
    protected override void Action(GameAI ai, float time)
    {
        HitInfo hit = HitInfo.Get(ai.Unit, ai.Unit);
        hit.KillTarget = true;
        OnUnitGetHit.Main(hit);
    }
}
