/*
 * Tests for the monster book and the troop book, each run as scripted taps through GameRun, with
 * asserts on the screen text it prints. The monster book test plays twice. Between the two runs,
 * RecordKills edits the device's prefs.json. It decodes the save with HeroCode, rebuilds the
 * monster book from the shipped entries plus the saved node, and adds kills through
 * MonsterBookSystem.KillEnemy. It then writes the book's XML back, encoded, so the offline second
 * run starts with those kills.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Xml;
using UnityEngine;
using Xunit;

/// <summary>The monster book and the troop book, opened from home as the home screen's buttons open them.</summary>
public class BookTests
{
    /// <summary>
    /// Finds the scene's component of this type, or adds one on a new GameObject named after the
    /// type, so repeated calls reuse one instance.
    /// </summary>
    static T Live<T>() where T : MonoBehaviour => Object.FindObjectOfType<T>() ?? new GameObject(typeof(T).Name).AddComponent<T>();

    /// <summary>The device's save, read and written through the game's own encoding.</summary>
    static XmlDocument Save(string prefsFile, XmlDocument write = null)
    {
        // Makes sure a HeroCode component exists before its static Encode and Decode are called.
        Live<HeroCode>();
        // prefs.json maps each key to a string array; the encoded save XML sits at index 1 of the
        // "XmlSave" entry.
        var prefs = JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(prefsFile));
        if (write != null)
        {
            // Only that one element is replaced, then the whole file is rewritten.
            prefs["XmlSave"][1] = HeroCode.Encode(write.OuterXml);
            File.WriteAllText(prefsFile, JsonSerializer.Serialize(prefs));
        }
        // On a write, the returned document is decoded from the text just stored, so it shows what
        // the next run will load.
        var doc = new XmlDocument();
        doc.LoadXml(HeroCode.Decode(prefs["XmlSave"][1]));
        return doc;
    }

    /// <summary>
    /// Kills recorded as a battle records them (EnemyUnit.Die -> MonsterBookSystem.KillEnemy) on the
    /// shipped book entries, and the book written into the device's save by MonsterBookSystem.XmlData.
    /// </summary>
    static void RecordKills(string prefsFile, params (int id, int kills)[] kills)
    {
        var save = Save(prefsFile);
        // Order matters: shipped fields, then the book, then the saved node on top, so earlier
        // counts in the save are kept before new kills are added.
        Live<MonsterBookSystem>();
        MonsterBookSystem.Data_LoadFidles();
        Live<MonsterBookSystem>().LoadMonsterBook();
        var node = save.SelectSingleNode("HeroG/MonsterBook");
        MonsterBookSystem.LoadXML(node);
        foreach (var (id, n) in kills)
            for (int i = 0; i < n; i++) MonsterBookSystem.KillEnemy(MonsterBookSystem.Books[id]);
        var books = new XmlDocument();
        // XmlData returns characters, which are parsed and imported into the save document,
        // replacing the old MonsterBook node in place.
        books.LoadXml(new string(MonsterBookSystem.XmlData().GetData()));
        node.ParentNode.ReplaceChild(save.ImportNode(books.DocumentElement, true), node);
        Save(prefsFile, save);
    }

    [Fact]
    public void MonsterBook_ListsKilledMonstersByTabAndPaysACompleteEntryOnce()
    {
        using var run = new GameRun();
        run.StartServer();
        // A new player has killed nothing, so the book lists no monster entries.
        string first = run.Play(2, "device", StartTests.NewPlayer.Concat(new[] { "tap UI_MonsterBook.DisplayAndSetBack ViewerStreet", "wait 1" }).ToArray());
        Assert.DoesNotContain("[MonsterName]", first);

        string prefs = Path.Combine(run.Folder, "device", "prefs.json");
        // Slime (id 1) gets 3 kills; King Slime (id 2) gets 1200, enough to complete its entry.
        RecordKills(prefs, (1, 3), (2, 1200));
        string screen = run.Play(2, "device", StartTests.Offline.Concat(new[]
        {
            "tap UI_MonsterBook.DisplayAndSetBack ViewerStreet", "wait 1",
            "tap UI_MonsterBook.Btn_Select_Legend", "tap UI_MonsterBook.Btn_Select_Boss",
            "tap UI_MonsterBook.Btn_DisplayMonster MonsterBtnAsset(Clone)", "look UI_MonsterBook.Slider.enabled",
            "tap UI_MonsterBook.Btn_DisplayMonster MonsterBtnAsset(Clone)",
            "tap UI_MonsterBook_DisplayMonster.Hide", "tap UI_MonsterBook.BackPev", "wait 1",
            "tap ViewerStreet.BtnSystemSetting", "tap UI_SystemSetting.BtnOpenExitCheck", "tap UI_SystemSetting.BtnExitGame", "wait 3",
        }).ToArray());
        Assert.Contains("[MonsterName] Slime\n[MonsterCount] 3/999", screen);
        // King Slime is complete and Stone Golem, never killed, is absent; the complete entry
        // offers 10 badges.
        Assert.Contains("[MonsterName] King Slime\n[MonsterCount] 999/999", screen);
        Assert.DoesNotContain("Stone Golem", screen);
        Assert.Contains("[RewardViewInfo] Badges x 10", screen);
        // Paying the reward opens no displayer, so the list stays scrollable.
        Assert.Contains("UI_MonsterBook.Slider.enabled = True", screen);
        // The complete entry is drawn in yellow, and the badge total reads 10 after one payment.
        Assert.Contains("[MonsterCount] <color=yellow>999/999</color>", screen);
        Assert.Contains("[MonsterValue] <color=yellow>HP: </color>300", screen);
        Assert.Contains("[Txt_Badge] 10", screen);

        // The save is read after the in-game exit: 10 badges, reward flag rwd set on entry 2, and
        // entry 1 still at 3 kills.
        var save = Save(prefs).SelectSingleNode("HeroG");
        Assert.Equal("10", save.SelectSingleNode("Badge").InnerText);
        Assert.Equal("1", save.SelectSingleNode("MonsterBook/books/M[id='2']/rwd").InnerText);
        Assert.Equal("3", save.SelectSingleNode("MonsterBook/books/M[id='1']/kill").InnerText);
    }

    [Fact]
    public void TroopBook_ListsUnlockedClassesByTab()
    {
        using var run = new GameRun();
        run.StartServer();
        string screen = run.Play(2, "device", StartTests.NewPlayer.Concat(new[]
        {
            "tap UI_TroopBook.DisplayAndSetBack ViewerStreet", "tap UI_TroopBook.Btn_Select_Element", "tap UI_TroopBook.BackPev",
            "tap GameMaster.DisplayAndSetBack ViewerStreet", "tap GameMaster.GetAllArmy", "tap GameMaster.BackPev",
            "tap UI_TroopBook.DisplayAndSetBack ViewerStreet", "tap UI_TroopBook.Btn_Select_Element",
            "tap UI_TroopBook.Btn_DisplayMonster TroopBtnAsset(Clone)", "show",
        }).ToArray());
        // Text before the first [ItemName] line comes from the first book visit, before
        // GetAllArmy: only Chick Squad is unlocked and no Mages appear.
        int unlocked = screen.IndexOf("[ItemName]");
        Assert.Contains("[TroopName] Chick Squad", screen.Substring(0, unlocked));
        Assert.DoesNotContain("Mages", screen.Substring(0, unlocked));
        // From the last [TroopValue] line on is the element tab shown at "show", after all troops
        // were given.
        string shown = screen.Substring(screen.LastIndexOf("[TroopValue]"));
        Assert.Contains("[TroopName] Fire Mages", shown);
        Assert.Contains("[TroopName] Wind Mages", shown);
        Assert.Contains("[TroopInfo] Mages that throw fire", shown);
        Assert.DoesNotContain("Chick Squad", shown);
    }
}
