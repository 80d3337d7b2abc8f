/*
 * Toggle whose state is the inverse of GameSetting.BattleUI_Flip, so on means not flipped.
 */
using UnityEngine;

public class UI_Switch_SetBatteUIPosition : UI_Switch
{

    protected override bool BooleanState
    {
        get
        {
            return !GameSetting.BattleUI_Flip;
        }
        set
        {
            GameSetting.BattleUI_Flip = !value;
            DisplaySw();
        }
    }
}
