/*
 * One cell in the item-select grid: Set shows the item icon and count and stores the owner and
 * item, and BtnDown forwards that item to the owner's OnBtnDown.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_StageSelectAltarItemSelectButton : MonoBehaviour
{

    public Image texture;
    public Text text;

	private UI_StageSelectAltarItemSelect Parent;
	private Data_ItemMission Item;

	public void Set(UI_StageSelectAltarItemSelect parent, Data_ItemMission item, string count)
	{
        texture.sprite = item.DisplayIcon;
		text.text = count;
		Parent = parent;
		Item = item;
	}

	public void BtnDown()
	{
		Parent.OnBtnDown(Item);
	}
}
