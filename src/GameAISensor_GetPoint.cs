/*
 * Computes a world-space point for an AI state to head toward or test against, chosen by Target,
 * and reports whether the unit is within SensorRange of that point. GetPosition builds most points
 * from the stage camera's position with y pinned to 2. Side targets sit half a screen width left
 * or right of that position and are pulled inward by Side. GetDetection adds Offset to the point
 * and stores it, with the range test, on the base sensor result.
 */
using UnityEngine;

public class GameAISensor_GetPoint : GameAISensor
{
	public enum TargetList
	{
		TeamNearSide,
		TeamFarSide,
		NearSide,
		FarSide,		
		Center,
		AllyCenter,
		TeamCenter,
		StageEnd,
        StageStart,
        LeftSide,
        RightSide
    }
	public TargetList Target;
	/// <summary>
	/// Inset from a screen edge for the side targets, or a rightward shift for Center; e.g. camera
	/// x 10, screen width 20 and Side 3 give x 3 on the left edge and x 17 on the right.
	/// </summary>
	public float Side;
	
	public Vector2 Offset = Vector2.zero;
	
	Vector2 GetPosition(GameAI ai)
	{
		Vector2 CenterPoint = StageCamera.main.transform.position;
		
		
		// Camera-derived points share a fixed height of 2, as do StageEnd and StageStart;
		// AllyCenter and TeamCenter return their focus unchanged.
		CenterPoint.y = 2;
		if (Target == TargetList.Center)
		{
			return CenterPoint + Vector2.right * Side;
		}
		else if (Target == TargetList.TeamNearSide)
        {
			AllyTeam Team = ai.GetComponentInParent< AllyTeam>();
			// The near side is the edge on the same side of the camera as the team focus; with no
			// AllyTeam parent, the unit's own position decides instead.
			if (Team != null)
			{				
				if (Team.Focus.x < CenterPoint.x)
				{
					return CenterPoint + Vector2.left * ViewInfo.ScreenWorldSize.x / 2 + Vector2.right * Side;
				}
				else
				{
					return CenterPoint + Vector2.right * ViewInfo.ScreenWorldSize.x / 2 + Vector2.left * Side;
				}
			}
			else
			{
				if (ai.Position.x < CenterPoint.x)
				{
					return CenterPoint + Vector2.left * ViewInfo.ScreenWorldSize.x / 2 + Vector2.right * Side;
				}
				else
				{
					return CenterPoint + Vector2.right * ViewInfo.ScreenWorldSize.x / 2 + Vector2.left * Side;
				}
			}
		}
        else if (Target == TargetList.TeamFarSide)
        {
			AllyTeam Team = ai.GetComponentInParent< AllyTeam>();
			if (Team != null)
			{
				// The far side mirrors the near-side test: a focus right of the camera picks the
				// left edge.
				if (Team.Focus.x > CenterPoint.x)
				{
					return CenterPoint + Vector2.left * ViewInfo.ScreenWorldSize.x / 2 + Vector2.right * Side;
				}
				else
				{
					return CenterPoint + Vector2.right * ViewInfo.ScreenWorldSize.x / 2 + Vector2.left * Side;
				}
			}
			else
			{
				if (ai.Position.x > CenterPoint.x)
				{
					return CenterPoint + Vector2.left * ViewInfo.ScreenWorldSize.x / 2 + Vector2.right * Side;
				}
				else
				{
					return CenterPoint + Vector2.right * ViewInfo.ScreenWorldSize.x / 2 + Vector2.left * Side;
				}				
			}
        }
        else if (Target == TargetList.NearSide)
        {
            
            if (ai.Position.x < CenterPoint.x)
            {
                return CenterPoint + Vector2.left * ViewInfo.ScreenWorldSize.x / 2 + Vector2.right * Side;
            }
            else
            {
                return CenterPoint + Vector2.right * ViewInfo.ScreenWorldSize.x / 2 + Vector2.left * Side;
            }
            
        }
		else if (Target == TargetList.FarSide)
        {
            
            if (ai.Position.x > CenterPoint.x)
            {
                return CenterPoint + Vector2.left * ViewInfo.ScreenWorldSize.x / 2 + Vector2.right * Side;
            }
            else
            {
                return CenterPoint + Vector2.right * ViewInfo.ScreenWorldSize.x / 2 + Vector2.left * Side;
            }
        }
        else if (Target == TargetList.LeftSide)
        {
            
            return CenterPoint + Vector2.left * ViewInfo.ScreenWorldSize.x / 2 + Vector2.right * Side;
        }
        else if (Target == TargetList.RightSide)
        {
            
            return CenterPoint + Vector2.right * ViewInfo.ScreenWorldSize.x / 2 + Vector2.left * Side;
        }
        else if (Target == TargetList.AllyCenter)
		{
			return Allys.AllyFocus;
		}
		else if (Target == TargetList.TeamCenter)
		{
			return ai.Values.GetComponent<AllyTeam>().Focus ;
		}
		else if (Target == TargetList.StageEnd)
        {
            return new Vector2(Game.GameLength, 2);
        }
        else if (Target == TargetList.StageStart)
        {
            return new Vector2(0, 2);
        }

        // Reached only for values outside the enum, since every member returns above.
        return Vector2.zero;
	}
	public override GameAISensorResult GetDetection (GameAI ai)
	{
		var ret =  base.GetDetection (ai);
		
		
		ret.TargetPosition = GetPosition(ai) + Offset;
		// Inclusive test against the final point, with Offset already added.
		ret.isFindTarget = Vector2.Distance  (ret.TargetPosition , ai.Position) <= SensorRange;
		return ret;
	}
}
