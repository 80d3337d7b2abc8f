using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Moves the guide mask's highlight to pos and size, or fades the mask out, keeping input blocked
/// during the 0.5 s transition.
/// </summary>
public class UI_BeginnerGuideEvent_TargetMask : UI_BeginnerGuideEvent {

    public Vector2 pos;
    public Vector2 size;
    public bool FillShelter;
    public bool DisplayMaskTarget = true;

    /// <summary>
    /// The view is locked only when the mask will keep blocking input after this step.
    /// </summary>
    public override bool ViewLock
    {
        get
        {
            return FillShelter;
        }
    }

    public override IEnumerator Action()
    {
        // Blocking is on during the move so taps cannot pass through while the mask animates.
        UIMask.FillShelter(true);
        if (DisplayMaskTarget)
        {
            UIMask.Move(pos, size);
        }
        else
        {
            UIMask.FadeOut();
        }
        float moveTime = 0.5F;

        for (float i = 0; i < moveTime; i+= Time.unscaledDeltaTime)
        {
            yield return 0;
        }
        // After the transition, the mask blocks or passes input as FillShelter says.
        UIMask.FillShelter(FillShelter);
        yield return 0;
    }
}
