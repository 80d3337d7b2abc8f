/*
 * Tests the mailbox across three sessions. A new player is made, and one operator letter is then
 * put in the account's mailQueue. The middle online session claims rows, tries and cancels a
 * delete, plays a stage that adds a mail, and deletes a read mail after confirming. A last session
 * checks what the server kept. Assertions read slices of the output from the "? " labels in the
 * script.
 */
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

/// <summary>The mailbox: server mail, the shipped welcome mail and the mail after a trip; read, claim, delete.</summary>
public class MailBoxTests
{
    /// <summary>
    /// Selects a row, prints it, claims it, and closes one reward popup for each expected reward. A
    /// rewards value of 0 adds no close taps.
    /// </summary>
    static string[] Claim(int row, int rewards) => new[] { "tap UI_MailBoxListBtn[" + row + "].BtnDown", "wait 1", "show", "tap UI_MailBox.Btn_GetReward", "wait 1" }
        .Concat(Enumerable.Repeat(new[] { "tap UI_MissionGetReward.Btn_Close", "wait 1" }, rewards).SelectMany(x => x)).ToArray();

    [Fact]
    public void MailBox_ListsEverySource_ClaimsRewardsOnce_AndDeletesOnlyWhenConfirmed()
    {
        using var run = new GameRun();
        run.StartServer();
        run.Play(2, "device", StartTests.NewPlayer);
        // Replaces the queue, so this letter is the only server mail next to the welcome mail the
        // game ships.
        Operator.Edit(run, (state, account) => account["mailQueue"] = new JsonArray(
            Operator.Letter("Operator", "Supplies", "For your first trips.", "H_500;I_5;F_2,3;A_1,1,1,0")));
        // The long wait lets the stage run to its end screen before UI_BattleEnd.ExitGame is
        // tapped. Row 2 is then the mail the trip brought, printed under "? trip".
        string screen = run.Play(2, "device", Operator.Online(new[] { "tap ViewerStreet.BtnMailBox", "wait 3" }
            .Concat(Claim(1, 1)).Concat(new[] { "tap UI_MailBox.Btn_DelMail", "wait 1" })
            .Concat(Claim(1, 4)).Concat(new[] { "? cancelled", "tap UI_MailBox.Btn_CaneclDelMail", "wait 1", "show", "tap UI_MailBox.BackPev", "wait 2",
                "tap ViewerStreet.BtnTeleport", "wait 2", "tap UI_StageSelect.Play", "wait 60", "tap UI_GameGuide.Btn_Close", "tap UI_BattleEnd.ExitGame", "wait 8",
                "tap ViewerStreet.BtnMailBox", "wait 3", "tap UI_MailBoxListBtn[2].BtnDown", "wait 1", "? trip", "show",
                "tap UI_MailBoxListBtn[1].BtnDown", "tap UI_MailBox.Btn_CheckDelMail", "tap UI_MailBox.Btn_DelMail", "wait 1", "? deleted", "show" }).ToArray()));

        Assert.Contains("[MailInfo] Thank you for playing! Here is a small gift to start your journey.", screen);
        Assert.Contains("[RewardInfo] Portal Key x 5", screen);
        string supplies = Operator.After(screen, "[MailInfo] For your first trips.");
        Assert.Contains("[MailWho] Operator", supplies);
        // Each of the letter's rewards is listed under the "For your first trips." mail.
        foreach (var reward in new[] { "Coins x 500", "Badges x 5", "Hatch Charm x 3" }) Assert.Contains("[RewardInfo] " + reward, supplies);
        Assert.Contains("[RewardTitle] New equipment", supplies);
        // Cancelling the delete keeps the mail, its rewards taken.
        string cancelled = Operator.After(screen, "? cancelled");
        // After the cancelled delete, one mail is still counted.
        Assert.Contains("[MailCount] (1/40)", cancelled);
        // The slice stops at the coin line, so only the mailbox screen is searched. It must no
        // longer offer the claim button, because the rewards were taken.
        Assert.DoesNotContain("[Text] Claim rewards", cancelled.Substring(0, cancelled.IndexOf("[Txt_Coin]")));
        Assert.Contains("[Txt_Coin] 500", cancelled);
        // The trip brought the mission mail; deleting the read mail leaves it alone.
        string trip = Operator.After(screen, "? trip");
        Assert.Contains("[MailInfo] The scouts saw your last trip and collected what you left behind.", trip);
        // The trip mail is still unclaimed.
        Assert.Contains("[Text] Claim rewards", trip);
        string deleted = Operator.After(screen, "? deleted");
        // The confirmed delete removed only the selected mail; the count is one again and the trip
        // mail remains.
        Assert.Contains("[MailCount] (1/40)", deleted);
        Assert.Contains("[MailName] Report from the field", deleted);
        Assert.DoesNotContain("[MailName] Supplies", deleted);

        string again = run.Play(2, "device", Operator.Online("tap ViewerStreet.BtnMailBox", "wait 3", "show"));
        Assert.Contains("[MailName] Report from the field", again);
        Assert.DoesNotContain("[MailName] Supplies", again);
        // The badges from the claimed letter are still there after the restart.
        Assert.Contains("[Txt_Badge] 5", again);
    }
}
