/*
 * Shows a localized speech bubble for the AI. It takes the AI's horizontal screen position but
 * sets a fixed viewport height of PortY.
 */
using UnityEngine;

public class GameAIAction_Talk : GameAIAction {

    public int Key;
    public bool isLook = true;
    public float DisplayTime = 1.5f;
    public float PortY = 0.55f;
    protected override void Action(GameAI ai, float time)
    {
        // The viewport x follows the AI; y is replaced so the bubble sits at a set screen height.
        Vector3 pos = StageCamera.Cam.WorldToViewportPoint(ai.Position);
        pos.y = PortY;
        // The text is looked up by Key and then passed through TextToPlayerName before display.
        GameTalkBubble.Play(Language.TextToPlayerName(Language.GetText(Key)),300,transform.position,pos,DisplayTime);
    }
}
