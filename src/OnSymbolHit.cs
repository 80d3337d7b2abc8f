/*
 * On a symbol hit, copies the current falling group's score into the skill power bar; misses and
 * Reset do nothing.
 */
using UnityEngine;

public class OnSymbolHit : MonoBehaviour
{
    public static void Main(bool isHit)
    {
        if (isHit)
        {
            FallingSymbolRespond resp = FallingSystem.GroupRespond;
            // Nothing is updated when no group is active.
            if (resp != null) OnGroupDown(resp);
        }
        else
        {

        }
    }

    static void OnGroupDown(FallingSymbolRespond Respond)
    {
        UIValueBar Bar = Game.main.SkillPower;
        Bar.Value = Respond.Score;
    }

    public static void Reset()
    {

    }
}
