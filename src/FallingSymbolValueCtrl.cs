/*
 * Feeds symbol results into a set of UI value bars. A hit adds score times Multiple to each bar. A
 * miss, or a hit scoring zero or less, sets every bar to zero when the matching flag is on.
 */
using UnityEngine;
using System.Collections.Generic;
public class FallingSymbolValueCtrl : FallingSymbolEvent {
    public List<UIValueBar> ValueBar;
    public bool isMissZeroed;
    public bool isBadZeroed;
    public float Multiple = 1f;
    public override void OnHit(GameUnitValue val, float score)
    {
        if (score <= 0f && isBadZeroed)
        {
            SetValue(0f);
        }
        else
        {
            AddValue(score * Multiple);
        }
    }

    public override void OnMiss()
    {
        if (isMissZeroed)
        {
            SetValue(0f);
        }
    }
    void SetValue(float val)
    {
        foreach (UIValueBar bar in ValueBar)
        {
            bar.Value = val;
        }
    }
    void AddValue(float val)
    {
        foreach (UIValueBar bar in ValueBar)
        {
            bar.Value += val;
        }
    }
}
