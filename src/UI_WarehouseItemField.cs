/*
 * Serves as one warehouse grid slot: a template that clones itself, then shows an item, a piece of
 * equipment or a building shell, and carries its selection, lock and delete markers. UI_Warehouse
 * creates and fills slots, and calls the display methods when delete or lock mode changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_WarehouseItemField : MonoBehaviour
{
    public Image Icon;
    public Image NewTip;
    public Text Count;
    public Image UndeleableTip;
    public Image UndeleableTip_Small;
    public Vector2 InitPos;

    public ItemInstance _item;
    public EquipInstance _equip;
    public Data_BuildingShell _building;

    public GameObject Cown;

    public GameObject SelectTip;
    /// <summary>
    /// Not serialized, so a clone made by Instantiate starts unselected.
    /// </summary>
    [System.NonSerialized]
    public bool isSelect;

    public UI_WarehouseItemField Create(Vector2 pos)
    {
        // The clone goes under the template's parent, with its scale reset to 1 and InitPos
        // holding its grid position.
        GameObject clone = Instantiate(this.gameObject) as GameObject;
        clone.SetActive(true);
        clone.transform.SetParent(this.transform.parent);
        clone.GetComponent<RectTransform>().localScale = Vector3.one;
        clone.GetComponent<RectTransform>().anchoredPosition = pos;
        UI_WarehouseItemField field = clone.GetComponent<UI_WarehouseItemField>();
        field.InitPos = pos;
        return field;
    }

    public void SetSelect(bool _isSelect)
    {
        SelectTip.SetActive(_isSelect);
        isSelect = _isSelect;
    }

    public void DrawEquip(EquipInstance equip)
    {
        Icon.sprite = equip.Icon;
        NewTip.enabled = !equip.isRead;
        Icon.enabled = true;

        _equip = equip;
        Cown.SetActive(_equip.isGemItem);

        SetSelect(false);
        DisplayItemLock(false);

        DrawCount(true);
    }

    public void DisplayDeleteable(bool dis)
    {
        if (dis)
        {
            // In delete mode the large tip marks slots that cannot be deleted; outside it, the
            // small tip marks locked equipment.
            UndeleableTip.enabled = !Deleteable;
        }
        else
        {
            UndeleableTip.enabled = false;
        }
        if (_equip != null)
            UndeleableTip_Small.enabled = !dis && _equip.Lock;
    }

    public void DisplayItemLock(bool dis)
    {
        if (_equip != null)
        {
            UndeleableTip_Small.enabled = !dis && _equip.Lock;
            // In lock mode the large tip shows on locked equipment; outside it, the small tip
            // does.
            UndeleableTip.enabled = _equip.Lock && dis;
        }
        else
        {
            UndeleableTip.enabled = false;
        }
    }

    public void SetItemLock()
    {
        if (_equip == null)
            return;
        _equip.Lock = !_equip.Lock;
        // Toggles the lock and updates the large tip at once, matching the lock-mode display.
        UndeleableTip.enabled = _equip.Lock;
    }

    public bool Deleteable
    {
        get
        {
            // Items follow their data's deleteable flag and equipment its own Deleteable;
            // buildings and empty slots are never deletable.
            if(_item != null)
                return _item.Link.deleteable;
            if (_equip != null)
                return _equip.Deleteable;
            return false;
        }
    }

    void DrawCount(bool isDraw)
    {
        Count.enabled = isDraw;

        if (_equip == null)
            return;

        // Level 5 shows Max in yellow, levels 1–4 show +level, and level 0 shows nothing.
        if (_equip.Level > 0)
        {
            if (_equip.Level == 5)
            {
                Count.text = "Max";
                Count.color = Color.yellow;
            }
            else
            {
                Count.text = "+" + _equip.Level;
            }
        }
        else
        {
            Count.text = string.Empty;
        }
    }

    public void DrawItem(ItemInstance item)
    {
        Icon.sprite = item.Link.DisplayIcon;
        NewTip.enabled = !item.isRead;
        Count.enabled = true;
        Count.text = item.Count + "";
        Icon.enabled = true;

        Cown.SetActive(false);

        _item = item;
    }

    public void DrawBuild(Data_BuildingShell shell)
    {
        Icon.sprite = shell.BuildIcon;
        NewTip.enabled = false;
        Count.enabled = true;
        // Shows the shell ID modulo 100, so 1203 gives 3.
        Count.text = "" + shell.ID % 100;
        Icon.enabled = true;

        _building = shell;
    }

    public void Read()
    {
        // Marks the underlying entry read and hides the new marker at once.
        if (_item != null) _item.Read();
        if (_equip != null) _equip.Read();

        NewTip.enabled = false;
    }
}
