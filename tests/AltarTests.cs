/*
 * One test mails the player items, completes the "Lab Work" mission through a hero research, and
 * opens the altar. It presses Play before and after choosing a listed item, then reopens the altar
 * in a later run. All runs after the first go through Operator.Online. Assertions cut the output
 * at the marker lines or at known texts with Operator.After.
 */
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

/// <summary>The altar: opened once "Lab Work" is done, it lists the mission items held and spends the chosen one on its rift.</summary>
public class AltarTests
{
    [Fact]
    public void Altar_ListsTheMissionItems_NeedsAChoice_AndSpendsTheChosenOneOnItsRift()
    {
        using var run = new GameRun();
        run.StartServer();
        run.Play(2, "device", StartTests.NewPlayer);
        // The letter is queued on the server account between runs; the next online run opens the
        // mailbox and claims it. Its last argument is the attachment list the mail pays out.
        Operator.Edit(run, (state, account) => account["mailQueue"] = new JsonArray(
            Operator.Letter("Operator", "Rift maps", "Crystals for the lab and two maps for the altar.", "F_1,10;F_4001,2;F_4002,1")));
        // The altar steps are kept in an array so the later run repeats them exactly.
        string[] altar = { "tap ViewerStreet.BtnAlter", "wait 3", "tap UI_GameGuide.Btn_Close", "wait 1", "show" };
        string screen = run.Play(2, "device", Operator.Online(new[]
        {
            "tap ViewerStreet.BtnMailBox", "wait 3", "tap UI_MailBoxListBtn[2].BtnDown", "tap UI_MailBox.Btn_GetReward", "wait 1",
            "tap UI_MissionGetReward.Btn_Close", "wait 1", "tap UI_MissionGetReward.Btn_Close", "wait 1", "tap UI_MissionGetReward.Btn_Close", "wait 1",
            "tap UI_MailBox.Btn_CaneclDelMail", "tap UI_MailBox.BackPev", "wait 2",
            // "Lab Work": one hero research with the crystals, then the mission completed.
            "tap ViewerStreet.BtnTechnology", "wait 3", "tap UI_GameGuide.Btn_Close", "wait 1", "tap UI_Technology.DrawHero", "wait 2",
            "tap UI_TechnologyItem[2].TecDown", "wait 1", "tap UI_TechnologyUpgrade.UpgradeTec", "wait 1", "tap UI_ItemConsume.Btn_Max", "tap UI_ItemConsume.Btn_Ok", "wait 3",
            "tap UI_TechnologyLevelUp.Close", "tap UI_TechnologyUpgrade.CloseWindow", "wait 2", "tap UI_Technology.BackPev", "wait 1",
            "tap UI_Mission.DisplayAndSetBack ViewerStreet", "wait 2", "tap UI_GameGuide.Btn_Close", "wait 1", "tap UI_MissionListButton[1].BtnDown", "wait 1",
            "tap UI_Mission.CompleteMission", "wait 2", "tap UI_MissionGetReward.Btn_Close", "wait 1", "tap UI_MissionGetReward.Btn_Close", "wait 1",
            "tap UI_MissionGetReward.Btn_Close", "wait 3", "press ButtonMissionLock.btn ToString",
        }.Concat(altar).Concat(new[]
        {
            "tap UI_StageSelectAltar.Play", "wait 1", "? no choice", "show",
            "tap UI_StageSelectAltarItemSelectButton[2].BtnDown", "wait 1", "tap UI_StageSelectAltarItemSelect.Btn_SelectItemOK", "wait 4", "show",
            "tap UI_StageSelectAltar.Play", "wait 4", "? played", "show",
        }).ToArray()));

        // The mission-lock button pressed after the mission steps must respond; any "(btn does not
        // respond)" line in the output fails the test.
        Assert.DoesNotContain("(btn does not respond)", screen);
        // A "[text] 1" line must follow the first "[text] 2"; the reopened altar checked below
        // must have none after its "[text] 2".
        string listed = Operator.After(screen, "[text] 2");
        Assert.Contains("[text] 1", listed);
        // Play with no item chosen does nothing.
        string none = Operator.After(screen, "? no choice");
        // Between the marker and the item title no item name is printed, so pressing Play with
        // nothing chosen showed no item.
        Assert.DoesNotContain("[ItemName]", none.Substring(0, none.IndexOf("[ItemTitle]")));
        Assert.Contains("[ItemTitle] Cave Rift Map", none);
        Assert.Contains("[StageName] Cave Rift Map", none);
        // A loading text after the stage description shows that the last Play started the rift
        // stage.
        Assert.Contains("[Text] Loading...", Operator.After(screen, "[StageInfoText] A map of a rift deep in the cave."));

        // A fresh run only reopens the altar, so its list comes from the save the spend left.
        string again = run.Play(2, "device", Operator.Online(altar));
        string left = Operator.After(again, "[text] 2");
        Assert.DoesNotContain("[text] 1", left);
        // The spent map appears nowhere on the reopened altar.
        Assert.DoesNotContain("Cave Rift Map", again);
    }
}
