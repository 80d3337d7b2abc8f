/*
 * Acts as a cooldown timer. It counts up every frame, passes once the count is strictly greater
 * than CdTime, and restarts at zero when the gated action plays.
 */
using UnityEngine;

public class GameAICondition_CD :GameAICondition {
    float CDCount;
    public float CdTime = 3f;
    public bool isStartReady = true;

    public override bool Check(GameAI ai)
    {
        // After OnEnable with isStartReady, the count equals CdTime, so the check first passes
        // after one Update.
        return (CDCount > CdTime);
    }

    
    public override void OnPlay() {
        CDCount = 0;
    }

    public void OnEnable() {
        if(isStartReady) {
            // Starting at CdTime, rather than 0, makes the condition ready almost at once instead
            // of after a full CdTime.
            CDCount = CdTime;
        } 
        else {
            CDCount = 0f;
        }
    }

    public void Update() {
        
        CDCount += Time.deltaTime;  
       
    }
}
