/*
 * Fills and shows the detail panel for an item or a piece of equipment opened by a long press.
 * DisplayEquip and DisplayItem set the name, icon, description, star and count, and grow the
 * description text to its preferred height for the scrolling slider. The lock toggle appears only
 * for equipment that came with an inventory slot, and SetEquipLock flips that lock and refreshes
 * both the panel and the slot.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_ItemFullInfo : MonoBehaviour {

    public Text ItemName;
    public Image Icon;
    public Text ItemInfo;
    public RectTransform ArrowUp;
    public RectTransform ArrowDown;

    public RectTransform ItemInfoMask;

    public Text Count;

    public List<GameObject> StarList = new List<GameObject>();
    //道具描述可移动
    public Vector2 TextOffest = Vector2.zero;

    public Camera uiCam;

    public UI_Slider TextSlider;

    public Image LockIcon;
    EquipInstance _equip;
    UI_ItemFullFieldMyItem _field;


    float ItemInfoHeight
    {
        get 
        { 
            return ItemInfo.GetComponent<RectTransform>().sizeDelta.y; 
        }
    }
    float ItemInfoMaskHeight
    {
         get 
        { 
            return ItemInfoMask.sizeDelta.y; 
        }
    }

    public void DisplayEquip(EquipInstance equip, UI_ItemFullFieldMyItem field)
    {
        // Keeps the equipment and slot for SetEquipLock; a null slot means the equipment came from
        // the trash grid.
        _equip = equip; 
        _field = field;
        TextOffest = Vector2.zero;
        gameObject.SetActive(true);
        ItemName.text = equip.ItemName;
        if (Icon != null)
        {
            Icon.sprite = equip.Icon;
        }
        
        SetTextInfo(equip.CompleteInformation);
        SetStar(equip.Star);
        if (Count != null)
        {
            // Level 5 or more shows "Max" in yellow, levels 1 to 4 show "+n" in white, and level 0
            // shows an empty label.
            if (equip.Level >= 5)
            {
                Count.text = "Max";
                Count.color = Color.yellow;
            }
            else if (equip.Level > 0)
            {
                Count.text = "+" + equip.Level;
                Count.color = Color.white;
            }
            else
            {
                Count.text = string.Empty;
            }
        }

        if (_field != null)
        {
            LockIcon.gameObject.SetActive(true);
            // Full opacity marks locked equipment, and half opacity marks unlocked equipment.
            LockIcon.color = _equip.Lock ? Color.white : new Color(1,1,1,0.5f);
        } 
        else
        {
            LockIcon.gameObject.SetActive(false);
        }
    }
    //上锁解锁
    public void SetEquipLock()
    {
        // Items and trash equipment have no slot, so their lock cannot be toggled here.
        if (_equip == null || _field == null)
        {
            return;
        }
        _equip.Lock = !_equip.Lock;
        _field.DrawLock();
        LockIcon.color = _equip.Lock ? Color.white : new Color(1,1,1,0.5f);
    }

    public void DisplayItem(ItemInstance item)
    {
        _equip = null; 
        _field = null;
        gameObject.SetActive(true);
        ItemName.text = item.Link.ItemName;
        if (Icon != null)
        {
            Icon.sprite = item.Link.DisplayIcon;
        }
        
        SetTextInfo(item.Link.ItemInfo);
        SetStar(item.Link.Star);
        if (Count != null)
        {
            // Shows the inventory total for this item ID from ItemSystem.ItemCount, not this
            // instance's own count.
            Count.text = ItemSystem.ItemCount(item.Link.ID) + string.Empty;
        } 

        LockIcon.gameObject.SetActive(false);
    }

    void SetTextInfo(string text)
    {
        ItemInfo.text = text;
        RectTransform textTrs = ItemInfo.GetComponent<RectTransform>();
        Vector2 size = textTrs.sizeDelta;

        // The text box grows to fit the whole description, and the new height is passed to the
        // slider.
        size.y = ItemInfo.preferredHeight;
        textTrs.sizeDelta = size;

        //数据更新
        TextSlider.LoadSubs(size.y);
    }
    
    void SetStar(int count)
    {
        foreach (var i in StarList)
        {
            i.SetActive(false);
        }
        if (count == 0)
        {
            return ;
        }
        // Only the star at index count - 1 is shown; for example, 3 shows StarList[2]. count must
        // be between 0 and StarList.Count, or the index is out of range.
        StarList[count - 1].SetActive(true);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    public void Clear()
    {
        SetStar(0);
        ItemInfo.text = ItemName.text = string.Empty;
    }
}
