using System.Linq;
using Xunit;

/// <summary>The warehouse, opened from the home screen: its tabs, item info, locking, deleting, and what does not fit.</summary>
public class WarehouseTests
{
    static string[] Open(string tab) => new[] { "tap UI_Warehouse." + tab, "wait 2", "tap UI_Warehouse.OnButtonDown Field(Clone)", "tap UI_WarehouseItemInfo.Close" };
    // In delete mode a tap on the first slot selects gear (an item asks how many); a second Delete asks to confirm.
    static readonly string[] DeleteFirst = { "tap UI_Warehouse.DelItem", "tap UI_Warehouse.OnButtonDown Field(Clone)", "wait 1" };

    [Fact]
    public void Warehouse_ListsLocksAndDeletes_FullBagOverflows_AndTheSaveKeepsIt()
    {
        using var run = new GameRun();
        run.StartServer();
        string first = run.Play(2, "device", StartTests.NewPlayer.Concat(new[] { "tap GameMaster.DisplayAndSetBack ViewerStreet" })
            // 25 eggs of one per stack: the bag holds 20 stacks, the rest is kept aside.
            .Concat(HatcheryTests.GiveItem(1101, 25)).Concat(HatcheryTests.GiveItem(1301, 1))
            .Concat(new[] { "tap EquipSystem.Btn_DoGetEquipOnDataInputE", "tap GameMaster.BackPev", "tap ViewerStreet.BtnWarehouse" })
            .Concat(Open("BtnDrawWeapon"))
            // The locked sword cannot be picked for deleting.
            .Concat(new[] { "tap UI_Warehouse.Btn_StartLock", "tap UI_Warehouse.OnButtonDown Field(Clone)", "tap UI_Warehouse.Btn_StartLock" })
            .Concat(DeleteFirst).Concat(new[] { "tap UI_Warehouse.DelItem", "wait 1" })
            .Concat(new[] { "tap UI_Warehouse.BtnDrawArmor", "wait 2" }).Concat(DeleteFirst).Concat(new[] { "tap UI_Warehouse.DelItem", "wait 1", "tap UI_WarehouseItemDelCheck.Btn_Cancel", "wait 2" })
            .Concat(DeleteFirst).Concat(new[] { "tap UI_Warehouse.DelItem", "wait 1", "tap UI_WarehouseItemDelCheck.Btn_OK", "wait 2" })
            .Concat(Open("BtnDrawArmor")).Concat(Open("BtnDrawAdornment"))
            .Concat(new[] { "tap UI_Warehouse.BtnDrawItems", "wait 3" }).Concat(DeleteFirst).Concat(new[] { "tap UI_ItemConsume.Btn_Ok", "wait 1", "tap UI_WarehouseItemDelCheck.Btn_OK", "wait 3", "tap UI_Warehouse.DelItem" })
            .Concat(Open("BtnDrawQuestItem")).Concat(Open("BtnDrawBuildShell")).Concat(new[] { "tap UI_Warehouse.Btn_Close", "wait 1",
                // The welcome mail's keys take the freed slot; the eggs kept aside are shown on the overflow screen.
                "tap ViewerStreet.BtnMailBox", "wait 2", "tap UI_MailBoxListBtn.BtnDown", "tap UI_MailBox.Btn_GetReward", "wait 3", "tap UI_MissionGetReward.Btn_Close", "wait 2",
                "tap UI_ItemFull.Btn_CloseItemFullTip", "tap UI_ItemFull.Btn_SetItemType 4", "wait 2",
                "tap UI_ItemFullFieldMyItem.OnItemIntoTrash", "wait 3", "tap UI_ItemFullFieldFullItem.OnTrashIntoItem", "wait 3",
                "tap UI_ItemFull.Btn_OpenEndCheck", "tap UI_ItemFull.Btn_CloseFullItemView", "wait 1", "tap UI_MailBox.BackPev",
                "tap ViewerStreet.BtnWarehouse", "wait 1", "tap UI_Warehouse.Btn_Close" }).ToArray());
        Assert.DoesNotContain("\n! ", first);
        Assert.Contains("[ItemName] Training Sword", first);
        // Only the helmet is picked: once kept by Cancel, then deleted.
        Assert.Equal(2, Lines(first, "[Text] Selected").Length);
        string deleted = first.Substring(first.LastIndexOf("[EquipInfo] Delete 1 selected items?"));
        Assert.Contains("[ItemName] Leather Vest", deleted);
        Assert.Contains("[ItemName] Swift Ring", deleted);
        Assert.Contains("[Owned] 20", deleted);
        Assert.Contains("[DelCount] 1", deleted);
        Assert.Contains("[ItemName] Old Map", deleted);
        Assert.Contains("[ItemName] Barrack", deleted);
        string full = deleted.Substring(deleted.IndexOf("[Title] Too many items"));
        Assert.Equal(5, Lines(full.Substring(0, full.IndexOf("[MyCount]")), "[ExtraCount] 1").Length);
        Assert.Contains("[MyCount] 5", full);
        Assert.Contains("[Text] Leave? Everything left over is lost.", full);

        string again = run.Play(2, "device", StartTests.Offline.Concat(new[] { "tap ViewerStreet.BtnWarehouse", "wait 2" })
            .Concat(DeleteFirst).Concat(new[] { "tap UI_Warehouse.DelItem" }).Concat(Open("BtnDrawArmor")).Concat(new[] { "tap UI_Warehouse.BtnDrawItems", "wait 3" }).ToArray());
        Assert.DoesNotContain("Selected", again);
        Assert.Contains("[ItemName] Leather Vest", again);
        Assert.Contains("[Count] 5", again);
        Assert.Equal(19, Lines(again, "[Count] 1").Length);
    }

    static string[] Lines(string screen, string line) => screen.Split('\n').Where(l => l.TrimEnd() == line).ToArray();
}
