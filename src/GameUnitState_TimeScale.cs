/*
 * Applies TimeScale as a time-scale factor to this object's AI, or to each unit of its ally team.
 * It lasts for a duration cut down by the unit's resistance to this state's tag. Each
 * OnCountUpdate recomputes the duration and applies the factor again. OnStateEnd and unit death
 * remove the entries this state owns, and an object with neither an AI nor a team just ends the
 * state.
 */
using UnityEngine;

public class GameUnitState_TimeScale : GameUnitState
{
    public float TimeScale = 0f;
    public float DurationTime = 1f;


    public override void OnStateStart()
    {
    }

    public override void OnCountUpdate()
    {
        GameAI AI = GetComponent<GameAI>();
        AllyTeam team = GetComponent<AllyTeam>();
        // With DurationTime 2 and resistance 0.25 the life is 1.5 seconds. A resistance of 1 or
        // more clamps it to 0, and the state then ends at once.
        float life = Mathf.Max(DurationTime * (1 - Value.GetStateResistant(StateTag)), 0);

        PlayDuration(life);
        if (life == 0) { StateEnd(); return; }

        if (AI != null)
        {
            SetTSA(AI);
        }
        else if (team != null)
        {
            foreach (AllyUnit unit in team.Units)
            {
                AI = unit.GetComponent<GameAI>();
                SetTSA(AI);
            }
        }
        else 
        {
            StateEnd();
        }
    }

    private void SetTSA(GameAI ai)
    {
        ai.TSAAdd(TimeScale, this);
    }

    private void RmTsa(GameAI ai)
    {
        ai.TSARemove(this);
    }

    public override void OnUnitDead()
    {
        OnStateEnd();
    }

    public override void OnStateEnd()
    {
        AllyTeam team = GetComponent<AllyTeam>();
        if (team != null)
        {
            foreach (AllyUnit unit in team.Units)
            {
                GameAI AI = unit.GetComponent<GameAI>();                
                    RmTsa(AI);                
            }
        }
        else 
        {
                GameAI AI = GetComponent<GameAI>();                
                if (AI != null)
                    RmTsa(AI);
                
            }
    }
}
