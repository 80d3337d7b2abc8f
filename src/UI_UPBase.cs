/*
 * A base for panels whose isOpen setter, on every assignment, has UI_UPManager recompute
 * raycasting.
 */
using UnityEngine;

public class UI_UPBase : MonoBehaviour
{
    bool _isOpen;
    public bool isOpen
    {
        get
        {
            return _isOpen;
        }
        set
        {
            _isOpen = value;
            UI_UPManager.UpdateSystem();
        }
    }


}
