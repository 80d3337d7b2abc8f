/*
 * Base class for AI conditions: Check passes by default, and OnPlay is an empty hook that
 * subclasses use to react when the action they gate plays.
 */
using UnityEngine;

public class GameAICondition : MonoBehaviour
{

    /// <summary>
    /// Not serialized, so it is never saved or shown in the inspector and only holds what is
    /// assigned at runtime.
    /// </summary>
    [System.NonSerialized]
    public GameAISensorResult Sensor;

    public virtual bool Check(GameAI ai)
    {
        return true;
    }

    public virtual void OnPlay() { }

}
