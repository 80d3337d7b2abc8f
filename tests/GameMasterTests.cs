using System.Linq;
using Xunit;

/// <summary>The game-master panel, opened from the home view as its button's listener does.</summary>
public class GameMasterTests
{
    [Fact]
    public void GameMaster_SetsItemCountsUnlocksStagesGivesTroopsAndStartsANewSave()
    {
        using var run = new GameRun();
        run.StartServer();
        string screen = run.Play(2, "device", StartTests.NewPlayer.Concat(new[] {
            "tap GameMaster.DisplayAndSetBack ViewerStreet", "tap GameMaster.OnItemIdChange 0",
            "tap GameMaster.OnItemCountChange 25", "tap GameMaster.AddItem", "tap GameMaster.OnItemCountChange 7", "tap GameMaster.AddItem",
            "tap GameMaster.UnlockAllStage", "tap GameMaster.GetAllArmy", "tap GameMaster.GetAllArmy", "tap GameMaster.BackPev",
            "tap ViewerStreet.BtnBarrack", "wait 1", "tap UI_Barrack.Select Front", "wait 2", "tap UI_BarrackUnit.BackPev", "tap UI_Barrack.BackPev",
            "tap ViewerStreet.BtnTeleport", "wait 1", "tap UI_StageSelect.PevStage", "tap UI_StageSelect.BackPev",
            "tap GameMaster.DisplayAndSetBack ViewerStreet", "tap GameMaster.DelData", "wait 2", "tap GameMaster.DisplayAndSetBack ViewerStreet" }).ToArray());
        Assert.DoesNotContain("\n! ", screen);
        string panel = screen.Substring(screen.IndexOf("[ItemCount]"));
        // The count is set, not added to: 25, then 7.
        Assert.Equal(new[] { "0", "25", "7" }, Lines(panel, "[ItemCount] ").Take(3));
        // Pressed twice, the troops come once: one of each of the twelve classes.
        Assert.Contains("[Capacity] 12/", panel);
        Assert.Contains("[StageName] Sealed Ruins", panel);
        // A new save: the intro story plays again and the item is back to none.
        string renewed = panel.Substring(panel.IndexOf("[StageName] Sealed Ruins"));
        Assert.Contains("[Text] Skip", renewed);
        Assert.Equal("0", Lines(renewed, "[ItemCount] ").Last());
    }

    /// <summary>The texts shown under one object name, in order.</summary>
    internal static string[] Lines(string screen, string prefix) =>
        screen.Split('\n').Where(l => l.StartsWith(prefix)).Select(l => l.Substring(prefix.Length).Trim()).ToArray();
}
