using System.Linq;
using Xunit;

/// <summary>The program's start: the trial gate, then launcher to home.</summary>
public class StartTests
{
    /// <summary>Every start up to the account screens: the title's button, then the terms agreed.</summary>
    public static readonly string[] TitleAndTerms =
    {
        "wait 12", "tap HeroG_StartTitle.HideUI", "wait 2", "tap UI_ServerUserTerms.Btn_Agree", "wait 3",
    };

    /// <summary>The way home of a new player, as typed at the host (a one-character name first).</summary>
    public static readonly string[] NewPlayer = TitleAndTerms.Concat(new[]
    {
        "tap UI_ServerRegistered.NameUpdate T", "press UI_ServerRegistered.EnterBtn CreateAccont",
        "tap UI_ServerRegistered.NameUpdate Tester", "press UI_ServerRegistered.EnterBtn CreateAccont", "wait 3",
        "tap UI_TopInfo.Close", "wait 2", "tap UI_ServerSelectMode_Login.Btn_OnlineMode", "wait 8",
        "tap UI_OpScroll.Close", "wait 5",
    }).ToArray();

    /// <summary>A returning player home offline (no registration; the terms again, as the code resets them).</summary>
    public static readonly string[] Offline = TitleAndTerms.Concat(new[] { "tap UI_ServerSelectMode_Login.Btn_OfflineMode", "wait 6" }).ToArray();

    [Fact]
    public void TrialGate_ShowsItsMessageAndLoadsNothingElse()
    {
        using var run = new GameRun();
        string screen = run.Play(0, "device", "wait 3", "show");
        Assert.Contains("trial period", screen);
        Assert.DoesNotContain("Loading", screen);
    }

    [Fact]
    public void Launcher_TakesANewPlayerHomeAndBackOffline()
    {
        using var run = new GameRun();
        run.StartServer();
        string first = run.Play(2, "device", NewPlayer.Append("show").ToArray());
        var loading = new[] { "Load Language", "Load Equips", "Load Units", "Load Skills", "Load Items" }.Select(x => first.IndexOf(x)).ToArray();
        Assert.All(loading, i => Assert.True(i >= 0));
        Assert.Equal(loading.OrderBy(i => i), loading);
        Assert.Contains("(EnterBtn does not respond)", first);
        Assert.Contains("Account created", first);
        Assert.Contains("[Txt_Coin]", first.Substring(first.IndexOf("Account created")));
        Assert.Contains("\"key\"", System.IO.File.ReadAllText(run.StateFile));

        string again = run.Play(2, "device", Offline.Append("show").ToArray());
        Assert.DoesNotContain("Account created", again);
        Assert.Contains("[Txt_Coin]", again);
        Assert.DoesNotContain("[Txt_Gem]", again);
    }
}
