/*
 * Enables the shared raycaster while any listed panel reports open and disables it when none do.
 * The list is scanned again on every isOpen assignment, and only listed panels count.
 */
using UnityEngine;

public class UI_UPManager : MonoBehaviour
{
    static UI_UPManager main;
    public UnityEngine.EventSystems.BaseRaycaster Raycaster; //this script add in the manager object
    public UI_UPBase[] UP_UP_List;

    void Awake()
    {
        main = this;
    }

    public static void UpdateSystem()
    {
        for (int i = 0; i < main.UP_UP_List.Length; i++)
        {
            // The scan stops at the first open panel.
            if (main.UP_UP_List[i].isOpen)
            {
                main.Raycaster.enabled = true;
                return;
            }
        }
        main.Raycaster.enabled = false;

    }
}
