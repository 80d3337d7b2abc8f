using System.Linq;
using Xunit;

/// <summary>The smithy, opened from the home screen: one piece of gear melted into another, kept in the save.</summary>
public class SmithyTests
{
    static readonly string[] ChooseTarget =
    {
        "tap ViewerStreet.BtnSmithy", "wait 2", "tap UI_Smithy.Btn_OpenEquipSelecter", "wait 1",
        "tap UI_SmithyEquipSelectButton.BtnDown", "tap UI_SmithyEquipSelect.Btn_SelectEquip", "wait 1",
    };

    [Fact]
    public void Smithy_MeltsTheOldSwordIntoTheTrainingSword_AndTheSaveKeepsIt()
    {
        using var run = new GameRun();
        run.StartServer();
        string first = run.Play(2, "device", StartTests.NewPlayer.Concat(new[]
        {
            // The game-master panel hands out the one-star weapons: the Training Sword and the Old Sword.
            "tap GameMaster.DisplayAndSetBack ViewerStreet", "tap EquipSystem.GetAllWeapon", "tap GameMaster.BackPev", "wait 1",
            "tap ViewerStreet.BtnSmithy", "wait 2", "press UI_Smithy.UpgradeButton Btn_OpenUpgradeSelecter", // no target chosen yet
        }).Concat(ChooseTarget.Skip(2)).Concat(new[]
        {
            "press UI_Smithy.UpgradeBtn Btn_Upgrade", // no material chosen yet
            "press UI_Smithy.UpgradeButton Btn_OpenUpgradeSelecter", "wait 1",
            "tap UI_SmithyUpgradeSelectButton.BtnDown", "tap UI_SmithyUpgradeSelect.Close", "wait 1",
            "press UI_Smithy.UpgradeBtn Btn_Upgrade", "wait 1", "tap UI_SmithyPreview.Btn_Upgrade", "wait 3",
            "press UI_Smithy.UpgradeButton Btn_OpenUpgradeSelecter", "wait 1", "tap UI_Smithy.Btn_Pev", "wait 1",
        }).ToArray());
        Assert.DoesNotContain("\n! ", first);
        Assert.Contains("(UpgradeButton does not respond)", first);
        Assert.Contains("(UpgradeBtn does not respond)", first);
        Assert.Contains("[ItemName] Training Sword", first);
        Assert.Contains("[ItemName] Old Sword", first);
        // 120 + 10 + up to 3 affixes of 3-6 each: level 1 (100) but not level 2 (300).
        string upgraded = first.Substring(first.IndexOf("[LvUpgrade] +1"));
        Assert.Contains("[EquipLevel] +1", upgraded);
        Assert.Contains("You have nothing that can be used as material.", upgraded.Substring(upgraded.IndexOf("[EquipLevel] +1")));

        string again = run.Play(2, "device", StartTests.Offline.Concat(ChooseTarget).Concat(new[] { "press UI_Smithy.UpgradeButton Btn_OpenUpgradeSelecter", "wait 1" }).ToArray());
        Assert.Contains("[Level] +1", again);
        Assert.Contains("[EquipLevel] +1", again);
        Assert.Contains("You have nothing that can be used as material.", again);
    }
}
