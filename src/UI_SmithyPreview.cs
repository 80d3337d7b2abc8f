/*
 * Shows a before-and-after preview of an upgrade. Display stores the parent and the exp amount,
 * then fills the current and predicted level and exp bars using the equipment's GetNextLevel and
 * GetNextExpRate for that exp. Btn_Upgrade hides the panel and asks the parent to apply the same
 * stored exp.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_SmithyPreview : MonoBehaviour
{
    public Image IconCurrent;
    public Image IconUpgrade;
    public Text LvCurrent;
    public Text LvUpgrade;
    public UIValueBar ExpCurrent;
    public UIValueBar ExpUpgrade;

    UI_Smithy parent;
    int AddExp;

    public void Display(UI_Smithy p, EquipInstance equip, int exp)
    {
        parent = p;
        AddExp = exp;
        this.gameObject.SetActive(true);

        IconCurrent.sprite = IconUpgrade.sprite = equip.Icon;
        int currentLevel = equip.Level;
        int nextLevel = equip.GetNextLevel(exp);
        float current = equip.ExpRate;
        float next = equip.GetNextExpRate(exp);
        // A level of 0 or below shows no label. Level 2 shows "+2".
        if (currentLevel > 0)
        {
            LvCurrent.text = "+" + currentLevel;
        }
        else
        {
            LvCurrent.text = string.Empty;
        }
        // The predicted level follows the same rule, so an item going from 0 to 1 shows an empty
        // label next to "+1".
        if (nextLevel > 0)
        {
            LvUpgrade.text = "+" + nextLevel;
        }
        else
        {
            LvUpgrade.text = string.Empty;
        }

        ExpCurrent.Slider = current;
        ExpUpgrade.Slider = next;
        ExpCurrent.NoLerp();
        ExpUpgrade.NoLerp();
    }
    public void Btn_Cancel()
    {
        this.gameObject.SetActive(false);
    }
    public void Btn_Upgrade()
    {
        this.gameObject.SetActive(false);
        // AddExp is the value from the most recent Display call, so the upgrade matches the
        // preview that was shown.
        parent.Upgrade(AddExp);
    }
}
