/*
 * Runs a two-grid screen: the left grid shows the player's weapons, armor, adornments or items for
 * the selected tab, and the right grid shows the entries of ItemSystem.FullItem and
 * EquipSystem.FullEquips. Clicks move an entry between the grids through ItemSystem and
 * EquipSystem, and then both grids are redrawn. Each grid is filled by a coroutine that keeps a
 * generation number and stops once a newer redraw has raised it. Left-grid fields are pooled in a
 * queue and reused, while trash fields are destroyed and recreated. A long press on either grid
 * opens the shared info panel and freezes both sliders until it closes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_ItemFull : UI_View {

    public UI_ItemFullFieldMyItem MyField;
    public UI_ItemFullFieldFullItem FullField;
    public UI_ItemFullInfo ItemInfo;
    public UI_Slider MyItemSlider;
    public UI_Slider FullItemSlider;
    public GameObject ItemFullTip;
    public GameObject EndCheck;

    /// <summary>
    /// Screen position of the latest left-button press, recorded in Update; isClick measures the
    /// current pointer against it.
    /// </summary>
    Vector2 MouseDown;

    /// <summary>
    /// Generation counters for the left grid and the trash grid. A draw coroutine keeps the value
    /// it started with and stops once a later redraw has raised the counter, so an older
    /// half-finished draw stops adding fields alongside a newer one.
    /// </summary>
    int UpdateID_My = 0;
    int UpdateID_Trash = 0;

    List<TrashObject> TrashList = new List<TrashObject>();
    public List<UI_ItemFullFieldMyItem> Fields = new List<UI_ItemFullFieldMyItem>();
    public List<UI_ItemFullFieldFullItem> FullFields = new List<UI_ItemFullFieldFullItem>();

    //道具类型 1武器 2防具 3装饰 4道具 
    int SelectType = 1;  

    /// <summary>
    /// Pool of hidden left-grid fields: ClearFields fills it, and DrawField takes from it first,
    /// creating a new instance only when it is empty.
    /// </summary>
    Queue<UI_ItemFullFieldMyItem> fieldAssets = new Queue<UI_ItemFullFieldMyItem>();

    protected override void OnEnable()
    {
        base.OnEnable();
        // Each time the view is shown, both grids are rebuilt from the systems' current lists, the
        // tip is shown and the confirmation panel starts hidden.
        ReDrawAll();
        ItemFullTip.SetActive(true);
        EndCheck.SetActive(false);
    }
    
    void ReDrawAll()
    {
        // DrawTrash reads TrashList, so it is rebuilt from scratch; without Clear every entry
        // would be listed again after each move.
        TrashList.Clear();
        LoadTrash();
        DrawMyFields(false);
        StartCoroutine(DrawTrash());
    }

    void DrawMyFields(bool isGotoStart)
    {
        // Sending the current fields back to the pool and raising the counter makes a draw still
        // running for the previous tab stop at its next check, while the new draw reuses the same
        // objects.
        ClearFields();
        UpdateID_My++;
        // SelectType 1 shows weapons, 2 helmets then armors, 3 adornments then units, and 4 items;
        // any other value leaves the grid empty.
        switch (SelectType)
        {
            case 1:StartCoroutine(DrawWeapon(UpdateID_My));break;
            case 2:StartCoroutine(DrawArmor(UpdateID_My));break;
            case 3:StartCoroutine(DrawAdornment(UpdateID_My));break;
            case 4:StartCoroutine(DrawItems(UpdateID_My));break;
            default:break;
        }
        MyItemSlider.LoadSubs();   
    }

    void LoadTrash()
    {
        foreach (var item in ItemSystem.FullItem)
        {
            TrashList.Add(new TrashObject(item));
        }
        foreach (var equip in EquipSystem.FullEquips)
        {
            TrashList.Add(new TrashObject(equip));
        }
    }

    IEnumerator DrawWeapon(int updateId)
    {
        int count = 0;
        // ToArray takes a snapshot, so the loop can yield across frames even if the weapon list
        // changes in the meantime.
        var weaponLs = EquipSystem.Weapons.ToArray();
        foreach (var i in weaponLs)
        {
            if (updateId != UpdateID_My)
            {
                break;
            }
            // Equipment with LinkID 0 is skipped and takes no grid slot.
            if (i.LinkID != 0)
            {
                DrawField(count).DrawEquip(i);
                count++;
                // The coroutine yields only when the pool is empty, so reused fields are filled in
                // the same frame while new instances are created at one per frame.
                if (fieldAssets.Count == 0)
                {
                    yield return 0;
                }
            }
        }
        // After the real entries, the grid is padded with empty fields up to
        // MainData.MaxItemCount.
        yield return StartCoroutine(DrawFields(updateId));
    }

     IEnumerator DrawItems(int updateId)
    {
        int count = 0;
        var itemLs = ItemSystem.Items.ToArray();
        foreach (var i in itemLs)
        {
            if (updateId != UpdateID_My)
            {
                break;
            }
            
            DrawField(count).DrawItem(i);
            count++;
            if (fieldAssets.Count == 0)
            {
                yield return 0;
            }       
        }
        yield return StartCoroutine(DrawFields(updateId));
    }

    IEnumerator DrawArmor(int updateId)
    {
        int count = 0;
        var HelmetLs = EquipSystem.Helmets.ToArray();
        foreach (var i in HelmetLs)
        {
            if (i.LinkID != 0)
            {
                if (updateId != UpdateID_My)
                {
                    break;
                }
                DrawField(count).DrawEquip(i);
                count++;
                if (fieldAssets.Count == 0)
                {
                    yield return 0;
                }  
            }
        }

        // Armors continue the same count, so they fill the slots right after the last helmet.
        var AromrLs = EquipSystem.Armors.ToArray();
        foreach (var i in AromrLs)
        {
            if (i.LinkID != 0)
            {
                if (updateId != UpdateID_My)
                {
                    break;
                }
                DrawField(count).DrawEquip(i);
                count++;
                if (fieldAssets.Count == 0)
                {
                    yield return 0;
                }  
            }
        }

        yield return StartCoroutine(DrawFields(updateId));
    }

    IEnumerator DrawAdornment(int updateId)
    {
        int count = 0;
        var adromentLs = EquipSystem.Adornments.ToArray();
        foreach (var i in adromentLs)
        {
            if (i.LinkID != 0)
            {
                if (updateId != UpdateID_My)
                {
                    break;
                }
                DrawField(count).DrawEquip(i);
                count++;
                if (fieldAssets.Count == 0)
                {
                    yield return 0;
                }     
            }
        }

        var unitLs = EquipSystem.Units.ToArray();
        foreach (var i in unitLs)
        {
            if (i.LinkID != 0)
            {
                if (updateId != UpdateID_My)
                {
                    break;
                }
                DrawField(count).DrawEquip(i);
                count++;
                if (fieldAssets.Count == 0)
                {
                    yield return 0;
                }   
            }
        }

        yield return StartCoroutine(DrawFields(updateId));
    }


    /// <summary>
    /// Entry of the trash grid: only one of Item and Equip is set, depending on the constructor,
    /// and callers test Item for null to tell the two kinds apart.
    /// </summary>
    public class TrashObject
    {
        public ItemInstance Item;
        public EquipInstance Equip;
        public TrashObject(ItemInstance i)
        {
            Item = i;
        }
        public TrashObject(EquipInstance e)
        {
            Equip = e;
        }
    }

    IEnumerator DrawTrash()
    {
        UpdateID_Trash++;
        int updateId = UpdateID_Trash;

        ClearTrashs();
        int Count = 0;
        TrashObject[] trash = TrashList.ToArray();
        FullItemSlider.LoadSubs();
        foreach (var i in trash)
        {
            if (updateId != UpdateID_Trash)
            {
                break;
            }
            // Two columns 90 units apart, with rows going downward. For example, Count 3 gives x =
            // 1 and y = 1, which places the field at (90, -90).
            float x = Count % 2;
            float y = Mathf.Floor(Count / 2);

            Vector2 pos = new Vector2(90 * x, 90 * -y);

            Count++;
            //生成字段
            UI_ItemFullFieldFullItem field = null;
            // Each trash field is created one frame after the previous one. The id is checked
            // again after the wait because a redraw may have started during it.
            yield return 0;
            if (updateId != UpdateID_Trash)
            {
                break;
            }
            field = FullField.Create(pos, i, this);
            FullFields.Add(field);
            FullItemSlider.LoadSubs();
        }
    }

    UI_ItemFullFieldMyItem DrawField(int fieldTag)
    {
        // Four columns 90 units apart. For example, fieldTag 5 gives x = 1 and y = floor(5/4) = 1,
        // so the field sits at (90, -90), and tag 0 sits at the origin.
        float x = fieldTag % 4;
        float y = Mathf.Floor(fieldTag / 4);

        UI_ItemFullFieldMyItem new_field = null;

        Vector2 pos = new Vector2(90 * x, 90 * -y);

        if (fieldAssets.Count <= 0)
        {
            new_field = MyField.Create(pos, this);
            MyItemSlider.LoadSubs();     
        }
        else
        {
            // A pooled field is wiped and moved before reuse, so it shows nothing from its old
            // content until DrawEquip or DrawItem fills it.
            new_field = fieldAssets.Dequeue().SetClear(pos);
            new_field.gameObject.SetActive(true);
        }

        // The order of Fields matches the grid order, and DrawFields uses its Count as the first
        // padding slot.
        Fields.Add(new_field);
        return new_field;
    }

    IEnumerator DrawFields(int updateId)
    {
        // Padding starts after the entries already drawn. For example, 7 entries with MaxItemCount
        // 20 add 13 empty fields in slots 7 to 19.
        int i = Fields.Count;
        while (i < MainData.MaxItemCount)
        {
            if (updateId != UpdateID_My)
            {
                break;
            }
            DrawField(i);
            if (fieldAssets.Count == 0)
            {
                yield return 0;
            }       
            i++;
        }    
    }

    void ClearFields()
    {
        foreach (var i in Fields)
        {
           i.gameObject.SetActive(false);
           fieldAssets.Enqueue(i);
        }
        Fields.Clear();
    }

    public void ItemToTrash(UI_ItemFullFieldMyItem field)
    {
        // isClick rejects the call when the pointer has moved 2 units or more since the press, so
        // dragging the grid does not move an entry.
        if (!isClick)
        {
            return ;
        }
        if (field._item != null)
        {
            // The item leaves the inventory, and a new ItemInstance with the same Link and count
            // goes to the trash.
            int count = field._item.Count;
            ItemSystem.Items.Remove(field._item);
            ItemSystem.AddTrash(new ItemInstance(field._item.Link, count));
        }
        else
        {
            EquipSystem.AddTrash(field._equip);
            EquipSystem.Remove(field._equip);
        }
        // Both grids are redrawn so they show the move; the left grid reuses its pooled fields.
        ReDrawAll();
    }

    public void DisplayInfo(ItemInstance item)
    {
        // A long press calls this on every frame after the threshold, and further calls are
        // ignored while the panel is open. The sliders stay disabled until CloseItemInfo.
        if (ItemInfo.gameObject.activeInHierarchy)
        {
            return;
        }
        MyItemSlider.enabled = FullItemSlider.enabled = false;
        ItemInfo.DisplayItem(item);
    }

    public void DisplayInfo(EquipInstance equip, UI_ItemFullFieldMyItem field)
    {
        if (ItemInfo.gameObject.activeInHierarchy)
        {
            return;
        }
        MyItemSlider.enabled = FullItemSlider.enabled = false;
        ItemInfo.DisplayEquip(equip, field);
    }
    

    public void CloseItemInfo()
    {
        MyItemSlider.enabled = FullItemSlider.enabled = true;
        ItemInfo.Close();
    }

    //道具返回，装备返回时，定位
    public void TrashToItem(UI_ItemFullFieldFullItem field)
    {
        if (!isClick)
        {
            return ;
        }
        if (field.trash.Item != null)
        {
            // The item tab is selected first, so the left grid switches to items even when the
            // move is then refused because the inventory is full.
            if (SelectType != 4)
            {
                Btn_SetItemType(4);
            }
            if (ItemSystem.isFull)
            {
                return ; 
            }
            int id = field.trash.Item.Link.ID;
            int count = field.trash.Item.Count;
            // Only stacks with a positive count are moved; a zero-count entry stays in the trash.
            if (count > 0)
            {
                ItemSystem.RemoveTrash(field.trash.Item);
               ItemSystem.AddItem(id, count);
            }      
        }
        else
        {
            EquipInstance equip = field.trash.Equip;
            // The fullness check takes the equipment itself, and a refusal returns before any tab
            // switch or redraw.
            if (EquipSystem.isFull(equip))
            {
                return ;
            }
            EquipSystem.RemoveTrash(equip);
            // The tab is then switched by the equipment's exact runtime type: weapons go to 1,
            // helmets and armors to 2, and adornments and units to 3. A subclass of these types
            // matches no branch and keeps the current tab.
            EquipSystem.AddEquip(equip);
            
            //1武器 2防具 3装饰 
            if (equip.GetType() == typeof(EquipInstance_Weapon))
            {
                if (SelectType != 1)
                {
                    Btn_SetItemType(1);
                }
            }
            else if (equip.GetType() == typeof(EquipInstance_Helmet))
            {
                if (SelectType != 2)
                {
                    Btn_SetItemType(2);
                }
            }
            else if (equip.GetType() == typeof(EquipInstance_Aromr))
            {
                if (SelectType != 2)
                {
                    Btn_SetItemType(2);
                }
            }
            else if (equip.GetType() == typeof(EquipInstance_Adronment))
            {
                if (SelectType != 3)
                {
                    Btn_SetItemType(3);
                }
            }
            else if (equip.GetType() == typeof(EquipInstance_Unit))
            {
                if (SelectType != 3)
                {
                    Btn_SetItemType(3);
                }
            }
        }
        ReDrawAll();
    }

    public void Btn_CloseItemFullTip()
    {
        ItemFullTip.SetActive(false);
    }

    void Update()
    {
       // Every left-button press stores its position for isClick.
       if (Input.GetMouseButtonDown(0))
       {
            MouseDown = Input.mousePosition;
       }
    }

    bool isClick
    {
        get
        {
            // A click means the pointer is less than 2 units from where the last press began.
            return Vector2.Distance(MouseDown, Input.mousePosition) < 2;
        }
    }

    /// <summary>
    /// Switches the left grid to another tab; only the left grid is redrawn, and the trash grid
    /// stays as it is.
    /// </summary>
    public void Btn_SetItemType(int type)
    {
        SelectType = type;
        DrawMyFields(true);
    }

    void ClearTrashs()
    {
        // Trash fields are destroyed rather than pooled, unlike the left grid.
        foreach (var i in FullFields)
        {
            Destroy(i.gameObject);
        }
        FullFields.Clear();
    }

    /// <summary>
    /// Asks both systems to clear their trash, then hides the view; this method moves nothing from
    /// the trash back to the inventory.
    /// </summary>
    public void Btn_CloseFullItemView()
    {
        //清空废物
        ItemSystem.ClearTrash();
        EquipSystem.ClearTrash();
        Hide();
    }
    public void Btn_OpenEndCheck()
    {
        EndCheck.SetActive(true);
    }
    public void Ben_CancelEndCheck()
    {
        EndCheck.SetActive(false);
    }
}
