/*
 * Shows a grid of the mission items the player holds, lets one be picked, and hands the pick back
 * to the altar screen. Display gathers each distinct Data_ItemMission, first from
 * ItemSystem.QuestItem and then from ItemSystem.Items, into dic with its count. It clones the Btn
 * template once per entry and preselects the first quest item found. Each button calls OnBtnDown,
 * which sets SelectItem and refreshes the info panel through UpdateInfo. Btn_SelectItemOK closes
 * the view and passes SelectItem, which may be null, to the parent.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UI_StageSelectAltarItemSelect : MonoBehaviour
{

	public UI_StageSelectAltarItemSelectButton Btn;
	public UI_Slider Slider;
    public GameObject View_DisplayItemInfo;
    public GameObject View_NoneSelectItem;

    public Text ItemTitle;
    public Text MapInfo;
    public Image ItemImage;
    public UI_Slider TextSlider;
    public Image MapCard;
    public GameObject BaseImage;

	private UI_StageSelectAltar Parent;
	private Data_ItemMission SelectItem;

    //暫存按鈕之下的道具數量。
    private Dictionary<Data_ItemMission, int> dic = new Dictionary<Data_ItemMission, int>();

	private List<GameObject> Btns = new List<GameObject>();
	
	public void Display(UI_StageSelectAltar parent)
	{
        // Cleared first so UpdateInfo shows the no-selection view unless a quest item is
        // preselected at the end.
        SelectItem = null;
        
		gameObject.SetActive(true);
		ClearBtns();
        dic.Clear();

		Parent = parent;

        //讀取進度道具
        Data_ItemMission QuestItem = null;

        foreach (ItemInstance i in ItemSystem.QuestItem)
        {
            // The exact type must match, so subclasses of Data_ItemMission are skipped.
            if (i.Link.GetType() == typeof(Data_ItemMission))
            {
                Data_ItemMission item = (Data_ItemMission)i.Link;

                // An item held as several instances gets one entry, counted by ItemCount on its ID
                // rather than per instance.
                if (!dic.ContainsKey(item))
                {
                    dic[item] = ItemSystem.ItemCount(item.ID);

                    // Only the first quest item found is kept, and it becomes the default
                    // selection.
                    if (QuestItem == null)
                    {
                        QuestItem = item;
                    }
                }
            }
        }

        //讀取任務道具
        foreach (ItemInstance i in ItemSystem.Items)
		{
            if (i.Link.GetType() == typeof(Data_ItemMission))
            {
                Data_ItemMission item = (Data_ItemMission)i.Link;
                
                if (!dic.ContainsKey(item))
                {
                    dic[item] = ItemSystem.ItemCount(item.ID);
                }
            }
		}

        int itemIndex = 0;

        //繪製選項
        foreach(KeyValuePair<Data_ItemMission, int> i in dic)
        {
            GameObject star = Instantiate(Btn.gameObject);
            RectTransform rect = star.GetComponent<RectTransform>();
            UI_StageSelectAltarItemSelectButton instance
                = star.GetComponent<UI_StageSelectAltarItemSelectButton>();

            rect.SetParent(Btn.transform.parent);
            rect.localScale = Vector3.one;
            // The grid has four columns at 70 units spacing: index 5 gives x = 1 and y = 1, so the
            // button sits at (70, -70).
            float x = (float)itemIndex % 4;
            float y = Mathf.Floor((float)itemIndex / 4);

            rect.anchoredPosition = new Vector2(70 * x, 70 * -y);
            Btns.Add(star);
            star.SetActive(true);
            // The count becomes a string by concatenating it with an empty string.
            instance.Set(this, i.Key, i.Value + string.Empty);
            itemIndex++;
        }

		// The slider reloads after every button exists, so it sees the new content.
		Slider.LoadSubs();
        UpdateInfo();

        // BaseImage shows only when no mission items were found.
        BaseImage.SetActive(dic.Count == 0);

        //如果有進度道具的話...
        if(QuestItem != null)
        {
            OnBtnDown(QuestItem);
        }
	}

	private void ClearBtns()
	{
		foreach (GameObject i in Btns)
		{
			Destroy(i);
		}

		Btns.Clear();
	}

	public void Close()
	{
		gameObject.SetActive(false);
	}

    public void OnBtnDown(Data_ItemMission item)
    {
        SelectItem = item;

        #region 地圖圖片的自動更換
        MapCard.sprite = item.DisplayMapCard;
        // Alpha drops to zero at once and then fades to full over half a second, so each new card
        // fades in.
        MapCard.CrossFadeAlpha(0, 0, false);
        MapCard.CrossFadeAlpha(1, 0.5f, false);
        #endregion

        UpdateInfo();
    }

    public void Btn_SelectItemOK()
    {
        Close();
        // Parent is only set in Display, so Display must have run before this is clicked.
        Parent.OnItemSelect(SelectItem);
    }

    /// <summary>
    /// 更新介面資訊
    /// </summary>
    private void UpdateInfo()
    {
        bool display = SelectItem != null;
        DisplayItemInfo(display);

        if(display)
        {
            ItemTitle.text = SelectItem.ItemName;
            MapInfo.text = SelectItem.ItemInfo;
            // The text box height is set to preferredHeight so TextSlider covers the whole
            // description.
            Vector2 mapRectSize = MapInfo.rectTransform.sizeDelta;
            mapRectSize.y = MapInfo.preferredHeight;
            MapInfo.rectTransform.sizeDelta = mapRectSize;
            TextSlider.LoadSubs(mapRectSize.y);
            ItemImage.sprite = SelectItem.DisplayIcon;
        }
    }

    //依照是否有介面顯示切換兩介面的開啟狀況。
    private void DisplayItemInfo(bool display)
    {
        View_DisplayItemInfo.SetActive(display);
        // Because this reads activeInHierarchy, the none view also shows when the info view sits
        // under an inactive parent.
        View_NoneSelectItem.SetActive(!View_DisplayItemInfo.activeInHierarchy);
    }
}
