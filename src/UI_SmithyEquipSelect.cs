/*
 * Builds and manages a picker grid of upgradable equipment for the smithy. Display shows the
 * panel, resets it and opens on the weapon tab. The two Draw methods destroy the old buttons,
 * clone the Btn template once for each qualifying item, and ResortBtns lays the clones out in a
 * grid. A button press comes back through OnBtnDown, which remembers the item and shows its
 * details. Btn_SelectEquip then passes that item to the parent UI_Smithy and closes the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_SmithyEquipSelect : MonoBehaviour
{
    public UI_SmithyEquipSelectButton Btn;
    public UI_Slider Slider;
    public RectTransform ScaleBtnWeapon;
    public RectTransform ScaleBtnArmor;
    public UI_WarehouseItemInfo ItemInfo;

    /// <summary>
    /// Set only by Display. Btn_SelectEquip dereferences it, so Display must run before a selection
    /// is confirmed.
    /// </summary>
    UI_Smithy Parent;

    /// <summary>
    /// This is the last item pressed. It goes back to null after a confirm or a cancel.
    /// </summary>
    EquipInstance currentSecect;

    //  背包內的道具數量對照表<道具, 數量>
    Dictionary<Data_ItemMission, int> dic = new Dictionary<Data_ItemMission, int>();
    List<GameObject> Btns = new List<GameObject>();

    public void Display(UI_Smithy parent)
    {
        this.gameObject.SetActive(true);
        ClearBtns();
        dic.Clear();
        Parent = parent;

        DrawWeapon();
    }

    public void DrawWeapon()
    {
        // The active tab is marked by scaling its button to 1.25 while the other tab returns to
        // normal size.
        ScaleBtnWeapon.localScale = Vector3.one * 1.25f;
        ScaleBtnArmor.localScale = Vector3.one;
        ClearBtns();
        // 產生按鈕
        foreach (EquipInstance_Weapon v in EquipSystem.Weapons)
        {
            // Entries with LinkID 0 and entries that cannot be upgraded get no button.
            if (v.LinkID == 0) continue;
            if (v.Upgradable == false) continue;

            // The template Btn is cloned and never added to Btns, so ClearBtns never destroys the
            // template itself.
            var go = Instantiate(Btn.gameObject);
            UI_SmithyEquipSelectButton button = go.GetComponent<UI_SmithyEquipSelectButton>();
            Btns.Add(go);
            button.Set(this, v);
        }
        ResortBtns();
    }
    public void DrawArmor()
    {
        ScaleBtnWeapon.localScale = Vector3.one;
        ScaleBtnArmor.localScale = Vector3.one * 1.25f;
        ClearBtns();
        // 產生按鈕
        foreach (EquipInstance_Helmet v in EquipSystem.Helmets)
        {
            if (v.LinkID == 0) continue;
            if (v.Upgradable == false) continue;

            var go = Instantiate(Btn.gameObject);
            UI_SmithyEquipSelectButton button = go.GetComponent<UI_SmithyEquipSelectButton>();
            Btns.Add(go);
            button.Set(this, v);
        }
        // On the armor tab all helmets are added before all armors, and the grid keeps that order.
        foreach (EquipInstance_Aromr v in EquipSystem.Armors)
        {
            if (v.LinkID == 0) continue;
            if (v.Upgradable == false) continue;

            var go = Instantiate(Btn.gameObject);
            UI_SmithyEquipSelectButton button = go.GetComponent<UI_SmithyEquipSelectButton>();
            Btns.Add(go);
            button.Set(this, v);
        }
        ResortBtns();
    }

    void ResortBtns()
    {
        int count = 0;
        foreach (GameObject b in Btns)
        {
            RectTransform rtb = b.GetComponent<RectTransform>();
            rtb.SetParent(Btn.transform.parent);
            rtb.localScale = Vector3.one;
            // The grid has four columns 80 units apart. For count 5 the cell is x = 1 and y = 1,
            // so the position is (80, -80). Because count / 4 is integer division, Floor does not
            // change the result.
            float x = count % 4;
            float y = Mathf.Floor(count / 4);
            rtb.anchoredPosition = new Vector2(80 * x, +80 * -y);
            b.SetActive(true);
            count++;
        }

        // Called once every button has been parented and placed.
        Slider.LoadSubs();
    }
    void ClearBtns()
    {
        foreach (GameObject b in Btns)
        {
            Destroy(b);
        }
        // Destroy only takes effect at the end of the frame, so the list is emptied right away to
        // keep old buttons out of the next layout.
        Btns.Clear();
    }

    public void Close()
    {
        this.gameObject.SetActive(false);
    }

    public void OnBtnDown(EquipInstance item)
    {
        currentSecect = item;
        ItemInfo.DisplayEquip(item);
    }

    public void Btn_SelectEquip()
    {
        ItemInfo.gameObject.SetActive(false);
        // If no button was pressed since the last confirm or cancel, this passes null.
        Parent.OnEquipSelect(currentSecect);
        Close();
        currentSecect = null;
    }

    public void Btn_CancelInfo()
    {
        ItemInfo.gameObject.SetActive(false);
        currentSecect = null;
    }
}
