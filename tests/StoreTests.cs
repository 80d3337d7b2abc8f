/*
 * Drives the shop through a registered player's online session. An operator edit first gives the
 * account 100 gems and three store goods. One long host run then opens the store from the version
 * unlock prompt, saves a mail address, tries each purchase and collects the gift. The assertions
 * cut that single printed output into sections with Operator.After, so each check reads only its
 * own screens.
 */
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

/// <summary>The gem store against the server stand-in and the billing stand-in, opened from the version unlock prompt.</summary>
public class StoreTests
{
    [Fact]
    public void Store_NeedsARealMailSellsForGemsThroughTheGiftBoxAndChargesNothingUnpaid()
    {
        using var run = new GameRun();
        run.StartServer();
        // The new player's registration creates the account that Edit then reads as accounts[0].
        run.Play(2, "device", StartTests.NewPlayer);
        // Edit reads the server's state file, changes the first account and the store list, and
        // writes the file back. The three goods carry types H, G and S, and only the H good names
        // a gift.
        Operator.Edit(run, (state, account) =>
        {
            account["gems"] = 100;
            state["store"] = new JsonArray(
                new JsonObject { ["type"] = "H", ["id"] = "Item_Money", ["price"] = 30, ["title"] = "Coin pouch", ["gift"] = "H_1000" },
                new JsonObject { ["type"] = "G", ["id"] = "Gem_100", ["price"] = 3 },
                new JsonObject { ["type"] = "S", ["id"] = "Pass_Package00", ["price"] = 5 });
        });
        // The unlock lines run twice. The first pass only reaches the store's demand for a mail
        // address; once the mail is saved, the second pass opens the store.
        string[] unlock = { "tap UI_VesionUnlock.DisplayAndSetBack ViewerStreet", "wait 1", "tap UI_VesionUnlock.Buy", "wait 4", "show" };
        string[] buy = { "tap UI_HeroG_StoreGoodBuyCheck.Buy", "wait 4", "show" };
        string screen = run.Play(2, "device", Operator.Online(unlock.Concat(new[] { "tap UI_TopInfo.Close", "wait 2",
                "tap UI_ServerSettingMail.DisplayAndSetBack ViewerStreet", "tap UI_ServerSettingMail.TextUpdate shopper@example.com",
                "press UI_ServerSettingMail.EnterBtn Btn_SendEmail", "wait 3", "tap UI_TopInfo.Close", "wait 2" })
            .Concat(unlock).Concat(buy).Concat(new[] { "tap UI_TopInfo.Close", "wait 1", "tap UI_HeroG_Store.OnGoodBuyDown GoodFieldAsset(Clone)" })
            .Concat(buy).Concat(new[] { "tap UI_TopInfo.Close", "wait 1", "tap UI_HeroG_Store.Btn_ShopGem", "wait 2", "tap UI_HeroG_Store.OnGoodBuyDown GoodFieldAsset(Clone)" })
            .Concat(buy).Concat(new[] { "tap UI_HeroG_Store.Btn_GotoGiftBox", "wait 4", "show", "tap UI_GiftBoxListBtn.BtnDown", "tap UI_GiftBox.Btn_GetReward",
                "wait 2", "tap UI_MissionGetReward.Btn_Close", "wait 1", "tap UI_GiftBox.BackPev", "wait 2", "tap ViewerStreet.BtnMailBox", "wait 3", "show" }).ToArray()));

        // The prompt opens the store, which first wants a real mail.
        Assert.Contains("[GodName] Thank you, <color=yellow>Tester</color>, for your support!", screen);
        Assert.Contains("Please set a real mail address before using the shop.", screen);
        Assert.Contains("Your mail address has been saved.", screen);
        // Opened at the pass; the cash goods are the ones the server lists; the billing answers unpaid.
        string gem = Operator.After(screen, "[Txt_ShopTitle] Gem shop");
        // Replace removes the gem-tab text from the section that starts at the pass prompt. That
        // leaves pass holding only the screens shown before the gem tab.
        string pass = Operator.After(screen, "[Tip] Buy <color=orange>Full game pass</color>?").Replace(gem, "");
        Assert.Contains("[Text_GoodName] Gem pack", pass);
        Assert.DoesNotContain("[Text_GoodName] Coin pouch", pass);
        Assert.Contains("[Txt] 4", pass);
        Assert.Contains("[Txt] 4", Operator.After(pass, "[Tip] Buy <color=orange>Gem pack</color>?"));
        Assert.DoesNotContain("[Txt_MoneyScore] 9", pass);
        // The gem tab's item good: checked, paid with gems, delivered through the gift box.
        Assert.Contains("[Text_GoodName] Coin pouch", gem);
        Assert.DoesNotContain("Badge case", gem);
        // The item good costs 30 gems against the 100 set above, so the shown balance and the
        // account both read 100 − 30 = 70.
        Assert.Contains("[Txt_MoneyScore] 70", gem);
        Assert.Contains("Purchase complete. Your goods wait in the gift box.", gem);
        Assert.Contains("[MailName] Coin pouch", gem);
        Assert.Contains("[RewardInfo] Coins x 1000", gem);
        Assert.Contains("[MailName] Thank you for shopping", gem);
        Assert.Equal(70, Operator.Account(run)["gems"].GetValue<int>());
    }

    [Fact]
    public void PassGift_GrantsTheUnlockItemAndOpensTheMissionThePassGates()
    {
        using var run = new GameRun();
        run.StartServer();
        run.Play(2, "device", StartTests.NewPlayer);
        // The queued letter carries the reward K_HeroG-Package00. The checks below look for its
        // effects in both the device save and the server account, whose stage list gains
        // HeroG_Package00.
        Operator.Edit(run, (state, account) => account["giftQueue"] = new JsonArray(Operator.Letter("Operator", "Full game pass", "Thank you.", "K_HeroG-Package00")));
        string screen = run.Play(2, "device", Operator.Online("tap UI_GiftBox.DisplayAndSetBack ViewerStreet", "wait 3", "tap UI_GiftBoxListBtn[1].BtnDown", "wait 1",
            "tap UI_GiftBox.Btn_GetReward", "wait 2", "tap UI_MissionGetReward.Btn_Close", "wait 1", "tap UI_GiftBox.BackPev", "wait 2",
            "tap UI_Mission.DisplayAndSetBack ViewerStreet", "wait 2", "tap UI_GameGuide.Btn_Close", "wait 1", "show"));
        Assert.Contains("[RewardInfo] Game pass", screen);
        Assert.Contains("[MissionName] The Sealed Gate", screen);
        Assert.Contains("<Item><ID>4401</ID><Count>1</Count>", run.LocalSave("device"));
        Assert.Equal("HeroG_Package00", Operator.Account(run)["stages"][0].GetValue<string>());
    }
}
