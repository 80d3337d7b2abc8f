/*
 * On start, registers itself with TrapSystem as a tip object, optionally for DurationTime seconds.
 * It unregisters when the state ends.
 */
using UnityEngine;

public class GameUnitState_TrapTip : GameUnitState
{
    public float DurationTime = 0f;

    public override void OnStateStart()
    {
        TrapSystem.AddTipObj(this);
        if (DurationTime > 0)
        {
            // 存活 DurationTime 秒，並且累加存活時間     
            PlayDuration(DurationTime);
        }
    }

    public override void OnStateEnd()
    {
        TrapSystem.RemoveTipObj(this);
    }
}
