/*
 * Records Count occurrences of the Information key with InformationCollectionSystem each time the
 * action runs.
 */
using UnityEngine;

public class GameAIAction_InformationCollection : GameAIAction
{
    public string Information;
    public int Count = 1;
    protected override void Action(GameAI ai, float time)
    {
        InformationCollectionSystem.Collection(Information, Count);
    }
}
