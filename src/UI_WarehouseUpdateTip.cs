/*
 * Shows its Image on enable only if any warehouse item is new.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_WarehouseUpdateTip : MonoBehaviour{

    void OnEnable()
    {

        GetComponent<Image>().enabled = UI_Warehouse.AnyItemIsNew;
    }

}
