/*
 * On any hit that scores, cures the deputy of every ally team from the hit's unit by Percentage
 * scaled by score, so 0.2 × 0.75 gives 0.15.
 */
using UnityEngine;
public class FallingSymbolTeamCure : FallingSymbolEvent {
    public float Percentage = 0.2f;
    public override void OnHit(GameUnitValue val, float score)
    {
         if (score > 0f)
        {
            foreach (AllyTeam t in Allys.Teams)
            {
                HitInfo info=HitInfo.Get(val.Unit, t.Deputy);
                info.Percentage = Percentage * score;
                OnUnitCure.Main(info);
            }
        }
    }

    public override void OnMiss()
    {
       
    }
    void Update()
    {
       
    }
}
