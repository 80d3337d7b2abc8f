/*
 * Sets the Target GameObject active or inactive according to Active when the action runs.
 */
using UnityEngine;
public class GameAIAction_GameObjectSwitch : GameAIAction
{
    public GameObject Target;
    public bool Active;
    protected override void Action(GameAI ai, float time)
    {
        Target.SetActive(Active);
    }

}
