/*
 * Detail popup for a product that shows its name, icon and description, and turns off the store's
 * slider while open. Hide turns it back on.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 商店物品細節
/// </summary>
public class UI_HeroG_StoreGoodInfo : MonoBehaviour
{
    public Image GoodIcon;
    public Text GoodCount;
    public Text GoodInfo;
    public Text GoodName;
    public UI_Slider GoodSlider;

    private UI_HeroG_Store parent;
    public void Display(UI_HeroG_StoreGood good, UI_HeroG_Store p)
    {
        parent = p;
        GoodIcon.sprite = good.GoodTexture;
        GoodName.text = good.GoodName;
        GoodInfo.text = good.GoodInfo;
        GoodCount.enabled = false;
        // The description box height is set to the text's preferred height, so a text that needs
        // 320 units gets a 320-unit box, and the inner slider is loaded with that same height so
        // it can scroll.
        Vector2 size = GoodInfo.rectTransform.sizeDelta;
        size.y = GoodInfo.preferredHeight;
        GoodInfo.rectTransform.sizeDelta = size;
        GoodSlider.LoadSubs(size.y);
        parent.GoodSlider.enabled = false;
        gameObject.SetActive(true);
    }
    public void Hide()
    {
        parent.GoodSlider.enabled = true;
        gameObject.SetActive(false);
    }
}
