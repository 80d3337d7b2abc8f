/*
 * Lists the equipment that can be consumed as material to upgrade a chosen item. Draw picks a list
 * by the target's exact runtime type and makes a button for each deletable item of the same kind
 * other than the target itself, and weapons must also share the target's Type. Each button toggles
 * its own selection. OnBtnDown shows details and highlights the pressed button. Close collects
 * every selected item and passes them to the parent's OnUpgradeSelect. Display does not rebuild
 * the list, so selections made after the last Draw are kept.
 */
using System.Collections.Generic;
using UnityEngine;

public class UI_SmithyUpgradeSelect : MonoBehaviour
{
    public UI_SmithyUpgradeSelectButton Btn;
    public UI_Slider Slider;
    public UI_WarehouseItemInfo ItemInfo;
    public GameObject SelectEquip;
    public GameObject NoneSelect;

    UI_Smithy Parent;

    EquipInstance currentSecect;

    List<GameObject> Btns = new List<GameObject>();

    /// <summary>
    /// 有無素材可以吃
    /// </summary>
    public bool HasItem
    {
        get
        {
            // This is true whenever any candidate button exists, whether or not any of them is
            // selected.
            return Btns.Count > 0;
        }
    }
    /// <summary>
    /// 素材選擇的數量
    /// </summary>
    public int SelectCount
    {
        get
        {
            // Counts by scanning every button each time it is read.
            int count = 0;
            foreach(GameObject go in Btns)
            {
                UI_SmithyUpgradeSelectButton button = go.GetComponent<UI_SmithyUpgradeSelectButton>();
                if (button.isSelect)
                    count++;
            }
            return count;
        }
    }

    public void Display(UI_Smithy parent)
    {
        this.gameObject.SetActive(true);
        Parent = parent;

        ItemInfo.Clear();
        currentSecect = null;
        NoneSelect.SetActive(true);
        SelectEquip.SetActive(false);

        // 要知道現在選擇的裝備是什麼
        foreach (GameObject btn in Btns)
        {
            var button = btn.GetComponent<UI_SmithyUpgradeSelectButton>();
            if(button.isSelect)
            {
                currentSecect = button.Equip;
                ItemInfo.DisplayEquip(currentSecect);
                NoneSelect.SetActive(false);
                break;
            }
        }
    }

    public void Draw(EquipInstance equip)
    {
        ClearBtns();
        // 清掉現有的素材按鈕
        if (equip.GetType() == typeof(EquipInstance_Weapon))
        {
            DrawWeapon(equip);
        }
        else if (equip.GetType() == typeof(EquipInstance_Aromr))
        {
            DrawArmor(equip);
        }
        else if (equip.GetType() == typeof(EquipInstance_Helmet))
        {
            DrawHelmet(equip);
        }
    }
    public void DrawWeapon(EquipInstance equip)
    {
        EquipInstance_Weapon w = (EquipInstance_Weapon)equip;
        // 產生按鈕
        foreach (EquipInstance_Weapon v in EquipSystem.Weapons)
        {
            if (v.LinkID == 0) continue;
            
            // A weapon is only offered as material when its Type equals the target's Type.
            if (v.Type != w.Type) continue;
            
            // Reference equality keeps the target item from being offered as material for itself.
            if (v == equip) continue;
            
            // Items that cannot be deleted are never offered, because offered items are the ones
            // that get consumed.
            if (v.Deleteable == false) continue;

            var go = Instantiate(Btn.gameObject);
            UI_SmithyUpgradeSelectButton button = go.GetComponent<UI_SmithyUpgradeSelectButton>();
            Btns.Add(go);
            button.Set(this, v);
        }
        ResortBtns();
    }
    public void DrawArmor(EquipInstance equip)
    {
        // 產生按鈕
        foreach (EquipInstance_Aromr v in EquipSystem.Armors)
        {
            if (v.LinkID == 0) continue;

            if (v == equip) continue;

            if (v.Deleteable == false) continue;

            var go = Instantiate(Btn.gameObject);
            UI_SmithyUpgradeSelectButton button = go.GetComponent<UI_SmithyUpgradeSelectButton>();
            Btns.Add(go);
            button.Set(this, v);
        }
        ResortBtns();
    }
    public void DrawHelmet(EquipInstance equip)
    {
        // 產生按鈕
        foreach (EquipInstance_Helmet v in EquipSystem.Helmets)
        {
            if (v.LinkID == 0) continue;

            if (v == equip) continue;

            if (v.Deleteable == false) continue;

            var go = Instantiate(Btn.gameObject);
            UI_SmithyUpgradeSelectButton button = go.GetComponent<UI_SmithyUpgradeSelectButton>();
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
            float x = count % 4;
            // This uses the same four-column grid with 80-unit spacing as the equipment picker.
            // The sixth button, count 5, lands at (80, -80).
            float y = Mathf.Floor(count / 4);
            rtb.anchoredPosition = new Vector2(80 * x, +80 * -y);
            b.SetActive(true);
            count++;
        }

        Slider.LoadSubs();
    }
    void ClearBtns()
    {
        foreach (GameObject b in Btns)
        {
            Destroy(b);
        }
        Btns.Clear();
    }
    public void Close()
    {
        // Selected items are gathered in button order, and the list is empty if none is selected.
        // The parent is called either way, so Display must already have set Parent.
        List<EquipInstance> ls = new List<EquipInstance>();
        foreach (GameObject go in Btns)
        {
            UI_SmithyUpgradeSelectButton button = go.GetComponent<UI_SmithyUpgradeSelectButton>();
            if (button.isSelect)
            {
                ls.Add(button.Equip);
            }
        }
        Parent.OnUpgradeSelect(ls);
        this.gameObject.SetActive(false);
    }
    public void OnBtnDown(UI_SmithyUpgradeSelectButton btn)
    {
        // The button flips its own isSelect before calling here. That means details are shown even
        // when the press just deselected the item.
        currentSecect = btn.Equip;
        NoneSelect.SetActive(false);
        SelectEquip.SetActive(true);
        ItemInfo.DisplayEquip(currentSecect);

        foreach (GameObject go in Btns)
        {
            UI_SmithyUpgradeSelectButton button = go.GetComponent<UI_SmithyUpgradeSelectButton>();
            // Only the pressed button gets the highlight frame. This is separate from the
            // selection check mark.
            button.DisplayCurrent(btn == button);
        }
    }
}
