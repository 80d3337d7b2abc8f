/*
 * Starts a defensive phase led by the acting unit, passing its progress cap, ally and enemy unit
 * lists, duration and progress-bar flip flag to GameDefensiveProcess.
 */
using System.Collections.Generic;

    public class GameAIAction_DefensiveStart : GameAIAction
    {
        public List<GameDefensiveProcessUnits> allys;
        public List<GameDefensiveProcessUnits> enemys;
        public int MaxProgress = 100;
        public bool isFlipProgessUI = false;


        protected override void Action(GameAI ai, float time)
        {
            GameDefensiveProcess.StartDefensive(ai.Unit, MaxProgress, allys, enemys, time, isFlipProgessUI);
        }
    }
