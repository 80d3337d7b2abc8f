/*
 * One row in the technology list: SetTec fills the name, level, icon, progress text and bar from a
 * Data_Technology and stores the owner, and TecDown reports a click back to
 * UI_Technology.TecButtonDown.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_TechnologyItem : MonoBehaviour {

    public Text Level;
    public Text TecName;
    public Text Progress;
    public Image Icon;
    public Image Lock;
    public UIValueBar ValueBar;

    private Data_Technology Tec;
    private UI_Technology Parent;

    public void SetTec(UI_Technology parent, Data_Technology tec)
    {
        TecName.text = tec.Name;
        Level.text = "Lv." + tec.Level;
        Icon.sprite = tec.TecIcon;

        //升到滿等顯示MAX
        if (tec.isMaxLevel)
        {
            Progress.text = "Max";
            ValueBar.Slider = 1;
        }
        else
        {


            // Gem-cost technologies show the remaining ExpSurplus between two localized pieces of
            // text, and the rest show Exp/MaxExp.
            if (tec.isCostGem)
            {
                Progress.text = Language.GetText(10211, "@", 0) + tec.ExpSurplus + Language.GetText(10211, "@", 1);
            }
            else
            {
                Progress.text = "exp" + tec.Exp + "/" + tec.MaxExp;
            }
            // The bar fills to Exp/MaxExp, so 30 of 120 gives 0.25; the float casts stop the ratio
            // from truncating.
            ValueBar.Slider = (float)tec.Exp / (float)tec.MaxExp;
        }
        
        Parent = parent;
        Tec = tec;

        // The lock icon shows only while isLevelLock is set.
        Lock.enabled = tec.isLevelLock;
    }

    public void TecDown()
    {
        Parent.TecButtonDown(Tec, this);
    }
}
