    /// <summary>
    /// Calls Allys.KillAll whenever the action runs, whichever AI triggers it.
    /// </summary>
    public class GameAIAction_GameLose : GameAIAction
    {
        public bool SensorPos;
        protected override void Action(GameAI ai, float time)
        {
            Allys.KillAll();
        }

    }
