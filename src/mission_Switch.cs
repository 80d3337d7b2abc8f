using UnityEngine;
using System.Collections.Generic;

public class mission_Switch : MonoBehaviour {

    public GameObject Target;
    public Mission mission;

    void OnEnable()
    {
        
        // The check stops a repeated enable from adding the same switch twice.
        if(!ls.Contains(this))
            ls.Add(this);
        
        Target.SetActive(mission.isComplete);
    }

    void OnDestroy()
    {
        ls.Remove(this);
    }

    private static List<mission_Switch> ls = new List<mission_Switch>();

    /// <summary>
    /// Refreshes every not yet destroyed switch that was ever enabled, including ones now inactive.
    /// </summary>
    public static void UpdateDisplay()
    {
        foreach (var ms in ls)
        {
            ms.Target.SetActive(ms.mission.isComplete);
        }
    }
}
