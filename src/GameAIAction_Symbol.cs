/*
 * Shows a tip symbol attached to the AI, picking the sprite for the direction the AI faces and
 * mirroring the horizontal offset to match. It then applies the material and alpha to the returned
 * symbol object.
 */
using UnityEngine;

public class GameAIAction_Symbol :GameAIAction {

    public Sprite Symbol_L;
    public Sprite Symbol_R;
    public Vector2 offest;
    public Vector2 Size = new Vector2(0.8f,0.8f);
    public Material Mat;
    public float DisplayTime = 0.5f;
    public float Alpha = 1;

    protected override void Action(GameAI ai, float time)
    {
        // A FaceForward.x of 0 counts as facing left.
        float Face = (ai.pj.FaceForward.x > 0)?1:-1;

        Vector3 pos = Vector3.up * offest.y;
        // The x offset is mirrored by facing: an offset of (0.5, 1) becomes (-0.5, 1, 0) when
        // facing left.
        pos += Vector3.right * offest.x*Face;

        var sprite = (Face>0)?Symbol_R:Symbol_L;
        var obj = TipSymbolManager.Play(sprite,ai.transform,pos,DisplayTime,Size);
        obj.SetMat(Mat);
        obj.SetAlpha(Alpha);
    }
}
