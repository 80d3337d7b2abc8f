using System;
using System.IO;
using System.Linq;
using Xunit;

/// <summary>The hatchery, opened from the home screen: eggs fed, hatched at once, thrown away and kept in the nest.</summary>
public class HatcheryTests
{
    /// <summary>Lines that give an item on the game-master panel: its slider picks items in the order of their files in GameData/Items.</summary>
    public static string[] GiveItem(int id, int count)
    {
        var dir = new DirectoryInfo(AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(dir.FullName, "Game.sln"))) dir = dir.Parent;
        var files = Directory.GetFiles(Path.Combine(dir.FullName, "src", "Resources", "GameData", "Items"), "*.json").Select(Path.GetFileName).OrderBy(f => f, StringComparer.Ordinal).ToList();
        return new[] { "tap GameMaster.OnItemIdChange " + files.IndexOf("Item_" + id + ".json"), "tap GameMaster.OnItemCountChange " + count, "tap GameMaster.AddItem" };
    }

    [Fact]
    public void Hatchery_HatchesFedAndFeatheredEggs_ThrowsOneAway_AndTheSaveKeepsTheNest()
    {
        using var run = new GameRun();
        run.StartServer();
        string[] pickEgg = { "tap UI_Hatchery.OpenSelectEggView", "wait 1", "tap UI_HatcheryEggSelectButton.BtnDown", "wait 1" };
        string first = run.Play(2, "device", StartTests.NewPlayer.Concat(new[] { "tap GameMaster.DisplayAndSetBack ViewerStreet" })
            .Concat(GiveItem(1101, 4)).Concat(GiveItem(2, 5)).Concat(GiveItem(1201, 1)).Concat(new[] { "tap GameMaster.BackPev", "tap ViewerStreet.BtnHatchery", "wait 2" })
            // Fed its full demand of three Hatch Charms, the first egg hatches.
            .Concat(pickEgg).Concat(new[] { "tap UI_Hatchery.CostItem", "wait 1", "tap UI_ItemConsume.Btn_Max", "tap UI_ItemConsume.Btn_Ok", "wait 5", "tap UI_Hatchery.CloseUnitInfo" })
            .Concat(pickEgg).Concat(new[] { "tap UI_Hatchery.Btn_OpenPodanCheck", "tap UI_Hatchery.Btn_PodanFunction", "wait 5", "tap UI_Hatchery.CloseUnitInfo" })
            .Concat(pickEgg).Concat(new[] { "tap UI_Hatchery.OpenDeleteView", "tap UI_Hatchery.CloseDeleteView", "tap UI_Hatchery.OpenDeleteView", "tap UI_Hatchery.DeleteEgg", "wait 1" })
            // The last egg gets one charm and stays in the nest; no egg is left to put in.
            .Concat(pickEgg).Concat(new[] { "tap UI_Hatchery.CostItem", "wait 1", "tap UI_ItemConsume.Btn_Ok", "wait 2", "tap UI_Hatchery.OpenSelectEggView", "wait 1" }).ToArray());
        Assert.DoesNotContain("\n! ", first);
        Assert.Contains("[EggCount] 4", first);
        Assert.Contains("[Owned] 5", first);
        Assert.Contains("[Use] 3", first);
        Assert.Equal(2, first.Split("[Title] A new troop hatched!").Length - 1);
        Assert.Matches(@"\[UnitName\] (Halberd|Shield) Squad", first);
        Assert.Contains("[Text] Throw this egg away?", first);
        Assert.Contains("[BorthCount] x1", first);
        Assert.Contains("You have no egg to hatch.", first.Substring(first.LastIndexOf("[EggCount] 1")));

        string again = run.Play(2, "device", StartTests.Offline.Concat(new[] { "tap ViewerStreet.BtnHatchery", "wait 2", "show", "tap UI_Hatchery.BackPev",
            "tap ViewerStreet.BtnBarrack", "wait 1", "tap UI_Barrack.Select Front", "wait 2" }).ToArray());
        string nest = again.Substring(again.IndexOf("[Title] Hatchery"));
        Assert.Contains("[BorthCount] x1", nest);
        Assert.Contains("An egg rests in the nest.", nest);
        Assert.DoesNotContain("Put in an egg", nest.Substring(0, nest.IndexOf("[Capacity]")));
        Assert.Contains("[Capacity] 2/5", again);
    }
}
