/*
 * Marker over a building, shown or hidden by toggling its child objects. The choice depends on
 * mission targets, a trading collection and whether a story sequence is playing.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Building marker. Every enabled instance stays in a static list until destroyed, so UpdateAllTip can refresh
/// them all.
/// </summary>
public class UI_MissionBuildTip : MonoBehaviour {

    public BuildingType Type;
    public InformationCollection Trading;

    static List<UI_MissionBuildTip> MainList = new List<UI_MissionBuildTip>();

    void OnEnable()
    {
        if(!MainList.Contains(this))
        {
            MainList.Add(this);
        }
        Display();
    }
    void OnDestroy()
    {
        MainList.Remove(this);
    }
    void Display()
    {
        // The check runs 0.01 s later through Invoke, rather than inside OnEnable or the caller.
        Invoke("DoDisplay" ,0.01f);
    }
    void DoDisplay()
    {
        // Shown when a mission targets this building type, when a Trading collection is set and
        // empty, or for the mailbox when a mainline mission is achieved. A playing story sequence
        // hides it regardless.
        bool disp = MissionSystem.CheckTargetBuild(Type);

        if (Trading != null && Trading.Count == 0)
        {
            disp = true;
        }
        if (MissionSystem.AnyMainlineMissionIsAchieve && Type == BuildingType.MailBox)
        {
            disp = true;
        }
        if (DramaSystem.isPlayng) { disp = false; }
        //display children
        foreach (Transform t in GetComponentsInChildren<Transform>(true))
        {
            // GetComponentsInChildren includes this object itself. It is skipped, so only
            // descendants are toggled and the marker itself stays active.
            if (t == transform) continue;
            t.gameObject.SetActive(disp);
        }
    }
    void DramaSw()
    {
        Display();
    }
    public static void UpdateAllTip()
    {
        foreach (UI_MissionBuildTip tip in MainList)
        {
            tip.Display();
        }
    }
}
