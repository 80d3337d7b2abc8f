using System.Linq;
using Xunit;

/// <summary>The hero's equipment, opened from the home screen, kept in the save.</summary>
public class HeroEquipTests
{
    // The hero's values: the info text up to the equipment set lines.
    static string Values(string screen)
    {
        string line = screen.Split('\n').Last(l => l.StartsWith("[HeroInfo]"));
        return line.Substring(0, line.IndexOf("/  /"));
    }

    [Fact]
    public void HeroEquip_WearsAWeaponAndARing_NotTheRingTwice_AndTheSaveKeepsThem()
    {
        using var run = new GameRun();
        run.StartServer();
        string first = run.Play(2, "device", StartTests.NewPlayer.Concat(new[]
        {
            "tap EquipSystem.Btn_DoGetEquipOnDataInputE", "tap ViewerStreet.BtnHeroHouse", "wait 2", "show",
            "tap UI_HeroEquip.OpenSelectEquip Weapon", "wait 1", "tap UI_HeroEquipSelectField[2].OnBtnDown", "tap UI_HeroEquipSelect.Close",
            "tap UI_HeroEquip.OpenSelectEquip Adronment1", "wait 1", "tap UI_HeroEquipSelectField[2].OnBtnDown", "tap UI_HeroEquipSelect.Close",
            // The ring worn in the first slot is not offered for the second.
            "tap UI_HeroEquip.OpenSelectEquip Adronment2", "wait 1", "tap UI_HeroEquipSelectField[2].OnBtnDown", "tap UI_HeroEquipSelect.Close",
            "tap UI_HeroEquip.Btn_Back", "wait 1",
        }).ToArray());
        Assert.Contains("[HeroInfo] HP: 100 / Damage: 6~10 / Attack interval: 1.25(s) / Defence: 10% / Move speed: 1.2 /", first);
        Assert.Contains("[EquipName] Training Sword", first);
        Assert.Contains("[EquipName] Swift Ring", first);
        Assert.Contains("! no live UI_HeroEquipSelectField[2]", first);
        string worn = Values(first);
        Assert.DoesNotContain("Damage: 6~10", worn);
        Assert.DoesNotContain("Move speed: 1.2 ", worn);

        string again = run.Play(2, "device", StartTests.Offline.Concat(new[] { "tap ViewerStreet.BtnHeroHouse", "wait 2", "show" }).ToArray());
        Assert.Equal(worn, Values(again));
    }
}
