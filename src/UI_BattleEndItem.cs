/*
 * Fills one reward row with an item or equipment icon and name. It keeps the base name so that a
 * count can be appended later.
 */
using UnityEngine;
using UnityEngine.UI;
using RTS;
public class UI_BattleEndItem : MonoBehaviour {

	public Image Icon;
	public string initName;
	public Text Name;

	public void Set(Data_Item item)
	{
		Icon.sprite = item.DisplayIcon;
		// The base name is stored so that SetCount can rebuild the label from it.
		Name.text = initName = item.ItemName;
	}

	public void Set(Data_Equip equip)
	{
		Icon.sprite = equip.Icon;
		Name.text = initName = equip.BaseName;
	}

	public void SetCount(int count)
	{
		// A count of 1 or less leaves the plain name; 3 gives the base name followed by "x3".
		if (count > 1) {
			Name.text = initName + "x" + count;
		}
	}
}
