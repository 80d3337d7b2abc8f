/*
 * An action that replaces the Renderer's material with Mat when it fires.
 */
using UnityEngine;

/// <summary>
/// 改变材质
/// </summary>
public class GameAIAction_ChangeMat : GameAIAction
{
    public Renderer Render;
    public Material Mat;

    protected override void Action(GameAI ai, float time)
    {
        Render.material = Mat;
    }
}
