/*
 * Sets the AI's uniform scale at once and can then blend it to an end scale over part of the
 * action's time, using a coroutine.
 */
using UnityEngine;
using System.Collections;

public class GameAIAction_Scale : GameAIAction {
    public bool SetFade;
    public float SetFade_EndScale;
    public float SetFade_EndTimePort;
    public float Scale = 1;

    protected override void Action(GameAI ai, float time)
    {
        ai.transform.localScale = Vector3.one * Scale;
        if(SetFade) {
            // The fade lasts time * SetFade_EndTimePort; e.g. time 2 and port 0.5 give a
            // one-second fade from Scale to SetFade_EndScale.
            StartCoroutine(ScaleFade(ai,Scale,SetFade_EndScale,time*SetFade_EndTimePort));    
        }
    }


    IEnumerator ScaleFade(GameAI ai,float startSize,float EndSize,float time) {
        for (float i = 0; i < time; i+=Time.deltaTime)
        {
            ai.transform.localScale = Vector3.one*(Mathf.Lerp(startSize,EndSize,i/time));
            yield return 0;
        }
        // The loop stops before i reaches time, so this snaps to the exact end size. With a zero
        // duration, only this line runs.
        ai.transform.localScale = Vector3.one*EndSize;
    }
    

}
