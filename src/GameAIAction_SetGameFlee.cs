/*
 * Writes this action's isFlee flag into the global flee state.
 */
using UnityEngine;

public class GameAIAction_SetGameFlee : GameAIAction {

	public bool isFlee;
    protected override void Action(GameAI ai,float time)
    {
        GameFleeProcess.isFlee = isFlee;
    }
}
