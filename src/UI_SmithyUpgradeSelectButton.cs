/*
 * Represents one material cell. Set fills the icon, level, exp bar and crown and clears the
 * highlight. BtnDown toggles the selection and its check icon, then reports to
 * UI_SmithyUpgradeSelect, which reads isSelect and Equip from here.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_SmithyUpgradeSelectButton : MonoBehaviour
{
    /// <summary>
    /// Public because the parent reads it to count and collect selections. Set does not reset it or
    /// SelectIcon, so a clone starts with the template's values.
    /// </summary>
    public bool isSelect = false;
    public Image texture;
    public Image SelectIcon;
    public Image BaseIcon;
    public Sprite Icon_Unselect;
    public Sprite Icon_Select;
    public Text text;
    public UIValueBar valueBar;
    public GameObject Crown;

    UI_SmithyUpgradeSelect Parent;


    public EquipInstance Equip;
    public void Set(UI_SmithyUpgradeSelect parent, EquipInstance equip)
    {
        texture.sprite = equip.Icon;
        // Level 0 or below shows no label, and level 4 shows "+4". Unlike the equipment picker,
        // there is no "Max" label here.
        if(equip.Level > 0)
        {
            text.text = "+" + equip.Level;
        }
        else
        {
            text.text = string.Empty;
        }
        Parent = parent;
        Equip = equip;
        valueBar.Slider = equip.ExpRate;
        Crown.SetActive(equip.isGemItem);
        DisplayCurrent(false);
    }
    public void BtnDown()
    {
        isSelect = !isSelect;
        SelectIcon.enabled = isSelect;
        Parent.OnBtnDown(this);
    }

    public void DisplayCurrent(bool dis)
    {
        // Only the frame sprite changes here. The selection state itself is not touched.
        BaseIcon.sprite = dis ? Icon_Select : Icon_Unselect;
    }
}
