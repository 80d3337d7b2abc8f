using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Clears SkillSystem.SkillLock and ends after one frame with the view locked.
/// </summary>
public class UI_BeginnerGuideEvent_UnlockSkill : UI_BeginnerGuideEvent {
    public override IEnumerator Action()
    {
        SkillSystem.SkillLock = false;
        yield return 0;
    }
}
