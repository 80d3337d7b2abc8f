/*
 * Keeps a static registry of every GameAI and answers spatial and group queries over it. Queries
 * skip units that are missing, inactive or dead, and CheckTargetable also skips invincible ones.
 * Distances are compared strictly against a radius. Results are written into static lists reused
 * per group name, so a later query for the same group clears and refills a list an earlier caller
 * may still hold. LoadAllAI rebuilds the registry from allies, enemies and NPCs, and the Stop and
 * Play helpers broadcast to registered units by group.
 */
using UnityEngine;
using System.Collections.Generic;
public class GameAISystem : MonoBehaviour {
    /// <summary>
    /// Registration list shared by all queries; AddAI keeps entries unique.
    /// </summary>
    public static List<GameAI> AIList = new List<GameAI>();
	public static void AddAI(GameAI ai)
	{
		if (AIList.Contains(ai) == false)
			AIList.Add(ai);
	}
	public static bool RemoveAI(GameAI ai)
	{
		return AIList.Remove(ai);
	}
	public static void Clear()
	{
		AIList.Clear();
	}
	
	/// <summary>
	/// Single shared result list for GetOtherGroupLs_NoneLock, overwritten on each call.
	/// </summary>
	public static List<GameAI> ReturnLsNoneLock = new List<GameAI>();
	
	/// <summary>
	/// Keyed by the querying unit's group name; GetOurList and GetOtherList create a list on first
	/// use and clear it on every later fetch.
	/// </summary>
	public static Dictionary<string, List<GameAI>> OtherGroups = new Dictionary<string, List<GameAI>>();
	public static Dictionary<string, List<GameAI>> OurGroups = new Dictionary<string, List<GameAI>>();
	
	static List<GameAI> GetOurList(string groupName)
	{
		
		if (OurGroups.ContainsKey(groupName) == false)
		OurGroups[groupName] = new List<GameAI>();
		
		OurGroups[groupName].Clear();
		return OurGroups[groupName];
	}
	static List<GameAI> GetOtherList(string groupName)
	{
		if (OtherGroups.ContainsKey(groupName) == false)
			OtherGroups[groupName] = new List<GameAI>();			
		
		OtherGroups[groupName].Clear();		
		return OtherGroups[groupName];
	}
	
	
	public static List<GameAI> GetOurGroupAI(GameAI ai, float Distance)
	{
		return GetOurGroupAI(ai, Distance, false);
	}
	public static List<GameAI> GetOurGroupAI(GameAI ai, float Distance, bool ContaionThis)
    {
        var f = GetOurList(ai.Group);
        // A non-positive radius returns the cleared list without scanning.
        if (Distance <= 0)
            return f;

        for (int i = 0; i < AIList.Count; i++)
        {
            var a = AIList[i];
            if (a == null)
                continue;
            if (a.isActiveAndEnabled == false)
                continue;
            if (a.isDead == true)
                continue;
            if (ContaionThis == false && ai == a)
                continue;
			
			// Units under the same AllyTeam parent as ai are skipped; this check applies only when
			// ai has such a parent.
			var AiAtk = ai.GetComponentInParent<AllyTeam>();
			if (AiAtk && AiAtk == a.GetComponentInParent<AllyTeam>()) continue;
            
            if (a.Group == ai.Group && Vector2.Distance(ai.Position, a.Position) < Distance)
            {
                f.Add(a);
            }
        }
        return f;
    }
    /// <summary>
    /// Unlike GetOurGroupAI, this ignores distance and teams, but it fills the same per-group list
    /// that GetOurGroupAI uses.
    /// </summary>
    public static List<GameAI> GetGroup(string Group)
    {
        var f = GetOurList(Group);
        for (int i = 0; i < AIList.Count; i++)
        {
            var a = AIList[i];
            if (CheckTargetable(a) == false)
                continue;
            if (a.Group == Group)
                f.Add(a);
        }
        return f;
    }
	public static List<GameAI> GetOtherGroup(string Group)
    {
        var f = GetOtherList(Group);
		
        for (int i = 0; i < AIList.Count; i++)
        {
            var a = AIList[i];
            if (CheckTargetable(a) == false)
                continue;
            if (a.Group != Group)
                f.Add(a);
        }
        return f;
    }
    public static List<GameAI> GetOtherGroupAI(GameAI ai, float Distance)
    {
        return GetOtherGroupAI(ai, Distance, GetOtherList(ai.Group));
    }
	public static List<GameAI> GetOtherGroupAI(GameAI ai, float Distance, List<GameAI> ls)
    {
        ls.Clear();

        if (Distance <= 0)
            return ls;
		
		var Lock = TargetSystem.LockTarget;
		// For the Ally group, a locked target replaces the scan: the result holds just that unit
		// when it is inside the radius, otherwise nothing, and CheckTargetable is not applied to
		// it.
		if (ai.Group == "Ally" && Lock != null)
		{
			
			if (Vector2.Distance(ai.Position, Lock.AI.Position) < Distance)
			{
				ls.Add(Lock.AI);
			}
			return ls;
		}
		
        for (int i = 0; i < AIList.Count; i++)
        {
            var a = AIList[i];
            if (CheckTargetable(a) == false)
                continue;            
            if (a.Group != ai.Group && Vector2.Distance(ai.Position, a.Position) < Distance)
            {
                ls.Add(a);
            }
        }
        return ls;
    }
	/// <summary>
	/// Same scan as GetOtherGroupAI but without the lock shortcut, writing into ReturnLsNoneLock.
	/// </summary>
	public static List<GameAI> GetOtherGroupLs_NoneLock(GameAI ai, float Distance)
    {
		ReturnLsNoneLock.Clear();
        if (Distance <= 0)
            return ReturnLsNoneLock;
		
        for (int i = 0; i < AIList.Count; i++)
        {
            var a = AIList[i];
            if (CheckTargetable(a) == false)
                continue;            
            if (a.Group != ai.Group && Vector2.Distance(ai.Position, a.Position) < Distance)
            {
                ReturnLsNoneLock.Add(a);
            }
        }
        return ReturnLsNoneLock;
    }
    /// <summary>
    /// Returns as soon as any targetable unit outside Group is strictly within Distance of pos.
    /// </summary>
    public static bool CheckOtherGroupDistance(Vector2 pos, float Distance, string Group)
    {
        for (int i = 0; i < AIList.Count; i++)
        {
            var a = AIList[i];
            if (CheckTargetable(a) == false)
                continue;
            if (a.Group != Group && Vector2.Distance(pos, a.Position) < Distance)
                return true;
        }
        return false;
    }
    public static void StopAll()
    {
        foreach (var a in AIList)
        {
            a.Stop();
        }
    }
    public static void StopAIGroup(string Group)
    {
        StopAIGroup(Group, null);
    }
    public static void StopAIGroup(string Group, GameAI noneStop)
    {
        foreach (var a in AIList)
        {
            if (a == noneStop)
                continue;
            if (Group == a.Group)
                a.Stop();
        }
    }
    
    public static void PalyAIGroup(string Group)
    {
        foreach (var a in AIList)
        {
            if (Group == a.Group)
                a.Play();
        }
    }
    public static GameAI FindAIWithTag(Vector3 pos, string tag, float distance)
    {
        // Finds the nearest tagged unit within an inclusive radius; because the test is <=, a
        // later unit at equal distance replaces the earlier one. Returns null when none qualify.
        float MinDistance = distance;
        GameAI Output = null;
        for (int i = 0; i < AIList.Count; i++)
        {
            var a = AIList[i];
            if (a == null)
                continue;
            if (a.isActiveAndEnabled == false)
                continue;
            if (a.isDead == true)
                continue;
            if (a.Tags.Contains(tag))
            {
                float d = Vector2.Distance(pos, a.Position);
                if (d <= MinDistance)
                {
                    Output = a;
                    MinDistance = d;
                }
            }
        }
        return Output;
    }
    public static bool CheckTargetable(GameAI ai)
    {
        if (ai == null)
            return false;
        if (ai.isActiveAndEnabled == false)
            return false;
        if (ai.isDead == true)
            return false;
		// Invincible units are excluded from every query that goes through this check.
		if (ai.Unit.Invincible == true)
			return false;
        return true;
    }
	/// <summary>
	/// Clears the registry before refilling it; enemies come from Units_DisableAndEnable.
	/// </summary>
	public static void LoadAllAI()
	{
		AIList.Clear();
		foreach (var a in Allys.Units)
		{
			var b = a.GetComponent<GameAI> ();			
			AddAI(b);
		}
		foreach (var a in Enemys.Units_DisableAndEnable)
		{
			var b = a.GetComponent<GameAI> ();			
			AddAI(b);
		}

		foreach (var a in GameNpcSystem.NpcList)
        {
			var b = a.GetComponent<GameAI>();
			AddAI(b);
        }
	}
}
