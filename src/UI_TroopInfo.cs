/*
 * An info panel for one army with three tabs. Display stores the target, shows its name and opens
 * the "Value" tab. SelectTag tints the chosen tab, puts the matching text in the shared field, and
 * resizes that field so the slider can scroll the new content.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_TroopInfo : MonoBehaviour
{
    public Color TagColorEnable;
    public Color TagColorDisable;

    public Image ValueTag;
    public Image SkillTag;
    public Image InfoTag;
    public UI_Slider Slider;
    public Text InfoText;
    public Text UnitName;

    ArmyInstance Target;

    public void Display(ArmyInstance target)
    {
        Target = target;
        UnitName.text = target.Base.ClassName;
        SelectTag("Value");
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Only "Value", "Info" and "Skill" change the text. Any other name dims every tab and keeps
    /// the old text, though the resize still runs.
    /// </summary>
    public void SelectTag(string TagName)
    {
        ValueTag.color = TagName == "Value" ? TagColorEnable : TagColorDisable;
        InfoTag.color = TagName == "Info" ? TagColorEnable : TagColorDisable;
        SkillTag.color = TagName == "Skill" ? TagColorEnable : TagColorDisable;

        switch (TagName)
        {
            case "Value":
                InfoText.text = Target.ArmyInfo;
                break;

            case "Info":
                InfoText.text = Language.GetText(Target.Base.InfoKey);
                break;

            case "Skill":
                InfoText.text = Target.Base.SkillInfo;
                break;
        }

        Vector2 size = InfoText.rectTransform.sizeDelta;
        size.y = InfoText.preferredHeight;
        InfoText.rectTransform.sizeDelta = size;
        Slider.LoadSubs(size.y);
    }
}
