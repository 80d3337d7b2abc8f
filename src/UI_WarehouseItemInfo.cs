/*
 * Shows a detail panel for a chosen equipment, item or building shell: name, icon, star level, a
 * count label and a description scrolled by dragging inside a mask. Each Display method resets the
 * scroll, fills the panel, sizes the text to its preferred height and starts DragEvent, which
 * turns drags into TextOffest. Update clamps that offset against the text and mask heights, moves
 * the text and shows bobbing arrows. Close hides the panel, which stops its coroutines, and tells
 * the warehouse to re-enable its slider.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class UI_WarehouseItemInfo : MonoBehaviour
{
    public Text ItemName;
    public Image Icon;
    public Text ItemInfo;
    public List<GameObject> StarList = new List<GameObject>();

    public RectTransform ArrowUp;
    public RectTransform ArrowDown;
    public RectTransform ItemInfoMask;

    public UI_Warehouse pev;

    public Vector2 TextOffest = Vector2.zero;
    public Text Count;
    public Camera uiCam;

    public GameObject Crown;

    bool isDragHit;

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

    public void DisplayEquip(EquipInstance equip)
    {
        // Starts at the top of the description.
        TextOffest = Vector2.zero;
        gameObject.SetActive(true);

        ItemName.text = equip.ItemName;
        if (Icon != null)
            Icon.sprite = equip.Icon;
        SetTextInfo(equip.CompleteInformation);
        SetStar(equip.Star);
        StartCoroutine(DragEvent());

        if (Crown != null)
            Crown.SetActive(equip.isGemItem);

        if (Count != null)
        {
            // Level 5 or more shows Max in yellow; levels 1–4 show +level in white.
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
    }

    public void DisplayItem(ItemInstance item)
    {
        TextOffest = Vector2.zero;
        gameObject.SetActive(true);

        ItemName.text = item.Link.ItemName;
        if (Icon != null)
            Icon.sprite = item.Link.DisplayIcon;
        SetTextInfo(item.Link.ItemInfo + "\n");
        SetStar(item.Link.Star);
        StartCoroutine(DragEvent());

        if (Crown != null)
            Crown.SetActive(false);

        if (Count != null)
            Count.text = ItemSystem.ItemCount(item.Link.ID) + "";
    }

    public void DisplayBuilding(Data_BuildingShell building)
    {
        TextOffest = Vector2.zero;
        gameObject.SetActive(true);

        ItemName.text = building.NameData;
        if (Icon != null)
            Icon.sprite = building.BuildIcon;
        // The building's function text is appended in yellow below its description.
        SetTextInfo(building.InfoData + "\n" + RichText.Color(building.FunctionData, RichTextColor.yellow));
        SetStar(building.Star);
        StartCoroutine(DragEvent());

        if (Crown != null)
            Crown.SetActive(false);

        if (Count != null)
            Count.text = building.ID % 100 + "";
    }

    void SetTextInfo(string text)
    {
        // Height is set to the text's preferred height, so Update can tell how far it overflows
        // the mask.
        ItemInfo.text = text;
        RectTransform rect = ItemInfo.GetComponent<RectTransform>();
        Vector2 size = rect.sizeDelta;
        size.y = ItemInfo.preferredHeight;
        rect.sizeDelta = size;
    }

    void SetStar(int count)
    {
        foreach (GameObject star in StarList)
            star.SetActive(false);
        // Zero hides every star, as Clear relies on; otherwise count 1 activates StarList[0].
        if (count == 0)
            return;
        StarList[count - 1].SetActive(true);
    }

    public void Close()
    {
        gameObject.SetActive(false);
        pev.CloseItemInfo();
    }

    IEnumerator DragEvent()
    {
        Vector2 PevPos = Vector2.zero;
        while (true)
        {
            Vector2 mousePos = Input.mousePosition;
            if (Input.GetMouseButtonDown(0))
            {
                PevPos = mousePos;
                // A drag only scrolls if the press began inside the mask; movement that starts
                // elsewhere is ignored until release.
                if (RectTransformUtility.RectangleContainsScreenPoint(ItemInfoMask, Input.mousePosition, uiCam))
                {
                    isDragHit = true;
                }
            }
            else if (Input.GetMouseButtonUp(0))
            {
                isDragHit = false;
            }
            if (Input.GetMouseButton(0) && isDragHit)
            {
                Drag(mousePos - PevPos);
                // Deltas are per frame, since PevPos follows the pointer.
                PevPos = mousePos;
            }
            yield return null;
        }
    }

    void Drag(Vector2 diff)
    {
        // Converts a screen pixel delta into UI units. With UiViewScale.y 720 on a 1440-pixel
        // screen, a 20-pixel upward drag adds 10 and moves the text up.
        TextOffest.y += diff.y * (ViewInfo.UiViewScale.y / Screen.height);
    }

    float time = 0f;
    void Update()
    {

        time += Time.deltaTime;

        float MinY = 0;
        float MaxY = 0;

        // The scroll range runs from 0 to the overflow: a 500-high text in a 300-high mask can
        // move up to 200, and text that fits is pinned at 0.
        if (ItemInfoHeight > ItemInfoMaskHeight)
        {
            MaxY = ItemInfoHeight - ItemInfoMaskHeight;
            TextOffest.y = Mathf.Clamp(TextOffest.y, MinY, MaxY);
        }
        else
        {
            TextOffest.y = 0;
        }
        ItemInfo.GetComponent<RectTransform>().anchoredPosition = TextOffest;

        // The down arrow hides at the bottom and the up arrow at the top; when the text fits, both
        // hide because MinY and MaxY are both 0.
        ArrowDown.gameObject.SetActive(TextOffest.y != MaxY);
        ArrowUp.gameObject.SetActive(TextOffest.y != MinY);

        if (ArrowDown.gameObject.activeInHierarchy)
            ArrowDown.anchoredPosition = (Vector2.down*90) + Vector2.down*(Mathf.Sin(time*Mathf.PI) + 1)/2 * 5;
        if (ArrowUp.gameObject.activeInHierarchy)
            ArrowUp.anchoredPosition = (Vector2.up*90) + Vector2.up*(Mathf.Sin(time*Mathf.PI) + 1) / 2 * 5;
    }

    public void Clear()
    {
        SetStar(0);
        ItemName.text = ItemInfo.text = string.Empty;
    }
}
