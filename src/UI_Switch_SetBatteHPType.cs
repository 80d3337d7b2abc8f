/*
 * Toggle bound to GameSetting.isLagcyHpBar; writing it redraws the knob at once.
 */
using UnityEngine;

public class UI_Switch_SetBatteHPType : UI_Switch
{
    protected override bool BooleanState
    {
        get
        {
            return GameSetting.isLagcyHpBar;
        }
        set
        {
            GameSetting.isLagcyHpBar = value;
            DisplaySw();
        }
    }
}
