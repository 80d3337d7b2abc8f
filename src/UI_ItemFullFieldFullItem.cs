/*
 * Shows one trash entry as a cell of the trash grid and hands it back to UI_ItemFull when
 * activated. Create clones the template this script sits on, SetTrash fills its icon and label,
 * and Update turns a still press held over the cell into an info-panel request.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_ItemFullFieldFullItem : MonoBehaviour {

    UI_ItemFull Parent;

    public Image Icon;
    public Text Count;
    public GameObject crown;
    public UI_ItemFull.TrashObject trash;

    Camera cam;
    RectTransform trs;

    float TouchTime = 0;
    Vector2 startPos;
    bool LongHit;
    /// <summary>
    /// The clone is placed under the template's parent and gets the view's UiLayer camera, which
    /// isMouseIn uses for pointer hit tests.
    /// </summary>
    public UI_ItemFullFieldFullItem Create(Vector2 pos, UI_ItemFull.TrashObject trash, UI_ItemFull parent)
    {
        GameObject obj = Instantiate(gameObject);
        obj.SetActive(true);
        obj.transform.SetParent(transform.parent);

        UI_ItemFullFieldFullItem field = obj.GetComponent<UI_ItemFullFieldFullItem>();
        field.Parent = parent;
        field.SetTrash(pos, trash);
        field.cam = parent.UiLayer;
        return field;
    }
    public void SetTrash(Vector2 pos, UI_ItemFull.TrashObject t)
    {
        trs = transform as RectTransform;
        trs.localScale = Vector3.one;
        trs.anchoredPosition = pos;

        // Items show their stack count; equipment shows its level string, plus a crown when it is
        // a gem item.
        if (t.Item != null)
        {
            Icon.sprite = t.Item.Link.DisplayIcon;
            Count.text = t.Item.Count + string.Empty;
            crown.SetActive(false);
        } 
        else
        {
            Icon.sprite = t.Equip.Icon;//装备icon
            Count.text = t.Equip.LevelString;

            //道具类型判断
            crown.SetActive(t.Equip.isGemItem);
        }
        trash = t;
    }

    public void OnTrashIntoItem()
    {
        Parent.TrashToItem(this);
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
        // Every cell sees every press. A press arms LongHit, moving 15 units or more disarms it
        // until the next press, and time is counted only while armed and over this cell. For
        // example, holding still for 0.6 s passes the 0.5 s threshold and calls DisplayInfo on
        // every later frame, which the parent ignores while the panel is open.
        if (Input.GetMouseButtonDown(0))
        {
            startPos = Input.mousePosition;
            LongHit = true;
        }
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
                    if (trash.Item != null)
                    {
                        Parent.DisplayInfo(trash.Item);
                    }
                    else
                    {
                        // Trash equipment passes no slot, so the info panel hides its lock toggle.
                        Parent.DisplayInfo(trash.Equip, null);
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
