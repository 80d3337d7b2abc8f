/*
 * Fills one cell of the equipment picker with its icon, level label, exp bar, crown and equipped
 * marker. A press sends the stored item back to the owning UI_SmithyEquipSelect.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_SmithyEquipSelectButton : MonoBehaviour
{
    public Image texture;
    public Text text;
    public UIValueBar valueBar;
    public GameObject isEquip;
    public GameObject Crowm;
    UI_SmithyEquipSelect Parent;
    EquipInstance Equip;

    public void Set(UI_SmithyEquipSelect parent, EquipInstance equip)
    {
        texture.sprite = equip.Icon;
        // Level 5 or above shows "Max", levels 1 to 4 show "+n" (3 gives "+3"), and level 0 or
        // below shows nothing.
        text.text = equip.Level >= 5 ? "Max" : (equip.Level > 0 ? "+" + equip.Level : string.Empty);
        Parent = parent;
        Equip = equip;
        Crowm.SetActive(Equip.isGemItem);

        valueBar.Slider = equip.ExpRate;
        isEquip.SetActive(equip.isEquiping);
    }
    public void BtnDown()
    {
        Parent.OnBtnDown(Equip);
    }
}
