/*
 * Follows research across three host runs on one device. In the first run, a new player finds
 * research blocked, gets 15 crystals from the GameMaster screen and spends them. An offline
 * restart then pays for a gem research through the server. After the operator raises the gems, an
 * online run buys the next level. Each later run reads the levels and counts kept from the runs
 * before it.
 */
using System.IO;
using System.Linq;
using Xunit;

/// <summary>The laboratory, opened from the home screen: research paid in crystals and, through the server, in gems.</summary>
public class TechnologyTests
{
    [Fact]
    public void Research_SpendsCrystalsOrGems_RaisesTheLevelAndTheBarrackCapacity_AndTheSaveKeepsIt()
    {
        using var run = new GameRun();
        // The server's operator: new accounts start with 8 gems; the vault's research event costs 5, then 10.
        File.WriteAllText(run.StateFile, "{\"startGems\": 8, \"events\": {\"Tec_701\": [-5, -10]}}");
        run.StartServer();
        string first = run.Play(2, "device", StartTests.NewPlayer.Concat(new[]
        {
            "tap ViewerStreet.BtnTechnology", "wait 3", "tap UI_GameGuide.Btn_Close", "wait 1",
            "tap UI_Technology.DrawHero", "wait 2", "tap UI_TechnologyItem[1].TecDown", "wait 1", // Leadership waits for the laboratory
            "tap UI_TechnologyUpgrade.CloseWindow", "wait 2",
            "tap UI_Technology.DrawFacility", "wait 2", "tap UI_TechnologyItem[1].TecDown", "wait 1",
            "tap UI_TechnologyUpgrade.UpgradeTec", "wait 1", // no crystals yet: nothing happens
            "tap UI_TechnologyUpgrade.CloseWindow", "wait 1", "tap UI_Technology.BackPev", "wait 1",
            "tap GameMaster.DisplayAndSetBack ViewerStreet", "wait 1", "tap GameMaster.OnItemCountChange 15", "tap GameMaster.AddItem", "tap GameMaster.BackPev", "wait 1",
            "tap ViewerStreet.BtnTechnology", "wait 3", "tap UI_Technology.DrawFacility", "wait 2", "tap UI_TechnologyItem[1].TecDown", "wait 1",
            "tap UI_TechnologyUpgrade.UpgradeTec", "wait 1", "tap UI_ItemConsume.Btn_Max", "tap UI_ItemConsume.Btn_Ok", "wait 3",
            "tap UI_TechnologyLevelUp.Close", "tap UI_TechnologyUpgrade.CloseWindow", "wait 2", "tap UI_Technology.BackPev", "wait 1",
            "tap ViewerStreet.BtnBarrack", "wait 2", "tap UI_Barrack.Select Front", "wait 2",
        }).ToArray());
        // The output is split at the line the GameMaster prints for the 15 added crystals. So
        // before holds only what the screens showed with no crystals, and after holds everything
        // that followed.
        int crystals = first.IndexOf("[AddItemCount] 15");
        string before = first.Substring(0, crystals), after = first.Substring(crystals);
        Assert.Contains("[TecName] Leadership", before);
        Assert.Contains("[Text] Needs a higher laboratory level", before);
        Assert.Contains("[TecName] Bigger Warehouse", before);
        Assert.Contains("[Text] Cannot research", before);
        // With no crystals, UpgradeTec opens no count prompt.
        Assert.DoesNotContain("How many?", before);
        Assert.Contains("[Use] 10", after);
        Assert.Contains("[Title] Bigger Barracks reached a new level!", after);
        // Btn_Max spends 10 of the 15 crystals, leaving 15 − 10 = 5.
        Assert.Contains("[CrystalCount] x5", after);
        Assert.Contains("[TecName] Bigger Barracks\n[Level] Lv.1", after);
        Assert.Contains("[Capacity] 0/8", after);

        // Started offline, the gem research asks for the server, then pays 5 of the 8 gems; the next level costs 10.
        string again = run.Play(2, "device", StartTests.Offline.Concat(new[]
        {
            "tap ViewerStreet.BtnTechnology", "wait 3", "tap UI_Technology.DrawFacility", "wait 2",
            "tap UI_Technology.DrawSpecial", "wait 2", "tap UI_TechnologyItem[1].TecDown", "wait 1",
            "tap UI_TechnologyUpgrade.UpgradeTec", "wait 1", "tap UI_YesOrNo.Btn_Yes", "wait 6",
            "tap UI_TechnologyUpgrade.Btn_BuyTec", "wait 4", "tap UI_TechnologyLevelUp.Close", "wait 1",
            "tap UI_TechnologyUpgrade.UpgradeTec", "wait 2", "tap UI_TopInfo.Close", "wait 1",
            "tap UI_TechnologyUpgrade.CloseWindow", "wait 2", "tap UI_Technology.BackPev", "wait 2",
        }).ToArray());
        // Lv.1 and the 5 crystals come from the first run, read back from the device's PlayerPrefs
        // folder.
        Assert.Contains("[TecName] Bigger Barracks\n[Level] Lv.1", again);
        Assert.Contains("[CrystalCount] x5", again);
        Assert.Contains("[Progress] 5 more to the next level", again);
        Assert.Contains("[Text] This needs the server. Connect now?", again);
        Assert.Contains("[GemCostInfo] Pay 5 gems to finish this research now?", again);
        Assert.Contains("[Title] Storage Vault reached a new level!", again);
        // After paying 5 of the 8 starting gems, 3 remain, which is below the 10 the next level
        // costs, so the second UpgradeTec shows this message.
        Assert.Contains("[Txt] You do not have enough gems.", again);
        Assert.Contains("[TecName] Storage Vault\n[Level] Lv.1", again);
        Assert.Contains("[Txt_Gem] 3", again);

        // Given 12 gems, the second level takes its own price.
        run.StopServer();
        // Edit runs while the server is stopped, and the restart then starts the server from the
        // edited file.
        Operator.Edit(run, (state, account) => account["gems"] = 12);
        run.StartServer();
        string second = run.Play(2, "device", Operator.Online(
            "tap ViewerStreet.BtnTechnology", "wait 3", "tap UI_Technology.DrawSpecial", "wait 2", "tap UI_TechnologyItem[1].TecDown", "wait 1",
            "tap UI_TechnologyUpgrade.UpgradeTec", "wait 1", "tap UI_TechnologyUpgrade.Btn_BuyTec", "wait 4", "tap UI_TechnologyLevelUp.Close", "wait 1",
            "tap UI_TechnologyUpgrade.CloseWindow", "wait 2", "tap UI_Technology.BackPev", "wait 2"));
        Assert.Contains("[GemCostInfo] Pay 10 gems to finish this research now?", second);
        Assert.Contains("[TecName] Storage Vault\n[Level] Lv.2", second);
        // The second level leaves 12 − 10 = 2 gems, and the server account holds the same count.
        Assert.Contains("[Txt_Gem] 2", second);
        Assert.Equal(2, Operator.Account(run)["gems"].GetValue<int>());
    }
}
