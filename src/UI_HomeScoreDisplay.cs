/*
 * Shows the coin, badge and gem totals each time the panel is enabled, and hides the gem text and
 * icon while not logged in.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_HomeScoreDisplay : MonoBehaviour
{
    public Text Txt_Coin;
    public Text Txt_Badge;
    public Text Txt_Gem;
    public Image Img_Gem;
    void OnEnable()
    {
        UpdateValue();
    }
    public void UpdateValue()
    {
        Txt_Coin.text = MainData.GetMoney() + "";
        Txt_Badge.text = MainData.GetBadge() + "";
        Txt_Gem.text = MainData.GetGem() + "";
        bool isLogin = HeroG_Server.isLogin;
        Img_Gem.enabled = isLogin;
        Txt_Gem.enabled = isLogin;
    }
}
