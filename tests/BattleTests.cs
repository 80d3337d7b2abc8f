/*
 * Two tests start from the same new player at the portal and play a stage select, a battle and the
 * return home in one run. They then check the screen text and the local save. The win test also
 * goes through a keyed stage's refusal, a mode choice, and timed skill taps and touches. The loss
 * test only starts the stage and waits.
 */
using System.Linq;
using Xunit;

/// <summary>The portal's battles from home: a stage played to a win and one to a loss, each back home.</summary>
public class BattleTests
{
    /// <summary>A new player home, past the town's first talk, at the portal.</summary>
    static readonly string[] AtPortal = StartTests.NewPlayer.Concat(new[] { "tap ViewerStreet.BtnTeleport", "wait 2" }).ToArray();

    [Fact]
    public void Win_KeyedStageRefusedThenExpeditionWonWithSkillAndJump_RewardsSettledAndSaved()
    {
        using var run = new GameRun();
        run.StartServer();
        // The keyed stage is tried first, and its missing-item notice is closed before the mode is
        // chosen and Play pressed again. Escape brings up the pause text, and Game.Play continues.
        // The 0.8 and 0.73 second waits time the three touches, and the Perfect grade checked
        // below depends on them.
        string screen = run.Play(2, "device", AtPortal.Concat(new[]
        {
            "tap UI_StageSelect.NextStage", "tap UI_StageSelect.PevStage", "tap UI_StageSelect.Play", "tap UI_StageSelect.Btn_ColseItemInadequate",
            "tap UI_StageSelect.SelectModeView", "tap UI_StageSelect.SelectMode", "tap UI_StageSelect.Play", "wait 3",
            "key Escape", "wait 1", "tap Game.Play",
            // The jump skill, then a drag on the team flings it forward.
            "tap UI_Skill[1].BtnDown", "touch 320 160 down", "touch 200 100 move", "touch 200 100 up", "wait 3",
            // The squad's strike: three symbols, each tapped as it crosses the mark.
            "tap UI_Skill[2].BtnDown", "wait 0.8", "touch 640 200", "wait 0.73", "touch 640 200", "wait 0.73", "touch 640 200",
            "wait 25", "tap UI_BattleEnd.ExitGame", "wait 5", "show",
        }).ToArray());
        // After NextStage then PevStage, Green Fields must appear after Dark Cave, so the select
        // moved back.
        Assert.Contains("[StageName] Green Fields", Operator.After(screen, "[StageName] Dark Cave"));
        Assert.Contains("[Text] You do not have the item this portal needs.", screen);
        Assert.Contains("[ModeName] Expedition", screen);
        Assert.Contains("[Text] Pause", screen);
        Assert.Contains("[TimerText] 5s", screen);
        Assert.Contains("[HitMsg] Perfect", screen);
        Assert.Contains("[Score] Power + 800%", screen);
        Assert.Matches(@"\[GameTimeDisplay\] Time : \d+s", screen);
        Assert.Contains("[Name] Portal Keyx3", screen);
        // Takes the last coin total shown in battle. For example, a final "[GameCoinDisplay] Coins
        // : 140" gives "140", and the home screen after the rewards must show exactly that. Last
        // throws if no coin line was printed.
        string coins = System.Text.RegularExpressions.Regex.Matches(screen, @"\[GameCoinDisplay\] Coins : (\d+)").Last().Groups[1].Value;
        Assert.Contains("[Txt_Coin] " + coins, Operator.After(screen, "Portal Keyx3"));

        string save = run.LocalSave("device");
        // The save must carry the battle's outcome: the item record, the stage level, the kill
        // record and the same coin total seen on screen.
        Assert.Contains("<Item><ID>3</ID><Count>3</Count>", save);
        Assert.Contains("<Stage><ID>1</ID><Level>2</Level>", save);
        Assert.Contains("<M><id>1</id><kill>3</kill>", save);
        Assert.Contains("<Money>" + coins + "</Money>", save);
    }

    [Fact]
    public void Loss_TeamFallsToTheGolem_DefeatShownAndHomeWithoutRewards()
    {
        using var run = new GameRun();
        run.StartServer();
        // Dark Cave is played with no skill or touch input, and by the end of the 25-second wait
        // the team is beaten.
        string screen = run.Play(2, "device", AtPortal.Concat(new[]
        {
            "tap UI_StageSelect.NextStage", "tap UI_StageSelect.Play", "wait 25", "tap Game.ExitGame", "wait 5", "show",
        }).ToArray());
        Assert.Contains("[StageName] Dark Cave", screen);
        Assert.Contains("[Text] Defeat", screen);
        // No in-battle coin line is printed for the loss.
        Assert.DoesNotContain("[GameCoinDisplay]", screen);
        Assert.Contains("[Txt_Coin] 0", Operator.After(screen, "[Text] Defeat"));

        string save = run.LocalSave("device");
        // The save holds no items and no kill records, and stage 2 stays at level 1.
        Assert.Contains("<Items></Items>", save);
        Assert.Contains("<Stage><ID>2</ID><Level>1</Level>", save);
        Assert.DoesNotContain("<kill>", save);
    }
}
