/*
 * Runs the gift box through three sessions against a server whose account data the test edits in
 * between. A new player is made first, and two letters are then written into the account's
 * giftQueue. The first online session opens the box, claims row 1 and closes each reward popup.
 * Before the last session, the second gift is marked claimed on the server, as if taken on another
 * device. The assertions read slices of the printed output that start at the "? " labels placed in
 * the scripts.
 */
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

/// <summary>The gift box: gifts the server stand-in holds for the account, claimed once each.</summary>
public class GiftBoxTests
{
    [Fact]
    public void GiftBox_ListsTheServersGifts_ClaimGrantsOnce_AndAGiftTakenElsewhereIsRefused()
    {
        using var run = new GameRun();
        run.StartServer();
        run.Play(2, "device", StartTests.NewPlayer);
        // The queue is replaced, not added to, so the box lists exactly these two letters, and
        // giftQueue[0] is the one claimed through row 1.
        Operator.Edit(run, (state, account) => account["giftQueue"] = new JsonArray(
            Operator.Letter("Operator", "Starter pack", "Something for the road.", "H_300;I_5;F_1,4;C_1,1,1,0"),
            Operator.Letter("Operator", "Old gift", "From last season.", "H_999")));
        // Both later sessions reuse this script: it opens the box, selects row 1, prints it and
        // claims it.
        string[] open = { "tap UI_GiftBox.DisplayAndSetBack ViewerStreet", "wait 3", "tap UI_GiftBoxListBtn[1].BtnDown", "wait 1", "show", "tap UI_GiftBox.Btn_GetReward", "wait 2" };
        // There are four close taps, one for each of the four rewards asserted below; SelectMany
        // flattens the repeated pairs into one script.
        string first = run.Play(2, "device", Operator.Online(open.Concat(Enumerable.Repeat(new[] { "tap UI_MissionGetReward.Btn_Close", "wait 1" }, 4).SelectMany(x => x))
            .Concat(new[] { "? claimed", "show", "tap UI_GiftBox.BackPev", "wait 2", "show" }).ToArray()));

        string shown = Operator.After(first, "[MailInfo] Something for the road.");
        Assert.Contains("[MailName] Old gift", shown);
        Assert.Contains("[Text] Receive gift", shown);
        foreach (var reward in new[] { "Coins x 300", "Badges x 5", "Crystal x 4" }) Assert.Contains("[RewardInfo] " + reward, shown);
        Assert.Contains("[RewardTitle] New equipment", shown);
        string claimed = Operator.After(first, "? claimed");
        Assert.DoesNotContain("[MailName] Starter pack", claimed);
        Assert.Contains("[MailName] Old gift", claimed);
        Assert.Contains("[Txt_Coin] 300", claimed);
        Assert.Contains("[Txt_Badge] 5", claimed);
        // The claim is recorded on the server's copy of the account, not only on the screen.
        Assert.True(Operator.Account(run)["giftQueue"][0]["claimed"].GetValue<bool>());

        // The other gift was claimed on another device meanwhile: the server refuses it and it leaves the list.
        Operator.Edit(run, (state, account) => account["giftQueue"][1]["claimed"] = true);
        // Row 1 is now the old gift. Its refusal message is closed, and the box is reopened under
        // the "? reopened" label.
        string again = run.Play(2, "device", Operator.Online(open.Concat(new[] { "show", "tap UI_TopInfo.Close", "wait 1", "tap UI_GiftBox.BackPev", "wait 2",
            "tap UI_GiftBox.DisplayAndSetBack ViewerStreet", "wait 3", "? reopened", "show", "tap UI_GiftBox.BackPev", "wait 2", "show" }).ToArray()));
        Assert.Contains("[Txt] This gift has already been received.", again);
        string refused = Operator.After(again, "? reopened");
        // No [MailName] line at all: neither gift is listed any more.
        Assert.DoesNotContain("[MailName]", refused);
        // Coins stay at the 300 from the first claim, so the refused gift paid nothing.
        Assert.Contains("[Txt_Coin] 300", refused);
    }
}
