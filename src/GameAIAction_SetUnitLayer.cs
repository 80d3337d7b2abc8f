/*
 * Moves the AI to the depth given by Layer, leaving x and y as they are.
 */
using UnityEngine;

public class GameAIAction_SetUnitLayer : GameAIAction {

    public float Layer = -2;
    protected override void Action(GameAI ai, float time)
    {
        Vector3 pos = ai.transform.position;
        pos.z = Layer;
        ai.transform.position = pos;
    }
}
