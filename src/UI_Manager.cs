/*
 * Root of the UI views. Awake stores this instance in a static field that the static helpers use,
 * and Start parks every direct child UI_View under HidePosition before showing DisplayAwake. Views
 * are shown or hidden by reparenting them between this transform and HidePosition.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_Manager : MonoBehaviour
{
    public UI_Shop Shop;
    public UI_GameGuide GmaeGuide;
    
    public Transform HidePosition;

    public SimpleRaycaster Raycaster;

    public UI_View DisplayAwake;

    private static UI_Manager main;

    void Awake()
    {
        UI_Shop.SetMainObject(Shop);
        UI_GameGuide.SetMainObject(GmaeGuide);
        main = this;
    }

    void Start()
    {
        // Views are collected first and moved afterwards, because reparenting a child while
        // looping over child indices would shift the remaining indices.
        List<Transform> UIs = new List<Transform>();
        for(int i = 0 ; i < transform.childCount ; i++)
        {
            UI_View ui = transform.GetChild(i).GetComponent<UI_View>();
            if (ui != null)
            {
                UIs.Add(ui.transform);
            }
        }

        foreach (Transform t in UIs)
        {
            SetUIPos(t , false);
        }
        if (DisplayAwake != null)
        {
            DisplayAwake.Display();
        }

    }


    /// <summary>
    /// Needs Awake to have set main. Parents a view under the manager when it is shown, and under
    /// HidePosition when it is hidden.
    /// </summary>
    public static void SetUIPos(Transform ui, bool isDisplay)
    {
        if (isDisplay)
        {
            if (ui.parent != main.transform)
            {
                ui.SetParent(main.transform);
            }
        }
        else
        {
            if (ui.parent != main.HidePosition)
            {
                ui.SetParent(main.HidePosition);
            }
        }
    }

    public static void UpdateRaycaster()
    {
    }

    public static void CloseUI()
    {
        // Finds and hides only the active views below the manager.
        foreach (UI_View ui in main.GetComponentsInChildren<UI_View>())
        {
            ui.Hide();
        }
    }


    /// <summary>
    /// Editor menu action that gives every view, including inactive ones, this object's raycaster.
    /// </summary>
    [ContextMenu("SetRaycaster")]
    void SetRaycaster()
    {
        foreach (UI_View view in GetComponentsInChildren<UI_View>(true))
        {
            view.MainRaycaster = GetComponent<UnityEngine.EventSystems.BaseRaycaster>();
        }
    }
}
