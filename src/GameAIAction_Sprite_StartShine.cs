/*
 * Makes a sprite blink between two colors, switching every ShineTime seconds, through a coroutine
 * started when the action runs.
 */
using UnityEngine;
using System.Collections;

public class GameAIAction_Sprite_StartShine : GameAIAction {
    public Color color1;
    public Color color2;
    public SpriteRenderer SpriteObj;
    public float ShineTime = 0.05f;


    protected override void Action(GameAI ai, float time)
    {
        StartCoroutine(Shine());
    }

    IEnumerator Shine() {
        Color c = color1;
        // The loop has no exit. Once started, it keeps blinking until Unity stops the coroutine,
        // for example when the GameObject is deactivated.
        while (true)
        {
            SpriteObj.color = c;
            // This flips between the two colors; if color1 equals color2, the sprite simply stays
            // that color.
            c = (c == color1)?color2 : color1;
            // This waits about ShineTime before the next switch, measured in whole frames.
            for (float i = 0; i < ShineTime; i+=Time.deltaTime)
            {
                yield return 0;
            }
        }

    }
}
