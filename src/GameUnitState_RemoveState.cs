/*
 * On start, removes each GameUnitState on the same object whose tag is listed in RemoveStateTags,
 * then removes itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameUnitState_RemoveState : GameUnitState
{
    public List<GameUnitStateTag> RemoveStateTags = new List<GameUnitStateTag>();
    public override void OnStateStart()
    {
        foreach (GameUnitState state in GetComponents<GameUnitState>())
        {
            if (RemoveStateTags.Contains(state.StateTag))
            {
                state.Remove();
            }
        }
        Remove();
    }
}
