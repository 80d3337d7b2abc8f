    /// <summary>
    /// Hands the acting EnemyUnit and time to GameFleeProcess.Die, then clears the AI's temporary
    /// time scale.
    /// </summary>
    public class GameAIAction_FleeBossDie : GameAIAction
    {
        protected override void Action(GameAI ai, float time)
        {
            GameFleeProcess.Die(ai.GetComponent<EnemyUnit>(), time);
            
            ai.ClearTemporarilyTimeScale();
         
        }

    }
