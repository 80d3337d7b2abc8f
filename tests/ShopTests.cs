/*
 * Gives a new player 100 coins through a mail letter and calls the travelling merchant to town
 * with twelve boss-kill casts. A tap on the town then opens his shop. Setting two goods' sliders
 * shows that a total above the coins hides the Buy button, while a lower total can be bought and
 * is paid in coins. A last online session checks that the remaining coins were kept.
 */
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

/// <summary>The travelling merchant in town: tapped, he opens his shop; goods cost coins, too few coins are refused.</summary>
public class ShopTests
{
    [Fact]
    public void Shop_TheMerchantSellsForCoins_AndRefusesATotalAboveThem()
    {
        using var run = new GameRun();
        run.StartServer();
        run.Play(2, "device", StartTests.NewPlayer);
        Operator.Edit(run, (state, account) => account["mailQueue"] = new JsonArray(Operator.Letter("Operator", "Purse", "Pocket money.", "H_100")));
        string screen = run.Play(2, "device", Operator.Online(new[]
        {
            "tap ViewerStreet.BtnMailBox", "wait 3", "tap UI_MailBoxListBtn[2].BtnDown", "tap UI_MailBox.Btn_GetReward", "wait 1",
            "tap UI_MissionGetReward.Btn_Close", "wait 1", "tap UI_MailBox.Btn_DelMail", "tap UI_MailBox.BackPev", "wait 2",
        }
        // A boss killed on a trip brings the merchant to town half of the times: each line is one such kill.
        .Concat(Enumerable.Repeat("tap GameRamdomShop_Home.Cast", 12)).Concat(new[]
        {
            "wait 1", "touch 960 160", "wait 2", "show",
            "tap UI_ShopCommodity[1].OnSliderChange 2", "tap UI_ShopCommodity[2].OnSliderChange 2", "? too much", "show", "? less",
            "tap UI_ShopCommodity[1].OnSliderChange 0", "? affordable", "show", "tap UI_Shop.Btn_Buy", "wait 2", "? bought", "show",
            "tap UI_Shop.Btn_Close", "wait 2", "show",
        }).ToArray()));

        Assert.Contains("[Money] Coins:100", screen);
        string tooMuch = Operator.After(screen, "? too much");
        string affordable = Operator.After(screen, "? affordable");
        // Cuts the "? too much" slice at "? less", so it holds only the screen printed with both
        // sliders at 2.
        tooMuch = tooMuch.Replace(Operator.After(tooMuch, "? less"), "");
        // Both goods at 2 cost 160; with the first set to 0 the total is 80. Each good therefore
        // costs 40 a piece.
        Assert.Contains("[TotalPrice] Total price:160", tooMuch);
        Assert.DoesNotContain("[Text] Buy", tooMuch);
        Assert.Contains("[TotalPrice] Total price:80", affordable);
        Assert.Contains("[Text] Buy", affordable);
        string bought = Operator.After(screen, "? bought");
        // 100 coins minus the 80 paid leaves 20, shown both in the shop and in the town's coin
        // line.
        Assert.Contains("[Money] Coins:20", bought);
        Assert.Contains("[Txt_Coin] 20", bought);

        // A fresh online session still shows 20 coins.
        string again = run.Play(2, "device", Operator.Online("show"));
        Assert.Contains("[Txt_Coin] 20", again);
    }
}
