/*
 * One cell in the equipment grid. A hidden template instance clones itself through Create for each
 * item, fills in the icon, level text and crown, and highlights the cell whose item shares AutoID
 * with the slot's current item. Clicking a cell passes its item back to the selection view, which
 * clears all highlights before this cell highlights itself.
 */
using UnityEngine;

using UnityEngine.UI;

public class UI_HeroEquipSelectField : MonoBehaviour {

    public Image Icon;
    public Image Base;

    public Sprite Select_icon;
    public Sprite Unselect_icon;

    public Text Level;

    public GameObject Crown;

    EquipInstance equip;

    UI_HeroEquipSelect parent;
    
    public UI_HeroEquipSelectField Create(Vector2 pos, EquipInstance e,UI_HeroEquipSelect p)
    {

        // The clone is placed under the template's parent, so it shares the template's layout
        // space.
        GameObject obj = GameObject.Instantiate(this.gameObject);
        RectTransform rect = obj.GetComponent<RectTransform>();
        
        rect.SetParent(this.transform.parent);
        rect.localScale = Vector3.one;

        rect.anchoredPosition = pos;
        

        UI_HeroEquipSelectField field = obj.GetComponent<UI_HeroEquipSelectField>();

        field.Icon.sprite = e.Icon;
        field.Icon.color = field.Icon.sprite == null ? Color.clear : Color.white;
        field.equip = e;
        field.parent = p;

        field.Level.text = e.LevelString;
        field.Crown.SetActive(e.isGemItem);


        obj.SetActive(true);


        Base.sprite = Unselect_icon;
        if (e.AutoID == p.currentEquip.AutoID)
        {
            field.Base.sprite = Select_icon;
        }

        return field;
    }



    public void CancelSelect()
    {
        Base.sprite = Unselect_icon;
    }


    public void OnBtnDown()
    {
        parent.SelectEquip(equip, GetComponent<RectTransform>());
        Base.sprite = Select_icon;
    }
}
