/*
 * Two troop-book components. The first is a detail panel: it formats stats, sizes its scrollable
 * text blocks to their content, and places a copy of the unit model in a display area. The second
 * is a button template that clones itself for each troop and fills the clone from the troop's
 * data.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_TroopBook_DisplayTroop : MonoBehaviour
{
    public Text TroopName;
    public Text TroopValue;
    public Text TroopInfo;
    public Text TroopSkill;
    public RectTransform DisplayUnitArea;
    public UI_Slider InfoSlider;
    public UI_Slider SkillSlider;

    GameObject Skin;
    UI_TroopBook Parent;

    public void Display(Data_Unit troop, UI_TroopBook parent)
    {
        Parent = parent;

        TroopName.text = troop.ClassName;

        //數值
        string txt = RichText.Color(CommonWords.Value_HP + ": ", RichTextColor.yellow) + troop.HP + "\n";
        txt += RichText.Color(CommonWords.Value_Dmg + ": ", RichTextColor.yellow) + troop.Atk.DamageString + "\n";
        // Def is a fraction: 0.1234 × 1000 rounds to 123, and dividing by 10 gives "12.3%".
        txt += RichText.Color(CommonWords.Value_Def + ": ", RichTextColor.yellow) + Mathf.Round(troop.Def * 1000) / 10 + "%";
        TroopValue.text = txt;

        //介紹
        TroopInfo.text = troop.ClassInfo;

        // The text height is set to its preferred height so the slider gets the real content
        // length to scroll.
        Vector2 size = TroopInfo.rectTransform.sizeDelta;
        size.y = TroopInfo.preferredHeight;
        TroopInfo.rectTransform.sizeDelta = size;
        InfoSlider.LoadSubs(size.y);

        //技能介紹
        TroopSkill.text = troop.SkillInfo;
        size = TroopSkill.rectTransform.sizeDelta;
        size.y = TroopSkill.preferredHeight;
        TroopSkill.rectTransform.sizeDelta = size;
        SkillSlider.LoadSubs(size.y);

        //3D 顯示生成
        CreateUnitDisplay(troop.BaseType);

        gameObject.SetActive(true);
    }

    public void CreateUnitDisplay(AllyUnit troop)
    {
        // Each call adds a new model copy, and only Hide destroys it, so call Hide before showing
        // another troop.
        Skin = Instantiate(troop.gameObject);
        Skin.GetComponent<Projection>().enabled = false;
        Transform[] tras = Skin.GetComponentsInChildren<Transform>();
        // GetComponentsInChildren also returns the root, so the whole model is moved to the layer.
        foreach (Transform t in tras) t.gameObject.layer = 12; //Create in Troopbook view port layer
        Skin.transform.SetParent(DisplayUnitArea);
        Skin.transform.localPosition = Vector3.zero;
    }

    public void Hide()
    {
        if (Skin != null) Destroy(Skin);
        gameObject.SetActive(false);
        // Tells the parent book that the panel closed, after the model has been removed.
        Parent.OnDisplayTroopColse();
    }
}

public class UI_TroopBook_TroopBtn : MonoBehaviour
{
    public Image TroopIcon;
    public Text TroopName;
    public Text TroopCount;
    [System.NonSerialized]
    public Data_Unit Troop;

    /// <summary>
    /// This object acts as the template: the clone is put under the same parent at pos, and the
    /// clone's component is returned, not this one.
    /// </summary>
    public UI_TroopBook_TroopBtn Draw(Data_Unit troop, Vector2 pos)
    {
        GameObject btn = Instantiate(gameObject);
        RectTransform rect = btn.GetComponent<RectTransform>();
        rect.SetParent(this.transform.parent);
        rect.localScale = Vector3.one;
        rect.anchoredPosition = pos;

        UI_TroopBook_TroopBtn book = btn.GetComponent<UI_TroopBook_TroopBtn>();
        book.SetBook(troop);
        return book;
    }
    private void SetBook(Data_Unit troop)
    {
        this.Troop = troop;
        TroopIcon.sprite = troop.BattleIcon;
        TroopName.text = troop.ClassName;
        TroopCount.text = "Lv." + troop.TroopLevel;
        gameObject.SetActive(true);
    }

}
