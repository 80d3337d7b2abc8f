/*
 * Enters jump mode: it hides the mana and skill displays, shows the jump system, and darkens the
 * stage, both keyed "Jump".
 */
using UnityEngine;

public class OnJumpStart
{
    static float SlowTimeScale = 0.1f;
    public static void Main()
    {
        ManaSystem.SetActive(false);
        SkillSystem.SetViewable(false);
        JumpSystem.SetActive(true);
        GameInfo.SetViewable(false);

        StageLighting.SetDark("Jump");

        // Time scale 0.1 while dragging a jump, otherwise 0.
        BulletTime.SetValue("Jump", JumpSystem.isJumpDrag ? SlowTimeScale : 0f);
    }
}
