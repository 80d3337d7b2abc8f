/*
 * Collects candidate target GameObjects for an AI according to Target, then either hands back the
 * whole set or narrows it to the one closest to the stage camera. Candidate lists come from
 * GameAISystem queries bounded by SensorRange. GetDetection stores the list on the base sensor
 * result and marks a find when it is non-empty. It then either carries over the previous state's
 * target position or refreshes the position.
 */
using UnityEngine;
using System.Collections.Generic;
public class GameAISensor_GetTarget : GameAISensor
{
    public enum TargetList
    {
		OtherGroup,		
		OurGroupAndThis,
		OurGroup,
		This,
        Foods,
        Runes,
        PevTarget,
		NearScreenSide,
		FarScreenSide,
        OtherGroupXmin,
        OtherGroupOrNone
        
    }
    public TargetList Target;
    /// <summary>
    /// When true, the returned list is the reused ls field itself, so the next call on this sensor
    /// clears it.
    /// </summary>
    public bool RetureAllTargets = false;
	
	public bool XMinFirst = false;
	/// <summary>
	/// Reused buffer, cleared at the start of every GetTargets call.
	/// </summary>
	List<GameObject> ls = new List<GameObject>();
    List<GameObject> GetTargets(GameAI ai)
    {		
		ls.Clear();
        if (Target == TargetList.OtherGroup)
        {
            var AIs = GameAISystem.GetOtherGroupAI(ai, SensorRange);
            for (int i = 0; i < AIs.Count; i++)
            {
                var t = AIs[i];
                if (t.isStealth)
                    continue;
                ls.Add(t.gameObject);
            }
        }
		else if (Target == TargetList.OtherGroupXmin)
        {
            var AIs = GameAISystem.GetOtherGroupAI(ai, SensorRange);
			if (AIs.Count > 0)
			{
				// Only non-stealthed entries can be chosen.
				float min = float.MaxValue;
				GameObject OutT = null;
				
				for (int i = 0; i < AIs.Count; i++)
				{
					if (AIs[i].Position.x < min)
					{
						if (AIs[i].isStealth)
							continue;
						
						OutT = AIs[i].gameObject;
						min = AIs[i].Position.x;
					}				
				}
				if (OutT != null)
					ls.Add(OutT);
			}
        }
		else if (Target == TargetList.OurGroup)
        {
            var AIs = GameAISystem.GetOurGroupAI(ai, SensorRange,false);
            for (int i = 0; i < AIs.Count; i++)
            {
                var t = AIs[i];
                ls.Add(t.gameObject);
            }
        }
		else if (Target == TargetList.OurGroupAndThis)
        {
            var AIs = GameAISystem.GetOurGroupAI(ai, SensorRange,true);
            for (int i = 0; i < AIs.Count; i++)
            {
                var t = AIs[i];
                ls.Add(t.gameObject);
            }
        }
		
        else if (Target == TargetList.Foods)
        {
			
        }
        else if (Target == TargetList.Runes)
        {
			
        }
        else if (Target == TargetList.This)
        {
			
            ls.Add(ai.gameObject);
        }
        else if (Target == TargetList.PevTarget)
        {
            if (ai.CurrentState != null && ai.CurrentState.Sensor != null)
                ls.AddRange(ai.CurrentState.Sensor.TargetList);
        }
		
        else if (Target == TargetList.OtherGroupOrNone)
        {
			var AIs = GameAISystem.GetOtherGroupAI(ai, SensorRange);
			for (int i = 0; i < AIs.Count; i++)
            {
				var t = AIs[i];
				if (t.isStealth)
					continue;
                ls.Add(t.gameObject);
            }
			// Falls back to the AI itself only when the query found nobody; if every hit is
			// stealthed, the list stays empty.
			if (AIs.Count == 0)
				ls.Add(ai.gameObject);
        }
		
		
		
		if (RetureAllTargets)
			return ls;
		
		var Ret = new List<GameObject>();
		if (ls.Count > 0)
		{
			
			
			Vector2 CenterPoint = StageCamera.Cam.transform.position;
			
			GameObject T = ls[0];
			// A single pass keeps the candidate nearest the camera position, and on ties the
			// earlier one stays; e.g. distances 5, 3, 3 pick the second.
			var d = Vector2.Distance(T.transform.position, CenterPoint);
			for (int i = 0; i < ls.Count; i++)
			{
				GameObject t = ls[i];
				if (Vector2.Distance(t.transform.position, CenterPoint) < d)
				{
					T = t;
					d = Vector2.Distance(T.transform.position, CenterPoint);
				}
			}
			if (ls.Count > 0)
				Ret.Add(T);
		}
		return Ret;
    }
    public override GameAISensorResult GetDetection(GameAI ai)
    {
		var ret = base.GetDetection(ai);
		// With PevTarget the previous position is copied only when CurrentState and its Sensor
		// are set.
		ret.TargetList = GetTargets(ai);
		// Foods and Runes add no candidates, so they always leave this false.
		ret.isFindTarget = ret.TargetList.Count != 0;
		
		if (Target == TargetList.PevTarget)
		{
			if (ai.CurrentState != null && ai.CurrentState.Sensor != null)
				ret.TargetPosition = ai.CurrentState.Sensor.TargetPosition;
		}
		else
		{
			ret.UpdatePosition(ai);
		}
		return ret;
    }
}
