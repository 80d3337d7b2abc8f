/*
 * Shows a confirmation panel for deleting a counted item or a batch of selected equipment, waiting
 * inside a coroutine until OK or Cancel is pressed. On OK it records the count under "Rubbish" and
 * removes the items or equipment. Both wait flags are then reset, so the next check waits again.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class UI_WarehouseItemDelCheck : MonoBehaviour
{
    public Image Icon;
    public Text Count;
    public Text EquipInfo;
    bool WaitOk;
    bool WaitCancel;

    public GameObject ItemView;
    public GameObject EquipView;
    public List<GameObject> StarList = new List<GameObject>();

    public IEnumerator CheckDelItem(ItemInstance item, int count)
    {
        OpenView(true);

        Icon.sprite = item.Link.DisplayIcon;
        SetStar(item.Link.Star);
        Count.text = count + "";
        Count.color = Color.white;

        // Polls once a frame; Btn_OK and Btn_Cancel set the flags.
        while (!WaitOk && !WaitCancel)
            yield return null;

        if (WaitOk)
        {
            InformationCollectionSystem.Collection("Rubbish", count);
            ItemSystem.CostItem(item.Link.ID, count);
        }
        WaitOk = WaitCancel = false;
    }

    public IEnumerator CheckDelEquip(List<UI_WarehouseItemField> fields)
    {
        OpenView(false);

        // Places the number of selected fields between two parts of one localized text.
        EquipInfo.text = Language.GetText(10167, "@", 0) + fields.Count + Language.GetText(10167, "@", 1);

        while (!WaitOk && !WaitCancel)
            yield return null;

        if (WaitOk)
        {
            InformationCollectionSystem.Collection("Rubbish", fields.Count);
            // Only fields holding equipment are removed.
            foreach (UI_WarehouseItemField field in fields)
            {
                if (field._equip != null)
                    EquipSystem.Remove(field._equip);
            }
        }
        WaitOk = WaitCancel = false;
    }

    void OpenView(bool isItemView)
    {
        ItemView.SetActive(isItemView);
        EquipView.SetActive(!isItemView);
    }

    void SetStar(int count)
    {
        foreach (GameObject star in StarList)
            star.SetActive(false);
        // Exactly one star object shows: a star count of 1 activates StarList[0], so count must be
        // from 1 to StarList.Count.
        StarList[count - 1].SetActive(true);
    }

    public void Btn_OK()
    {
        WaitOk = true;
    }

    public void Btn_Cancel()
    {
        WaitCancel = true;
    }
}
