/*
 * Three tests run a new player and use InOrder to check that given lines appear in the output in
 * order. Two cover the intro, once played out and once skipped. The third makes a first trip
 * through the portal, hands in a mission and reopens the mission screen.
 */
using System.Linq;
using Xunit;

/// <summary>The story dramas: the new save's intro at home (played to its end, or skipped) and a mission's story on accepting it.</summary>
public class DramaTests
{
    /// <summary>
    /// The intro's first two lines, matched whole against the output.
    /// </summary>
    const string Line1 = "[MyText] So this is the town. Quiet, and nobody home.", Line2 = "[MyText] The buildings still stand. I can make a living here.";

    /// <summary>
    /// True when the first text is found and each next text is found later than the one before.
    /// IndexOf takes first occurrences, and a missing later text gives -1, which is never greater.
    /// For example, offsets 5, 12, 30 pass, while 5, -1 fails. A single text only has to be
    /// present.
    /// </summary>
    static bool InOrder(string screen, params string[] texts)
    {
        var at = texts.Select(t => screen.IndexOf(t)).ToArray();
        return at[0] >= 0 && at.Zip(at.Skip(1), (a, b) => b > a).All(x => x);
    }

    [Fact]
    public void Intro_PlaysItsLinesAtHomeThenGivesTheTownBack()
    {
        using var run = new GameRun();
        run.StartServer();
        string screen = run.Play(2, "device", StartTests.NewPlayer.Append("show").ToArray());
        // The Skip button shows before the lines, and the coin display comes only after them.
        Assert.True(InOrder(screen, "[Text] Skip", Line1, Line2, "[Txt_Coin]"));
    }

    [Fact]
    public void Intro_SkipButtonDropsTheRestOfTheLines()
    {
        using var run = new GameRun();
        run.StartServer();
        // The new-player script is cut right after closing UI_OpScroll, and its later steps are
        // dropped before the skip below.
        var home = StartTests.NewPlayer.TakeWhile(l => l != "tap UI_OpScroll.Close").Append("tap UI_OpScroll.Close");
        // After 3.6 seconds the first line has shown but not the second; Skip must then lead
        // straight to the town.
        string screen = run.Play(2, "device", home.Concat(new[] { "wait 3.6", "tap DramaSystem.Skip_Mono", "wait 2", "show" }).ToArray());
        Assert.True(InOrder(screen, Line1, "[Txt_Coin]"));
        Assert.DoesNotContain(Line2, screen);
    }

    [Fact]
    public void Mission_AcceptedAfterTheFirstTripPlaysItsStory()
    {
        using var run = new GameRun();
        run.StartServer();
        string screen = run.Play(2, "device", StartTests.NewPlayer.Concat(new[]
        {
            "tap ViewerStreet.BtnTeleport", "wait 2", "tap UI_StageSelect.NextStage", "tap UI_StageSelect.Play", "wait 3",
            "key Escape", "wait 1", "tap Game.ExitGame", "wait 5",
            "tap UI_Mission.DisplayAndSetBack ViewerStreet", "wait 2", "tap UI_GameGuide.Btn_Close", "wait 1",
            "tap UI_MissionListButton[2].BtnDown", "wait 1", "tap UI_Mission.CompleteMission", "wait 2", "tap UI_MissionGetReward.Btn_Close",
            "wait 3", "touch 20 700", "wait 1", "touch 20 700", "wait 2", "tap UI_Mission.DisplayAndSetBack ViewerStreet", "wait 1",
        }).ToArray());
        // The mission's goal and reward come first, then the two story lines, then the next
        // mission's name, so the story plays between the reward and the reopened list.
        Assert.True(InOrder(screen, "[MissionInfo] Use the portal", "[RewardInfo] Coins x 500",
            "[MyText] A note on the board: lights were seen beyond the portal last night.", "[MyText] I had better go and see what they are.",
            "[MissionName] Lights Beyond"));
    }
}
