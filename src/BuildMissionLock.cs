using UnityEngine;
using System.Collections.Generic;

public class BuildMissionLock : MonoBehaviour 
{
	public Collider2D colliderObj;
	public GameObject LockBoard;
	public Mission mission;


	/// <summary>
	/// Static registry of every enabled lock not yet destroyed, so UpdateAllState can refresh them after mission
	/// progress.
	/// </summary>
	static List<BuildMissionLock> ls = new List<BuildMissionLock>();

	void OnEnable ()
	{
		if(!ls.Contains(this))
		{
			ls.Add(this);
		}
		UpdateState();
	}

	void OnDestroy ()
	{
		ls.Remove(this);
	}

	public static void UpdateAllState()
	{
		foreach(var item in ls)
		{
			item.UpdateState();
		}
	}


	void UpdateState()
	{
		// With no mission set the building is always usable; otherwise the board shows and clicks
		// stay off until the mission is complete.
		bool lockState = mission != null ? mission.isComplete : true;
		LockBoard.SetActive(!lockState);
		colliderObj.enabled = lockState;
	}
}
