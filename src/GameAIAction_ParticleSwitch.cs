/*
 * Plays or stops the Target particle system according to Active. A forced stop halts the particles
 * only for an instance that plays them.
 */
using UnityEngine;
public class GameAIAction_ParticleSwitch : GameAIAction
{
    public ParticleSystem Target;
    public bool Active;

    protected override void Action(GameAI ai, float time)
    {
        if (Active)
            Target.Play();
        else
            Target.Stop();
    }
    public override void OnActionForciblyStop()
    {
        if (Active) Target.Stop();
    }
}
