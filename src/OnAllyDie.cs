/*
 * Handles an ally's death. If the ally's whole team is dead, the skills of that team are removed
 * from the skill system, chosen by team name. Then the living allies are counted, and game over is
 * triggered when none remain.
 */
using UnityEngine;

public class OnAllyDie
{
    public static void Main(AllyUnit unit, HitInfo hit)
    {
        // Looked up on the unit or its parents; if none is found, the team step is skipped.
        AllyTeam Team = unit.GetComponentInParent<AllyTeam>();

        if (Team && Team.isAllDead)
        {
            // Matched by GameObject name; a team with any other name removes no skills.
            if (Team.name == "Hero")
            {
                OnHeroDie();
            }
            else if (Team.name == "Front")
            {
                OnFrontDie();
            }
            else if (Team.name == "Center")
            {
                OnCenterDie();
            }
            else if (Team.name == "Back")
            {
                OnBackDie();
            }
        }

        // Counts all allies across every team, not just this unit's team.
        int Alives = 0;
        foreach (var ally in Allys.Units)
        {
            if (!ally.isDead) Alives++;
        }

        if (Alives == 0)
        {
            OnGameOver.Main();
        }
    }

    static void OnHeroDie() { Game.main.SkillSys.Remove(AllyTeam.Hero); }
    static void OnFrontDie() { Game.main.SkillSys.Remove(AllyTeam.Front); }
    static void OnCenterDie() { Game.main.SkillSys.Remove(AllyTeam.Center); }
    static void OnBackDie() { Game.main.SkillSys.Remove(AllyTeam.Back); }
}
