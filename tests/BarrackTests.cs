using System.Linq;
using Xunit;

/// <summary>The barrack, opened from the home screen: team positions, troop gear and expelling a troop, kept in the save.</summary>
public class BarrackTests
{
    [Fact]
    public void Barrack_PutsATroopInFrontWithGear_ExpelsAnother_AndTheSaveKeepsIt()
    {
        using var run = new GameRun();
        run.StartServer();
        string first = run.Play(2, "device", StartTests.NewPlayer.Concat(new[]
        {
            // The game-master panel hands out troops of classes 2-13 and the listed gear.
            "tap GameMaster.GetAllArmy", "tap EquipSystem.Btn_DoGetEquipOnDataInputE",
            "tap ViewerStreet.BtnBarrack", "wait 2", "tap UI_Barrack.Select Front", "wait 2",
            "tap UI_BarrackUnit.Btn_SelectEquip 1", // the Chick Squad has no socket: nothing opens
            "tap UI_BarrackUnit.Btn_NextType", "wait 2", "tap UI_BarrackUnit.Btn_NextType", "wait 2", "tap UI_BarrackUnit.Btn_NextType", "wait 2",
            "tap UI_BarrackUnit.Btn_Next", "tap UI_BarrackUnit.Btn_Pev", "tap UI_BarrackUnit.Btn_Next",
            "tap UI_BarrackUnit.Btn_SelectEquip 1", "wait 1",
            "tap UI_BarrackUnitTroopEquipSelectField[2].OnBtnDown", "tap UI_BarrackUnitTroopEquipSelect.Close",
            "tap UI_BarrackUnit.Btn_OK", "wait 1",
            "tap UI_Barrack.Select Center", "wait 2", // the Halberd Squad stands in front, so it is not offered here
            "tap UI_BarrackUnit.Btn_Pev", "tap UI_BarrackUnit.OpenDelTroop", "tap UI_BarrackUnit.DelTroop", "wait 2",
            "tap UI_BarrackUnit.Btn_OK", "wait 1",
        }).ToArray());
        int halberd = first.IndexOf("[Name] Halberd Squad");
        Assert.True(halberd > 0 && first.IndexOf("[EquipName]") > halberd);
        Assert.Contains("[TroopTypeName] Elementalists", first);
        Assert.Contains("[EquipName] Troop Badge", first);
        Assert.Contains("Equipment affixes", first);
        Assert.Contains("[Index] (1/5)", first);
        Assert.Contains("[Index] (1/4)", first);
        Assert.Contains("[Text] Expel this troop for good?", first);
        Assert.Contains("[Capacity] 11/5", first);

        string again = run.Play(2, "device", StartTests.Offline.Concat(new[] { "tap ViewerStreet.BtnBarrack", "wait 2", "tap UI_Barrack.Select Front", "wait 2", "show" }).ToArray());
        string front = again.Substring(again.IndexOf("[Name]"));
        Assert.StartsWith("[Name] Halberd Squad", front);
        Assert.Contains("Equipment affixes", front);
        Assert.Contains("[Capacity] 11/5", front);
    }
}
