/*
 * Sends the message Msg by name to the configured target, or to the AI's own GameObject when no
 * target is set.
 */
using UnityEngine;

public class GameAIAction_SendMsg : GameAIAction {
    
    public GameObject target;
    public string Msg = string.Empty;

    protected override void Action(GameAI ai, float time)
    {
        if(target != null) {
            // DontRequireReceiver keeps the call silent when no component has a method called Msg.
            target.SendMessage(Msg, SendMessageOptions.DontRequireReceiver);
        }
        else
            ai.gameObject.SendMessage(Msg, SendMessageOptions.DontRequireReceiver);
    }
}
