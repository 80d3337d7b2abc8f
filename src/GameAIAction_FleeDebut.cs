    /// <summary>
    /// Starts the flee debut for the acting EnemyUnit with a music name, duration and GoEnd flag,
    /// then turns it toward the allies' focus point when it has pj.
    /// </summary>
    public class GameAIAction_FleeDebut : GameAIAction
    {
        public bool GoEnd = false;
        public string PlayMusic = "Boss_Dragon";

        protected override void Action(GameAI ai, float time)
        {
            GameFleeProcess.Debut(ai.GetComponent<EnemyUnit>(), PlayMusic, time, GoEnd);
            if (ai.pj != null)
                ai.pj.DoFace(Allys.AllyFocus - ai.transform.position);
        }

    }
