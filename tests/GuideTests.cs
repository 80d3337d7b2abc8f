/*
 * Checks that a view's guide book opens only the first time that view is opened, and that the wiki
 * pages through a book. It also checks that the troop book's beginner guide runs its two steps
 * once. Each test plays a new player in one session. A second, offline session on the same run
 * then shows that the "already seen" state was kept.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The guide books (wiki and a view's first opening) and the beginner guide.</summary>
public class GuideTests
{
    /// <summary>
    /// Regex.Escape makes the brackets in texts such as "[BookTitle]" match literally instead of as
    /// a character class; overlapping matches are not counted.
    /// </summary>
    static int Count(string screen, string text) => Regex.Matches(screen, Regex.Escape(text)).Count;

    [Fact]
    public void Guides_AViewShowsItsBookOnceAndTheWikiPagesThroughABook()
    {
        using var run = new GameRun();
        run.StartServer();
        // The first portal visit opens its book, which must be closed before going back. The
        // second visit expects no book, so there is no close tap.
        string screen = run.Play(2, "device", StartTests.NewPlayer.Concat(new[]
        {
            "tap ViewerStreet.BtnTeleport", "wait 1", "tap UI_GameGuide.Btn_Close", "tap UI_StageSelect.BackPev",
            "tap ViewerStreet.BtnTeleport", "wait 1", "tap UI_StageSelect.BackPev",
            "tap UI_GameGuideWiki.DisplayAndSetBack ViewerStreet", "tap UI_GameGuideWikiSub.Btn_Down", "show",
            "tap UI_GameGuide.Btn_Next", "show", "tap UI_GameGuide.Btn_Pev", "tap UI_GameGuide.Btn_Close",
        }).ToArray());
        // Two portal visits, but the portal's book title is printed only once.
        Assert.Equal(1, Count(screen, "[BookTitle] The portal"));
        Assert.Contains("[Title] Getting started", screen);
        Assert.Contains("[Title] The altar", screen);
        // Matching adjacent lines ties the book title, the page button's text and the page title
        // together as one printed screen.
        Assert.Contains("[BookTitle] Getting started\n[Text] Next >\n[Title] Getting started", screen);
        Assert.Contains("[BookTitle] Getting started\n[Text] < Back\n[Title] Getting started", screen);

        // With the book already seen, the restarted portal prints its stage name and no book.
        string again = run.Play(2, "device", StartTests.Offline.Concat(new[] { "tap ViewerStreet.BtnTeleport", "wait 1", "show" }).ToArray());
        Assert.Contains("[StageName]", again);
        Assert.DoesNotContain("[BookTitle]", again);
    }

    [Fact]
    public void BeginnerGuide_OpeningTheTroopBookRunsItsStepsOnce()
    {
        using var run = new GameRun();
        run.StartServer();
        string screen = run.Play(2, "device", StartTests.NewPlayer.Concat(new[]
        {
            "tap UI_TroopBook.DisplayAndSetBack ViewerStreet", "wait 1", "touch 20 700", "wait 1", "touch 20 700", "wait 1", "show",
            "tap UI_TroopBook.BackPev", "tap UI_TroopBook.DisplayAndSetBack ViewerStreet", "wait 1", "tap UI_TroopBook.BackPev",
            "tap ViewerStreet.BtnSystemSetting", "tap UI_SystemSetting.BtnOpenExitCheck", "tap UI_SystemSetting.BtnExitGame", "wait 3",
        }).ToArray());
        int first = screen.IndexOf("[GuideText] Every troop class you have unlocked");
        int second = screen.IndexOf("[GuideText] Switch the tabs");
        // The first step must be printed before the second, and greater than zero also means it
        // was found.
        Assert.True(first > 0 && second > first);
        Assert.Equal(1, Count(screen, "[GuideText] Every troop class"));
        // Adding 20 skips past the second step's own line. No guide text may follow it, not even
        // when the troop book is reopened.
        Assert.DoesNotContain("[GuideText]", screen.Substring(second + 20));

        string again = run.Play(2, "device", StartTests.Offline.Concat(new[] { "tap UI_TroopBook.DisplayAndSetBack ViewerStreet", "wait 2", "show" }).ToArray());
        Assert.Contains("[TroopName] Chick Squad", again);
        // The reopened troop book shows its content without restarting the guide.
        Assert.DoesNotContain("[GuideText]", again);
    }
}
