/*
 * Pins a unit display, taken from the class data, to this UI element. Attach releases any previous
 * display, takes a new one and places it. LateUpdate then keeps the display at the element's
 * position each frame. Positions are exchanged as fractions of ViewInfo.ScreenWorldSize, and Pos
 * converts both ways.
 */
using UnityEngine;
using Data;
using System;

public class UI_DiplayUnit : MonoBehaviour
{
    public UnitDisplay unit;
    [NonSerialized]
    public Data_Class _Data;
    public ArmyInstance Troop;

    public Data_Class Data
    {
        get
        {
            return _Data;
        }
    }

    public GameObject Attach(Data_Class data,ArmyInstance troop)
    {
        // Releasing the old display first means repeated Attach calls leave no display behind.
        Detach();
        this._Data = data;
        unit = Data.GetDisplay();
        Locate();
        this.Troop = troop;
        return unit.display;
    }

    public void SetDisplay(bool display)
    {
        unit.display.SetActive(display);
    }

    public GameObject Attach(ArmyInstance troop)
    {
        return Attach(troop.Base,troop);
    }

    public void CrossFade(string action,float fade)
    {
        unit.CrossFade(action, fade);
    }

    public void Detach()
    {
        if (unit != null)
        {
            unit.Del();
            this.unit = null;
        }
    }

    void LateUpdate()
    {
        Locate();
    }

    void Locate()
    {
        if (unit == null)
            return;

        Vector3 screenPos = GetComponent<UnityEngine.UI.Image>().transform.position;
        Vector3 screenWorldSize = ViewInfo.ScreenWorldSize;
        // Dividing by the screen's world size turns an element at half the width into x 0.5 in the
        // unit's coordinates; z is kept.
        screenPos.x /= screenWorldSize.x;
        screenPos.y /= screenWorldSize.y;
        unit.Pos = screenPos;
    }

    public Vector3 Pos
    {
        get
        {
            Vector3 screenWorldSize = ViewInfo.ScreenWorldSize;
            Vector3 unitPos = this.transform.position;
            return new Vector3(unitPos.x / screenWorldSize.x,unitPos.y / screenWorldSize.y,unitPos.z);
        }
        // Reverses the getter by multiplying the fractions back into world units, so 0.5 of a
        // width of 16 gives x 8.
        set
        {
            Vector3 screenWorldSize = ViewInfo.ScreenWorldSize;
            float x = screenWorldSize.x * value.x;
            float y = screenWorldSize.y * value.y;
            this.transform.position = new Vector3(x,y,value.z);
        }
    }
}
