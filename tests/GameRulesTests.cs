/*
 * Tests for the game's rules that run without a scene: save encoding, money and badge costs, the
 * report on a negative cost, competence grants, language texts, and the ValueBase and Url field
 * formats. The tests share static game state and PlayerPrefs, so parallel runs are disabled for
 * the whole assembly. Before any test, the static constructor sets GAME_PREFS_DIR to a fresh
 * folder under the temp path.
 */
using System;
using System.IO;
using Meltenix.Transcoding;
using UnityEngine;
using UnityEngine.Internal;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The rules that the game's screens rest on and that run without a scene.</summary>
public class GameRulesTests
{
    static GameRulesTests()
    {
        // The "N" format gives 32 hex digits with no dashes, so each test process gets its own
        // folder name.
        Environment.SetEnvironmentVariable("GAME_PREFS_DIR", Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N")));
        Player.QuietLog = true;
    }

    static T Live<T>() where T : MonoBehaviour => UnityEngine.Object.FindObjectOfType<T>() ?? new GameObject(typeof(T).Name).AddComponent<T>();

    [Fact]
    public void HeroCode_RoundTripsTheSaveAndRejectsGarbage()
    {
        Live<HeroCode>();
        string save = "<HeroG><Money>120</Money><PlayerName>Ann; é@#</PlayerName></HeroG>";
        string coded = HeroCode.Encode(save);
        Assert.NotEqual(save, coded);
        Assert.Equal(save, HeroCode.Decode(coded));
        // Text that is not a code decodes to an empty string instead of throwing.
        Assert.Equal("", HeroCode.Decode("not a code"));
    }

    [Fact]
    public void MainData_CostsTakeOnlyWhatIsThere()
    {
        Live<HeroG_Process>();
        // Adding the difference sets the balance to exactly 100 (and badges to 5), whatever
        // earlier tests left.
        MainData.AddMoney(100 - MainData.GetMoney());
        MainData.AddBadge(5 - MainData.GetBadge());
        // 100 - 60 leaves 40; a cost of 41 is more than 40, so it is refused and the balance is
        // untouched.
        Assert.True(MainData.CostMoney(60));
        Assert.Equal(40, MainData.GetMoney());
        Assert.False(MainData.CostMoney(41));
        Assert.Equal(40, MainData.GetMoney());
        Assert.True(MainData.CostBadge(5));
        Assert.False(MainData.CostBadge(1));
        Assert.Equal(0, MainData.GetBadge());
        // Balances in the tens of millions keep their value through the scaled shares.
        MainData.AddMoney(50000000);
        MainData.AddBadge(50000000);
        Assert.True(MainData.CostMoney(10000000));
        Assert.Equal(40000040, MainData.GetMoney());
        Assert.Equal(50000000, MainData.GetBadge());
    }

    [Fact]
    public void MainData_NegativeCostIsReportedAndRefused()
    {
        Live<HeroG_Process>();
        // Clearing the prefs lets the Cheat flag and the XDATA text be checked from empty.
        PlayerPrefs.DeleteAll();
        MainData.AddMoney(100 - MainData.GetMoney());
        Assert.False(MainData.CostMoney(-10));
        Assert.NotEqual(100, MainData.GetMoney());
        Assert.Equal(1, PlayerPrefs.GetInt("Cheat", 0));
        Assert.Contains("MoneyCost=-10", PlayerPrefs.GetString("XDATA", ""));
    }

    [Fact]
    public void MainData_AddCompetenceSkipsAHeldEntryAndGrantsEachNewOnesItem()
    {
        Live<ItemSystem>().LoadAntetype();
        MainData.SetCompetence("Old");
        // Item 4401 is counted first; "Old" is already held and is skipped, so only the new entry
        // adds one item.
        int passes = ItemSystem.ItemCount(4401);
        MainData.AddCompetence("Old,HeroG_Package00");
        Assert.Equal("Old,HeroG_Package00", MainData.Competence);
        Assert.True(MainData.CheckCompetence(HeroG_UnlockPackage.HeroG_Package00));
        Assert.Equal(passes + 1, ItemSystem.ItemCount(4401));
    }

    [Fact]
    public void Language_ReadsTheShippedTextsAndTheirFields()
    {
        var mono = Live<MainData>();
        // One 0.02 s step lets the started coroutine finish loading the texts.
        mono.StartCoroutine(Language.LoadLangueage(mono));
        Player.Step(0.02f);
        // An entry is split on "@" and the index picks a field; a missing field gives "" and an
        // unknown key returns the key itself.
        Assert.Equal("Expedition", Language.GetText(10171, "@", 0));
        Assert.Equal("Hunting", Language.GetText(10172, "@", 0));
        Assert.StartsWith("Hunt the monsters", Language.GetText(10172, "@", 1));
        Assert.Equal("", Language.GetText(10172, "@", 2));
        Assert.Equal("no-such-key", Language.GetText("no-such-key"));
    }

    [Fact]
    public void ValueBase_ListsWithTheSeparatorInsideComeBackWhole()
    {
        // Implicit conversions both ways; an element holding a comma or a percent sign comes back
        // unchanged.
        ValueBase joined = new[] { "a,b", "c", "100%" };
        string[] back = joined;
        Assert.Equal(new[] { "a,b", "c", "100%" }, back);
        int[] numbers = (ValueBase)new[] { 3, -4, 5 };
        Assert.Equal(new[] { 3, -4, 5 }, numbers);
    }

    [Fact]
    public void Url_KeepsFieldsWithTheirSeparatorAndReplacesInPlace()
    {
        var url = new Url("hero");
        url["name"] = "Ann&Bob";
        url["lv"] = 7;
        url["tags"] = new[] { "x,y", "z" };
        // Assigning an existing key replaces its value where it stands, so "name" still comes
        // before "lv" in Data.
        url["name"] = "Cid";
        var read = new Url(url.Data);
        Assert.Equal("hero", read.name);
        Assert.True(read.ContainsKey("tags"));
        Assert.False(read.ContainsKey("gold"));
        Assert.Equal("Cid", (string)read["name"]);
        Assert.Equal(7, (int)read["lv"]);
        Assert.Equal(new[] { "x,y", "z" }, (string[])read["tags"]);
        Assert.Null(read["gold"]);
        Assert.True(url.Data.IndexOf("name=") < url.Data.IndexOf("lv="));
    }
}
