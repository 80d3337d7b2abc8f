/*
 * Base for menu views. Display and Hide report the view's placement to UI_Manager and toggle the
 * view. DisplayAndSetBack records the view being replaced so BackPev can return to it. With no
 * previous view, BackPev goes back to the street, makes the street touchable and turns off the
 * view cameras. Enabling or disabling a view also makes UI_Manager refresh its raycasters.
 */
using UnityEngine;
using System.Collections;

public class UI_View : MonoBehaviour
{
    UI_View Pev;
    public Home Street;
    public Camera UnitLayer, UiLayer;
    public UI_ViewGuidePlayer BegennerPlayerSetting;
    public UnityEngine.EventSystems.BaseRaycaster MainRaycaster;
    protected void SetCameraEnable(bool enable)
    {
        UiLayer.gameObject.SetActive(enable);
        UnitLayer.gameObject.SetActive(enable);
    }

    public void Display()
    {
        UI_Manager.SetUIPos(this.transform,true);
        // Unity's overloaded null check is true once the object is destroyed, so activation is
        // skipped then.
        if (this != null)
            gameObject.SetActive(true);
    }

    public void Hide()
    {
        UI_Manager.SetUIPos(this.transform, false); 
        if (this != null)
            gameObject.SetActive(false);
    }

    public void GoToStreet()
    {
        Hide(); 
        Street.SetTouchable(true);
        SetCameraEnable(false);
    }

    public void DisplayAndSetBack(UI_View pev)
    {
        this.Pev = pev;
        if (pev != null)
            pev.Hide();
        Display();
        // The street stops taking input while a view covers it.
        Street.SetTouchable(false);
    }

    public void ClearPev()
    {
        this.Pev = null;
    }

    public virtual void BackPev()
    {
        Hide();
        // With no recorded previous view, going back returns to the street.
        if (Pev == null)
        {
            GoToStreet();
        }
        else
        {
            Pev.Display();
        }
    }



    protected virtual void OnEnable()
    {
        BegennerPlayerSetting.Check();
        StartCoroutine(UpdateRaycaster());
    }

    IEnumerator UpdateRaycaster()
    {
        // Waits one frame before refreshing the raycasters.
        yield return 0;
        UI_Manager.UpdateRaycaster();
    }

    protected virtual void OnDisable()
    {
        UI_Manager.UpdateRaycaster();
    }
}
