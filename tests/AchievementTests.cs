/*
 * A single test plays a new player through the achievement screen, its tabs and one claim. It then
 * reloads offline, and finally plays online through the first trip. Each run's output is cut with
 * Substring, IndexOf and Operator.After, so every assert applies to the stretch before or after a
 * known point.
 */
using System.Linq;
using Xunit;

/// <summary>Achievements, opened from the home screen: four tabs fed by the collection counters, a pop-up, one reward claimed once.</summary>
public class AchievementTests
{
    [Fact]
    public void Achievements_ShowProgress_PopUpWhenDone_PayTheirRewardOnce_AndTheSaveKeepsIt()
    {
        using var run = new GameRun();
        run.StartServer();
        // The screen is visited twice with twenty seconds between the visits. The second visit
        // claims the first listed achievement and closes two reward pop-ups.
        string first = run.Play(2, "device", StartTests.NewPlayer.Concat(new[]
        {
            "tap UI_Achievement.DisplayAndSetBack ViewerStreet", "wait 2", // under a minute in town: no reward to claim yet
            "tap UI_Achievement.DrawAdventure", "wait 2", "tap UI_Achievement.DrawCollect", "wait 2", "tap UI_Achievement.DrawHunting", "wait 2",
            "tap UI_Achievement.BackPev", "wait 20",
            "tap UI_Achievement.DisplayAndSetBack ViewerStreet", "wait 2",
            "tap UI_Achievement_Sub[1].GetReward", "wait 1", "tap UI_MissionGetReward.Btn_Close", "wait 1", "tap UI_MissionGetReward.Btn_Close", "wait 2",
            "tap UI_Achievement.BackPev", "wait 1",
        }).ToArray());
        // Text from the first achievement listing on. If that title is missing, IndexOf gives -1
        // and Substring throws, failing the test there.
        string early = first.Substring(first.IndexOf("[AchievementName] Settling In"));
        // The first "[Name] Settling In" splits that text: the first visit's listing and counts
        // must lie before it, and the claim and its rewards after it.
        int late = early.IndexOf("[Name] Settling In");
        Assert.True(late > 0);
        // Only "(3" is matched, so the rest of the town-time figure is not pinned.
        Assert.Contains("[AchievementCount] Spend time in town (3", early.Substring(0, late));
        Assert.Contains("[AchievementName] First Steps", early);
        Assert.Contains("[AchievementName] Recruiter", early);
        Assert.Contains("[AchievementCount] Defeat monsters (0/50).", early);
        Assert.DoesNotContain("Claim reward", early.Substring(0, late));
        string done = early.Substring(late);
        Assert.Contains("[Text] Claim reward", done);
        Assert.Contains("[AchievementName] Resident", done);
        Assert.Contains("[RewardInfo] Badges x 10", done);
        Assert.Contains("[RewardInfo] Crystal x 20", done);
        Assert.Contains("[Done] Reward claimed", done);
        // A badge total of 10, equal to the single Badges x 10 reward, shows the reward was paid
        // once.
        Assert.Contains("[Txt_Badge] 10", done);

        // An offline reload must keep the claimed state and the badge total from the save alone.
        string again = run.Play(2, "device", StartTests.Offline.Concat(new[] { "tap UI_Achievement.DisplayAndSetBack ViewerStreet", "wait 3", "show" }).ToArray());
        Assert.Contains("[Done] Reward claimed", again);
        Assert.DoesNotContain("Claim reward", again);
        Assert.DoesNotContain("[Name] Settling In", again);
        Assert.Contains("[Txt_Badge] 10", again);

        // After the first trip "First Steps" is claimed; paying "First Trip" leaves it claimed.
        string[] adventure = { "tap UI_Achievement.DisplayAndSetBack ViewerStreet", "wait 2", "tap UI_Achievement.DrawAdventure", "wait 2" };
        // FirstTrip runs before the adventure tab opens. The "? paid" marker separates the claim
        // and the mission hand-in from the final look at the tab.
        string trip = run.Play(2, "device", Operator.Online(Operator.FirstTrip.Concat(adventure).Concat(new[]
        {
            "tap UI_Achievement_Sub[1].GetReward", "wait 1", "tap UI_MissionGetReward.Btn_Close", "wait 1", "tap UI_Achievement.BackPev", "wait 1",
            "tap UI_Mission.DisplayAndSetBack ViewerStreet", "wait 2", "tap UI_GameGuide.Btn_Close", "wait 1", "tap UI_MissionListButton[2].BtnDown", "wait 1",
            "tap UI_Mission.CompleteMission", "wait 2", "tap UI_MissionGetReward.Btn_Close", "wait 35", "tap UI_Mission.BackPev", "wait 1", "? paid",
        }).Concat(adventure).ToArray()));
        Assert.Contains("[RewardInfo] Coins x 500", trip);
        string paid = Operator.After(trip, "? paid");
        Assert.Contains("[AchievementName] First Steps", paid);
        Assert.Contains("[Done] Reward claimed", paid);
        // After the marker, no "(0/1)" counter remains on the tab.
        Assert.DoesNotContain("(0/1)", paid);
    }
}
