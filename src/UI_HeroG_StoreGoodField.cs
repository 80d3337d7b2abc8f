/*
 * Fills one store row from a product: name, price, icon, currency icon from the store, button
 * text, and whether the buy button is clickable.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 商店欄位
/// </summary>
public class UI_HeroG_StoreGoodField : MonoBehaviour
{
    public Text Text_GoodName;
    public Text Text_GoodPrice;
    public Text Text_BuyBtnMsg;
    public Image Img_GoodIcon;
    public Image Img_PriceIcon;
    public Button Btn_Buy;
    [System.NonSerialized]
    public UI_HeroG_StoreGood Good;
    public void SetGood(UI_HeroG_StoreGood good, UI_HeroG_Store parent)
    {
        Good = good;
        // These values are read once; a changed balance shows only after SetGood is called again.
        Btn_Buy.interactable = good.Buyable;
        Text_BuyBtnMsg.text = good.BuyBtnMsg;
        Text_GoodName.text = good.GoodName;
        Text_GoodPrice.text = good.GoodPrice + "";
        Text_GoodPrice.color = good.PriceColor;
        Img_GoodIcon.sprite = good.GoodTexture;
        Img_PriceIcon.sprite = parent.GetCurrencySprite(good.CurrencyType);
    }
}
