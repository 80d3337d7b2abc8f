/*
 * One row in the mission list. It shows the mission name, a cleared marker when achieved and a new
 * marker when unread and not yet achieved, and opens the mission on press.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_MissionListButton : MonoBehaviour {
    public Text MissionName;

    public Mission mission;

    public GameObject ClearImage;
    public GameObject NewImage;


    UI_Mission main;

    public void SetMission(UI_Mission parent , Mission m)
    {
        mission = m;
        main = parent;
        MissionName.text = mission.MissionName;

        ClearImage.SetActive(m.isAchieve);
        if (!m.isAchieve)
        {
            NewImage.SetActive(!m.isRead);
        }
        else
        {
            NewImage.SetActive(false);
        }
        // Only mainline missions are recoloured; other rows keep the label's existing colour.
        if (mission.isMainline)
        {
            MissionName.color = Color.yellow;
        }
        
    }

    public void BtnDown()
    {
        main.DisplayMission(mission);

        NewImage.SetActive(false);
    }
}
