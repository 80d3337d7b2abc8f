/*
 * Follows "Lab Work" in one session. The altar button is pressed once while it is still locked,
 * and an attempt to cancel the mainline mission is refused. Ten items are then given on the
 * game-master panel and spent on a hero research level, which meets the mission's 0/1 counter.
 * Completing the mission pays its rewards, adds "Supply Run" and unlocks the altar. An offline
 * session then checks that the altar stayed open and cancels "Supply Run" by its computed row.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>Missions, opened from the home screen: "Lab Work" is met by research and pays its rewards, the mission it hands out is
/// cancelled; the altar follows "Lab Work".</summary>
public class MissionTests
{
    [Fact]
    public void Missions_CompleteWhenTheirCounterIsMet_PayRewards_Cancel_AndUnlockTheAltar()
    {
        using var run = new GameRun();
        run.StartServer();
        string first = run.Play(2, "device", StartTests.NewPlayer.Concat(new[]
        {
            "press ButtonMissionLock.btn ViewerStreet.BtnAlter", // the altar button is off until "Lab Work" is done
            "tap UI_Mission.DisplayAndSetBack ViewerStreet", "wait 2", "tap UI_GameGuide.Btn_Close", "wait 1",
            "tap UI_MissionListButton[1].BtnDown", "wait 1", "tap UI_Mission.CancelMission", "wait 1", // a mainline mission stays
            "tap UI_MissionListButton[1].BtnDown", "wait 1", "tap UI_Mission.BackPev", "wait 1",
            "tap GameMaster.DisplayAndSetBack ViewerStreet", "wait 1", "tap GameMaster.OnItemCountChange 10", "tap GameMaster.AddItem", "tap GameMaster.BackPev", "wait 1",
            "tap ViewerStreet.BtnTechnology", "wait 3", "tap UI_GameGuide.Btn_Close", "wait 1", "tap UI_Technology.DrawHero", "wait 2",
            "tap UI_TechnologyItem[2].TecDown", "wait 1", "tap UI_TechnologyUpgrade.UpgradeTec", "wait 1",
            "tap UI_ItemConsume.Btn_Max", "tap UI_ItemConsume.Btn_Ok", "wait 3",
            "tap UI_TechnologyLevelUp.Close", "tap UI_TechnologyUpgrade.CloseWindow", "wait 2", "tap UI_Technology.BackPev", "wait 1",
            "tap UI_Mission.DisplayAndSetBack ViewerStreet", "wait 2", "tap UI_MissionListButton[1].BtnDown", "wait 1",
            "tap UI_Mission.CompleteMission", "wait 2",
            "tap UI_MissionGetReward.Btn_Close", "wait 1", "tap UI_MissionGetReward.Btn_Close", "wait 1", "tap UI_MissionGetReward.Btn_Close", "wait 3",
            "press ButtonMissionLock.btn ViewerStreet.BtnAlter", "tap UI_Mission.DisplayAndSetBack ViewerStreet", "wait 2",
        }).ToArray());
        // Starts at the first coin line, skipping the new-player part printed before the home
        // screen.
        string home = first.Substring(first.IndexOf("[Txt_Coin]"));
        Assert.Contains("[LockBoard] Altar locked: finish Lab Work", first);
        // Only the first altar press, made before completion, is refused; the press after
        // completion gets through.
        Assert.Equal(1, first.Split("(btn does not respond)").Length - 1);
        string list = home.Substring(home.IndexOf("Hero research levels(0/1)"));
        Assert.Contains("[Text] Cannot cancel", list);
        Assert.Contains("[Text] Not finished", list);
        // Two 0/1 lines: the mission was printed once before and once after the refused cancel.
        Assert.Equal(2, Regex.Matches(list, @"levels\(0/1\)").Count); // shown again after the refused cancel
        // The counter reads 1/1 once the research level is gained.
        string done = list.Substring(list.IndexOf("Hero research levels(1/1)"));
        Assert.Contains("[Text] Complete", done);
        Assert.Contains("[RewardInfo] Crystal x 10", done);
        Assert.Contains("[RewardInfo] Badges x 5", done);
        // Adjacent lines tie the new mission's name to the "New mission" reward title.
        Assert.Contains("[RewardTitle] New mission\n[RewardInfo] Supply Run", done);
        Assert.Contains("[AltarGlow] The altar glows", done);
        Assert.Contains("[Txt_Badge] 5", done);
        // The list as it opened last, row by row: "Lab Work" is gone, "Supply Run" came in.
        var rows = Regex.Matches(first.Substring(first.LastIndexOf("[Txt_Coin]")), @"\[MissionName\] (.*)").Select(m => m.Groups[1].Value).ToList();
        Assert.DoesNotContain("Lab Work", rows);
        // Turns the zero-based list index into the one-based row used by UI_MissionListButton[n].
        // If "Supply Run" is missing, -1 becomes 0 and the next check fails.
        int supply = rows.IndexOf("Supply Run") + 1;
        Assert.True(supply > 0);

        string again = run.Play(2, "device", StartTests.Offline.Concat(new[]
        {
            "press ButtonMissionLock.btn ViewerStreet.BtnAlter", "tap UI_Mission.DisplayAndSetBack ViewerStreet", "wait 2",
            "tap UI_MissionListButton[" + supply + "].BtnDown", "wait 1", "tap UI_Mission.CancelMission", "wait 2",
        }).ToArray());
        Assert.DoesNotContain("(btn does not respond)", again);
        // After the restart, the altar is neither refused nor shown as locked.
        Assert.DoesNotContain("[LockBoard]", again);
        Assert.Contains("[AltarGlow] The altar glows", again);
        Assert.Contains("[Txt_Badge] 5", again);
        Assert.DoesNotContain("[MissionName] Lab Work", again);
        // From the first "Monsters defeated(0/5)" line on, the cancel button's text is present and
        // "Supply Run" is gone.
        string cancelled = again.Substring(again.IndexOf("Monsters defeated(0/5)"));
        Assert.Contains("[Text] Cancel mission", cancelled);
        Assert.DoesNotContain("[MissionName] Supply Run", cancelled);
    }
}
