/*
 * Drives a warehouse screen that lists equipment, items, quest items and unlocked building shells
 * as a grid of cloned field widgets, one tab at a time. A tab button starts a draw coroutine. That
 * coroutine clears the grid, builds one field per frame, then pads tabs 0–3 with empty slots;
 * isDrawing blocks a second draw while one runs. Tapping a field opens UI_WarehouseItemInfo or, in
 * delete or lock mode, selects, locks or deletes the entry. Deletions go through
 * UI_WarehouseItemDelCheck, after which ReDraw rebuilds the current tab. Update eases button
 * scales toward the targets that the draw and mode methods set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class UI_Warehouse : UI_View_SupportGameGuide
{
    public UI_WarehouseItemDelCheck DelCheck;
    public UI_WarehouseItemField ItemField;
    public UI_Slider ItemSlider;
    public Image DelIcon;
    public Sprite DelIconEnable;
    public Sprite DelIconDisable;
    public UI_WarehouseItemInfo ItemInfo;
    /// <summary>
    /// Index of the tab shown: 0 weapons, 1 helmets and armors, 2 adornments and units, 3 items, 4
    /// quest items, 5 building shells, -1 none.
    /// </summary>
    int currentView;
    /// <summary>
    /// Delete mode: taps select equipment or start deleting an item instead of opening its info.
    /// </summary>
    bool isDelItem;
    /// <summary>
    /// Lock mode: taps on equipment toggle its lock instead of opening its info.
    /// </summary>
    bool isLockItem;

    public Button DeleteBtn;
    public Button Btn_Weapon;
    public Button Btn_Armor;
    public Button Btn_Adronment;
    public Button Btn_Items;
    public Button Btn_Build;
    public Button Btn_Quest;
    public Button Btn_Lock;
    public Button Btn_Del;
    public Button[] Btn_Back;

    /// <summary>
    /// Fields drawn for the current tab, in grid order; ClearFields destroys them all and empties
    /// the list.
    /// </summary>
    public List<UI_WarehouseItemField> Fields = new List<UI_WarehouseItemField>();
    /// <summary>
    /// Target scales that Update eases each tab button toward; the active tab's target is 1.1 and
    /// the rest stay at 1.
    /// </summary>
    Vector3 ScaleBtnWeapon = Vector3.one;
    Vector3 ScaleBtnArmor = Vector3.one;
    Vector3 ScaleBtnAdornment = Vector3.one;
    Vector3 ScaleBtnItems = Vector3.one;
    Vector3 ScaleQuestBtnItems = Vector3.one;
    Vector3 ScaleBuildingBtnItems = Vector3.one;

    /// <summary>
    /// True while a draw coroutine is building the grid, so tab presses during a draw are ignored.
    /// </summary>
    bool isDrawing;

    protected override void OnEnable()
    {
        base.OnEnable();
        ItemSlider.enabled = true;
        // Starts on the weapon tab with no view set. Turning delete mode off re-enables the tabs
        // and back buttons each time the screen opens.
        currentView = -1;
        // Clears a flag left over from a draw cut short when the screen was disabled.
        isDrawing = false;
        StartCoroutine(DrawWeapon());
        SetCameraEnable(true);
        SetDelFunction(false);
    }

    void SetBackEnable(bool active)
    {
        for (int i = 0; i < Btn_Back.Length; i++)
            Btn_Back[i].interactable = active;
    }

    /// <summary>
    /// Builds a new list on every read, holding the fields marked selected in delete mode; the list
    /// is empty when none are selected.
    /// </summary>
    List<UI_WarehouseItemField> SelectFields
    {
        get
        {
            List<UI_WarehouseItemField> returns = new List<UI_WarehouseItemField>();
            foreach (UI_WarehouseItemField field in Fields)
                if (field.isSelect)
                    returns.Add(field);
            return returns;
        }
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        // Destroying the fields here marks every shown item and equipment read, so leaving the
        // screen clears their new markers.
        ClearFields();
    }

    void Update()
    {
        // Lerp with Time.deltaTime * 10 closes a fixed share of the gap each frame. At 60 fps that
        // is about a sixth, so a tab grows from 1 to 1.1 over a few tenths of a second.
        Btn_Weapon.transform.localScale = Vector3.Lerp(Btn_Weapon.transform.localScale, ScaleBtnWeapon, Time.deltaTime * 10);
        Btn_Armor.transform.localScale = Vector3.Lerp(Btn_Armor.transform.localScale, ScaleBtnArmor, Time.deltaTime * 10);
        Btn_Adronment.transform.localScale = Vector3.Lerp(Btn_Adronment.transform.localScale, ScaleBtnAdornment, Time.deltaTime * 10);
        Btn_Items.transform.localScale = Vector3.Lerp(Btn_Items.transform.localScale, ScaleBtnItems, Time.deltaTime * 10);
        Btn_Quest.transform.localScale = Vector3.Lerp(Btn_Quest.transform.localScale, ScaleQuestBtnItems, Time.deltaTime * 10);
        Btn_Build.transform.localScale = Vector3.Lerp(Btn_Build.transform.localScale, ScaleBuildingBtnItems, Time.deltaTime * 10);

        // The delete and lock buttons swell to 1.25 while their mode is on.
        Btn_Del.transform.localScale = Vector3.Lerp(Btn_Del.transform.localScale, Vector3.one * (isDelItem ? 1.25f : 1f), Time.deltaTime * 10);
        Btn_Lock.transform.localScale = Vector3.Lerp(Btn_Lock.transform.localScale, Vector3.one * (isLockItem ? 1.25f : 1f), Time.deltaTime * 10);

        DelIcon.sprite = isDelItem ? DelIconEnable : DelIconDisable;
    }

    void ReDraw()
    {
        // Resets currentView before restarting the same tab's draw. A value outside 0–5 draws
        // nothing and leaves -1, so any tab button will then draw.
        int view = currentView;
        currentView = -1;

        switch (view)
        {
            case 0: StartCoroutine(DrawWeapon()); break;
            case 1: StartCoroutine(DrawArmor()); break;
            case 2: StartCoroutine(DrawAdornment()); break;
            case 3: StartCoroutine(DrawItems()); break;
            case 4: StartCoroutine(DrawQuestItem()); break;
            case 5: StartCoroutine(DrawBuildShell()); break;
        }
    }

    public void BtnDrawWeapon()
    {
        // Pressing the tab already shown, or pressing during a draw, does nothing; the other tab
        // buttons follow the same rule.
        if (currentView == 0 || isDrawing) return;
        StartCoroutine(DrawWeapon());
    }

    public void BtnDrawArmor()
    {
        if (currentView == 1 || isDrawing) return;
        StartCoroutine(DrawArmor());
    }

    public void BtnDrawAdornment()
    {
        if (currentView == 2 || isDrawing) return;
        StartCoroutine(DrawAdornment());
    }

    public void BtnDrawItems()
    {
        if (currentView == 3 || isDrawing) return;
        StartCoroutine(DrawItems());
    }

    public void BtnDrawQuestItem()
    {
        if (currentView == 4 || isDrawing) return;
        StartCoroutine(DrawQuestItem());
    }

    public void BtnDrawBuildShell()
    {
        if (currentView == 5 || isDrawing) return;
        StartCoroutine(DrawBuildShell());
    }

    IEnumerator DrawWeapon()
    {
        isDrawing = true;
        currentView = 0;
        ClearFields();

        // Highlights this tab and returns every other tab to normal size.
        ScaleBtnWeapon = Vector3.one * 1.1f;
        ScaleBuildingBtnItems =
            ScaleQuestBtnItems =
            ScaleBtnAdornment =
            ScaleBtnItems =
            ScaleBtnArmor =
            Vector3.one;

        // Weapons can be deleted and locked; the items tab allows only delete, and quest items and
        // buildings allow neither.
        DeleteBtn.interactable = true;
        Btn_Lock.interactable = true;

        int count = 0;
        foreach (EquipInstance_Weapon i in EquipSystem.Weapons)
        {
            // Entries with LinkID 0 are skipped and take no slot, so count is always the next free
            // grid index.
            if (i.LinkID == 0) continue;
            DrawField(count).DrawEquip(i);
            count++;
            // Yields after each field, so a large inventory is built over several frames instead
            // of one.
            yield return null;
        }
        // Waits for the empty padding slots before clearing isDrawing.
        yield return StartCoroutine(DrawFields());
        isDrawing = false;
    }

    IEnumerator DrawArmor()
    {
        isDrawing = true;
        currentView = 1;
        ClearFields();

        ScaleBtnArmor = Vector3.one * 1.1f;
        ScaleBuildingBtnItems =
            ScaleQuestBtnItems =
            ScaleBtnAdornment =
            ScaleBtnWeapon =
            ScaleBtnItems =
            Vector3.one;

        DeleteBtn.interactable = true;
        Btn_Lock.interactable = true;

        int count = 0;
        // Helmets come first, then armors continue from the same count, so both share one grid.
        foreach (EquipInstance_Helmet i in EquipSystem.Helmets)
        {
            if (i.LinkID == 0) continue;
            DrawField(count).DrawEquip(i);
            count++;
            yield return null;
        }
        foreach (EquipInstance_Aromr i in EquipSystem.Armors)
        {
            if (i.LinkID == 0) continue;
            DrawField(count).DrawEquip(i);
            count++;
            yield return null;
        }

        yield return StartCoroutine(DrawFields());
        isDrawing = false;
    }

    IEnumerator DrawAdornment()
    {
        isDrawing = true;
        currentView = 2;
        ClearFields();

        ScaleBtnAdornment = Vector3.one * 1.1f;
        ScaleBuildingBtnItems =
            ScaleQuestBtnItems =
            ScaleBtnWeapon =
            ScaleBtnItems =
            ScaleBtnArmor =
            Vector3.one;

        DeleteBtn.interactable = true;
        Btn_Lock.interactable = true;

        int count = 0;
        foreach (EquipInstance_Adronment i in EquipSystem.Adornments)
        {
            if (i.LinkID == 0) continue;
            DrawField(count).DrawEquip(i);
            count++;
            yield return null;
        }
        // Units follow adornments in the same grid.
        foreach (EquipInstance_Unit i in EquipSystem.Units)
        {
            if (i.LinkID == 0) continue;
            DrawField(count).DrawEquip(i);
            count++;
            yield return null;
        }
        yield return StartCoroutine(DrawFields());
        isDrawing = false;
    }

    IEnumerator DrawItems()
    {
        isDrawing = true;
        currentView = 3;
        ClearFields();

        ScaleBtnItems = Vector3.one * 1.1f;
        ScaleBuildingBtnItems =
            ScaleQuestBtnItems =
            ScaleBtnAdornment =
            ScaleBtnWeapon =
            ScaleBtnArmor =
            Vector3.one;

        DeleteBtn.interactable = true;
        Btn_Lock.interactable = false;

        int count = 0;
        // Items have no LinkID check; each one gets a field.
        foreach (ItemInstance i in ItemSystem.Items)
        {
            DrawField(count).DrawItem(i);
            count++;
            yield return null;
        }
        yield return StartCoroutine(DrawFields());
        isDrawing = false;
    }

    IEnumerator DrawQuestItem()
    {
        isDrawing = true;
        currentView = 4;
        ClearFields();

        ScaleQuestBtnItems = Vector3.one * 1.1f;
        ScaleBuildingBtnItems =
            ScaleBtnItems =
            ScaleBtnAdornment =
            ScaleBtnWeapon =
            ScaleBtnArmor =
            Vector3.one;

        DeleteBtn.interactable = false;
        Btn_Lock.interactable = false;

        int count = 0;
        foreach (ItemInstance i in ItemSystem.QuestItem)
        {
            DrawField(count).DrawItem(i);
            count++;
            yield return null;
        }
        yield return StartCoroutine(DrawFields());
        isDrawing = false;
    }

    IEnumerator DrawBuildShell()
    {
        isDrawing = true;
        currentView = 5;
        ClearFields();

        ScaleBuildingBtnItems = Vector3.one * 1.1f;
        ScaleQuestBtnItems =
            ScaleBtnItems =
            ScaleBtnAdornment =
            ScaleBtnWeapon =
            ScaleBtnArmor =
            Vector3.one;

        DeleteBtn.interactable = false;
        Btn_Lock.interactable = false;

        int count = 0;
        // Shells use DrawBuild, which sets no selection or lock state.
        foreach (Data_BuildingShell i in BuildingSystem.UnlockShells)
        {
            DrawField(count).DrawBuild(i);
            count++;
            yield return null;
        }
        yield return StartCoroutine(DrawFields());
        isDrawing = false;
    }

    IEnumerator DrawFields()
    {
        // Only tabs 0–3 are padded with empty slots up to MainData.MaxItemCount; quest items and
        // buildings show only what exists. If a tab already has that many fields, no padding is
        // added.
        if (currentView < 4)
            for (int i = Fields.Count; i < MainData.MaxItemCount; i++)
            {
                // Padding slots are created without any Draw call, so they stay empty.
                DrawField(i);
                yield return null;
            }
    }

    UI_WarehouseItemField DrawField(int fieldTag)
    {
        // Lays fields out four per row, 90 units apart, with rows going downward. For example,
        // fieldTag 6 gives x = 2, y = 1 and position (180, -90).
        float x = fieldTag % 4;
        float y = Mathf.Floor(fieldTag / 4);

        UI_WarehouseItemField result = ItemField.Create(new Vector2(90 * x, 90 * -y));
        Fields.Add(result);
        // Tells the slider to reload after each field is added.
        ItemSlider.LoadSubs();
        return result;
    }

    void ClearFields()
    {
        foreach (UI_WarehouseItemField field in Fields)
        {
            // Marks items and equipment read before their fields are destroyed, which clears their
            // new markers once they have been shown.
            if (field._item != null) field._item.Read();
            if (field._equip != null) field._equip.Read();
            Destroy(field.gameObject);
        }
        // Badges are refreshed after the read marks are set and before the list is emptied.
        UpdateNewTip();
        Fields.Clear();
    }

    public void OnButtonDown(UI_WarehouseItemField field)
    {
        // Equipment in delete mode toggles its selection only when it is deletable, and in lock
        // mode toggles its lock. Otherwise its info opens, and the slider stays off until
        // CloseItemInfo.
        if (field._equip != null)
        {
            if (isDelItem)
            {
                if (field.Deleteable)
                    field.SetSelect(!field.isSelect);
            }
            else if (isLockItem)
            {
                field.SetItemLock();
            }
            else
            {
                ItemSlider.enabled = false;
                field.Read();
                UpdateNewTip();
                ItemInfo.DisplayEquip(field._equip);
            }
        }
        else if (field._item != null)
        {
            if (isDelItem)
            {
                // Items are deleted one at a time straight away rather than selected.
                if (field._item.Link.deleteable)
                    StartCoroutine(DelItemCoroutine(field._item));
            }
            else
            {
                ItemSlider.enabled = false;
                field.Read();
                UpdateNewTip();
                ItemInfo.DisplayItem(field._item);
            }
        }
        else if (field._building != null)
        {
            // Buildings only open their info, whatever mode is on.
            ItemSlider.enabled = false;
            ItemInfo.DisplayBuilding(field._building);
        }
    }

    /// <summary>
    /// UI_ItemConsume fills r, and the count confirmation opens with r.ConsumeNumber only if r
    /// reports isConsume. The grid is rebuilt either way, so counts reflect any removal.
    /// </summary>
    IEnumerator DelItemCoroutine(ItemInstance item)
    {
        ItemSlider.enabled = false;

        UI_ItemConsumeResult r = new UI_ItemConsumeResult();
        yield return StartCoroutine(UI_ItemConsume.main.StartItemConsume(r, item));

        if (r.isConsume)
        {
            DelCheck.gameObject.SetActive(true);
            yield return StartCoroutine(DelCheck.CheckDelItem(item, r.ConsumeNumber));
            yield return null;
            DelCheck.gameObject.SetActive(false);
        }

        ItemSlider.enabled = true;
        ReDraw();
    }

    IEnumerator DelEquipCorotine()
    {
        ItemSlider.enabled = false;

        DelCheck.gameObject.SetActive(true);
        yield return StartCoroutine(DelCheck.CheckDelEquip(SelectFields));
        // Waits one frame after the check ends before hiding it.
        yield return null;
        DelCheck.gameObject.SetActive(false);

        ItemSlider.enabled = true;
        ReDraw();
    }

    void SetDelFunction(bool enable)
    {
        isDelItem = enable;

        // While delete mode is on, the tabs, lock and back buttons are disabled, so the mode can
        // only be left through DelItem.
        Btn_Quest.interactable =
        Btn_Items.interactable =
        Btn_Build.interactable =
        Btn_Armor.interactable =
        Btn_Weapon.interactable =
        Btn_Adronment.interactable =
        Btn_Lock.interactable = !enable;

        // The back buttons follow the same rule as the tabs.
        SetBackEnable(!enable);

        foreach (UI_WarehouseItemField i in Fields)
            i.DisplayDeleteable(enable);
    }

    void SetLockFunction(bool enable)
    {
        isLockItem = enable;

        // Mirrors SetDelFunction but disables the delete button instead of lock, so both modes are
        // never on together.
        Btn_Quest.interactable =
        Btn_Items.interactable =
        Btn_Build.interactable =
        Btn_Armor.interactable =
        Btn_Weapon.interactable =
        Btn_Adronment.interactable =
        Btn_Del.interactable = !enable;

        SetBackEnable(!enable);

        foreach (UI_WarehouseItemField i in Fields)
            i.DisplayItemLock(enable);
    }

    public void DelItem()
    {
        // The first press enters delete mode. The next press starts deleting the selection, if
        // there is one, and leaves the mode; SelectFields is read before SetDelFunction runs.
        if (isDelItem && SelectFields.Count > 0)
            StartCoroutine(DelEquipCorotine());

        SetDelFunction(!isDelItem);
    }

    public void Btn_StartLock()
    {
        // Each press toggles lock mode.
        SetLockFunction(!isLockItem);
    }

    void UpdateNewTip()
    {
        // Every UI_WarehouseTagUpdateTip under this screen recomputes its state.
        foreach (UI_WarehouseTagUpdateTip newTip in this.GetComponentsInChildren<UI_WarehouseTagUpdateTip>())
        {
            newTip.UpdateState();
        }
    }

    public void CloseItemInfo()
    {
        // Re-enables the slider that OnButtonDown turned off while info was shown.
        ItemSlider.enabled = true;
    }

    /// <summary>
    /// True when either the item system or the equipment system reports something new.
    /// </summary>
    public static bool AnyItemIsNew
    {
        get
        {
            if (ItemSystem.AnyItemIsNew)
                return true;
            return EquipSystem.AnyEquipIsNew;
        }
    }

    public void Btn_Close()
    {
        // Saving on close covers the read marks, locks and deletions changed on this screen.
        BackPev();
        MainData.SaveXml();
    }
}
