/*
 * Shows one slot of the player's inventory grid, holding an item, a piece of equipment or nothing.
 * UI_ItemFull creates or reuses these slots, wipes them with SetClear and fills them with
 * DrawEquip or DrawItem. The slot then sends trash requests and long-press info requests back to
 * its parent, passing itself so the info panel can redraw its lock.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_ItemFullFieldMyItem : MonoBehaviour {

    UI_ItemFull Parent;

    public Image Icon;
    public Text Count;

    public ItemInstance _item;
    public EquipInstance _equip;

    public Image Lock; 

    public GameObject Crown;

    Camera cam;
    RectTransform trs;

    float TouchTime = 0;
    Vector2 startPos;
    bool LongHit;


     /// <summary>
     /// Only the position is set here; the clone shows whatever the template shows until DrawEquip
     /// or DrawItem runs.
     /// </summary>
     public UI_ItemFullFieldMyItem Create(Vector2 pos, UI_ItemFull parent)
    {
        GameObject obj = Instantiate(gameObject);
        obj.SetActive(true);
        obj.transform.SetParent(transform.parent);

        UI_ItemFullFieldMyItem field = obj.GetComponent<UI_ItemFullFieldMyItem>();
        field.Parent = parent;
        field.cam = parent.UiLayer;
        field.trs = field.transform as RectTransform;
        field.trs.localScale = Vector3.one;
        field.trs.anchoredPosition = pos;
        return field;
    }

    //重置清空field
    //添加位移
    public UI_ItemFullFieldMyItem SetClear(Vector2 pos)
    {
        // Returns itself, so the pool can dequeue, wipe and reuse a slot in one expression.
        GetComponent<RectTransform>().anchoredPosition = pos;
        _equip = null;
        _item = null;
        Icon.enabled = false;
        Count.enabled = false;
        Lock.enabled = false;
        return this;
    }

    /// <summary>
    /// The lock is shown only for equipment that cannot be deleted; items and empty slots never
    /// show it.
    /// </summary>
    public void DrawLock()
    {
        if (_equip == null)
        {
            Lock.enabled = false;
        }
        else
        {
            Lock.enabled = !_equip.Deleteable;
        }
    }

    public void DrawEquip(EquipInstance equip)
    {
        Icon.sprite = equip.Icon;     
        Icon.enabled = true;

         //是否是宝物
        Crown.SetActive(equip.isGemItem);  

        _equip = equip; 
        _item = null;
        DrawLock();

        // For example, level 5 shows "Max" in yellow and level 3 shows "+3". Level 0 leaves the
        // label untouched, which means hidden after SetClear.
        if (equip.Level > 0)
        {
            if (equip.Level == 5)
            {
                Count.text = "Max";
                Count.color = Color.yellow;
            }
            else
            {
               Count.text = "+" + equip.Level; 
            }
            Count.enabled = true;
        }
    }

    public void DrawItem(ItemInstance item)
    {   
        _equip = null; 
        _item = item;
        
        Crown.SetActive(false);
        DrawLock();

        Icon.sprite = item.Link.DisplayIcon;
        Count.enabled = true;
        Count.text = item.Count + string.Empty;
        Icon.enabled = true;
    }

    /// <summary>
    /// Empty slots and undeletable equipment ignore the request, and the parent also requires a
    /// click without drag.
    /// </summary>
    public void OnItemIntoTrash()
    {
        if (_item != null || _equip != null)
        {
            if (_equip != null)
            {
                if (!_equip.Deleteable)
                {
                    return;
                }
            }
            Parent.ItemToTrash(this);
        }
    }
    public bool isMouseIn
    {
        get
        {
            return RectTransformUtility.RectangleContainsScreenPoint(trs, Input.mousePosition, cam);
        }
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            startPos = Input.mousePosition;
            LongHit = true;
        }
       // The long-press rule matches the trash cells: holding still (less than 15 units of
       // movement) over this slot for more than 0.5 s of unscaled time opens the info panel.
       if (Input.GetMouseButton(0))
       {
           if (Vector2.Distance(Input.mousePosition, startPos) >= 15)
           {
               LongHit = false;
           }
            if (LongHit && isMouseIn)
            {
                TouchTime += Time.unscaledDeltaTime;
                if (TouchTime > 0.5f)
                {
                    if (_item != null)
                    {
                        Parent.DisplayInfo(_item);
                    }
                    else if ( _equip != null)
                    {
                        // Passing this slot lets the panel toggle the equipment lock and redraw
                        // the lock icon here.
                        Parent.DisplayInfo(_equip, this);
                    }
                }
            }
            else
            {
                TouchTime = 0;
            }
       }
       else
       {
           TouchTime = 0;
       }
    }
}
