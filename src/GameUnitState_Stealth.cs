/*
 * On start, optionally begins the timed duration and sets the unit AI's stealth flag. The flag is
 * cleared when the state ends.
 */
using UnityEngine;


public class GameUnitState_Stealth : GameUnitState
{
    public float DurationTime = 1;
    public override void OnStateStart()
    {

        // 存活 DurationTime 秒，並且累加存活時間     
        if (DurationTime > 0)
        {
            PlayDuration(DurationTime);
        }
        Value.Unit.AI.isStealth = true;
    }

    public override void OnStateEnd()
    {

        Value.Unit.AI.isStealth = false;
    }
}
