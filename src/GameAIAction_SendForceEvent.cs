/*
 * Sends a named forced event with a power value to every AI in this AI's own group within
 * Distance, as returned by GameAISystem.
 */
using UnityEngine;

public class GameAIAction_SendForceEvent : GameAIAction {

    public float Power = 1;
    public string ForcedEvent = "ForcedEvent";
    public float Distance = 5;
 
    protected override void Action(GameAI ai, float time)
    {
        var list = GameAISystem.GetOurGroupAI(ai,Distance);
        for (int i = 0; i < list.Count; i++)
        {
            GameAI KillAI = list[i];
            // Entries in the returned list can be null, for example destroyed AIs, so they are
            // skipped.
            if (KillAI != null) {
                KillAI.OnForcedEvent(ForcedEvent,Power);
            }
        }
    }
}
