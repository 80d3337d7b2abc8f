/*
 * Confirmation popup for one product: Display stores the product and owning store, shows its icon
 * and name, and turns off the store's slider; Hide and Buy turn the slider back on, and Buy passes
 * the stored product to the store. Display must run first because it sets both references.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 商店物品購買確認
/// </summary>
public class UI_HeroG_StoreGoodBuyCheck : MonoBehaviour
{
    public Image GoodIcon;
    public Text Tip;

    private UI_HeroG_Store parent;
    private UI_HeroG_StoreGood Good;
    public void Display(UI_HeroG_StoreGood good, UI_HeroG_Store p)
    {
        parent = p;
        GoodIcon.sprite = good.GoodTexture;
        Tip.text = Language.GetText(10197) + RichText.Color(good.GoodName, RichTextColor.orange) + "?";
        gameObject.SetActive(true);
        Good = good;
        parent.GoodSlider.enabled = false;
    }
    public void Hide()
    {
        parent.GoodSlider.enabled = true;
        gameObject.SetActive(false);
    }
    public void Buy()
    {
        parent.GoodSlider.enabled = true;
        gameObject.SetActive(false);
        // The popup is closed and the slider re-enabled before the purchase starts.
        parent.BuyItem(Good);
    }
}
