using System.Linq;
using Xunit;

/// <summary>The building editor: a building tapped in edit mode, its unlocked shells cycled, the choice kept in the save.</summary>
public class BuildEditorTests
{
    [Fact]
    public void BuildEditor_CyclesUnlockedShellsWhoseAffixesReachTroopsAndKeepsTheChoice()
    {
        using var run = new GameRun();
        run.StartServer();
        string[] edit = { "tap ViewerStreet.Btn_EditorBuild true", "touch 320 240", "wait 1" };
        string first = run.Play(2, "device", StartTests.NewPlayer.Concat(edit).Concat(new[] {
            "tap UI_BuildEditor.Btn_NextShell", "tap UI_BuildEditor.Btn_NextShell", "tap UI_BuildEditor.Btn_PevShell",
            "tap UI_BuildEditor.BackPev", "tap ViewerStreet.BtnHeroG_Store", "wait 1", "tap ViewerStreet.Btn_EditorBuild false",
            "tap ViewerStreet.BtnBarrack", "wait 1", "tap UI_Barrack.Select Front", "wait 2", "tap UI_BarrackUnit.BackPev", "tap UI_Barrack.BackPev",
            "tap ViewerStreet.BtnSystemSetting", "tap UI_SystemSetting.BtnExitGame", "wait 5" }).ToArray());
        Assert.DoesNotContain("\n! ", first);
        // The store, tapped in edit mode, has no skins: it opens nothing and the barrack still opens after it.
        // Two of the barrack's three shells are unlocked: next, next wraps round, previous.
        Assert.Equal(new[] { "(1/2)", "(2/2)", "(1/2)", "(2/2)" }, GameMasterTests.Lines(first, "[IndexInfo] "));
        Assert.Equal(new[] { "Barrack", "Stone Barrack", "Barrack", "Stone Barrack" }, GameMasterTests.Lines(first, "[BuildingName] "));
        // The shell's team (+20) and all-unit (+10) affixes on the 30 HP troop.
        Assert.Contains("HP: 60 ", first);

        string again = run.Play(2, "device", StartTests.Offline.Concat(edit).ToArray());
        Assert.Equal(new[] { "Stone Barrack" }, GameMasterTests.Lines(again, "[BuildingName] "));
    }
}
