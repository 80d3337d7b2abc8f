/*
 * Leaves jump mode by reversing OnJumpStart: it restores the mana and skill displays, hides the
 * jump system, and cancels the Jump slow-time and darkening.
 */
using UnityEngine;

public class OnJumpEnd : MonoBehaviour
{
    public static void Main()
    {
        ManaSystem.SetActive(true);
        SkillSystem.SetViewable(true);
        JumpSystem.SetActive(false);
        GameInfo.SetViewable(true);

        BulletTime.Cancel("Jump");
        StageLighting.CancleDark("Jump");
    }
}
