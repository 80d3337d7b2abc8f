/*
 * Each test makes a fresh GameRun, sometimes writes JSON into its server state file before
 * StartServer, and drives the game with scripted command lines through Play, whose returned screen
 * text is then searched. Assertions also read the device's local save and prefs, and the server's
 * account record through Operator. Several tests call Play more than once on the same device name,
 * so a later run sees the save, prefs and server state the earlier run left. Operator.Edit changes
 * the server's account between runs.
 */
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The account's features against the server stand-in: save and load, mail and transfer, gems and unlocks, launch lock.</summary>
public class AccountTests
{
    /// <summary>
    /// Builds the two commands that type into an input: a set of the field, then a tap of its
    /// handler with the same text. For example, Type("V", "F", "H", "abc") gives "set V.F abc" and
    /// "tap V.H abc".
    /// </summary>
    static string[] Type(string view, string field, string handler, string text) => new[] { "set " + view + "." + field + " " + text, "tap " + view + "." + handler + " " + text };

    /// <summary>
    /// Reads the number in the first SaveVersion element. With no such element the group is empty
    /// and int.Parse throws, so the test fails there.
    /// </summary>
    static int SaveVersion(string save) => int.Parse(Regex.Match(save, "<SaveVersion>(\\d+)</SaveVersion>").Groups[1].Value);

    [Fact]
    public void SaveAndLoad_TheSaveIsUploadedAndComesBackOffline()
    {
        using var run = new GameRun();
        run.StartServer();
        string first = run.Play(2, "device", StartTests.NewPlayer);
        Assert.Contains("(EnterBtn does not respond)", first);
        string save = run.LocalSave("device");
        Assert.Contains("<PlayerName>Tester</PlayerName>", save);
        // The server account's data field holds the encoded save; finding the name in it after
        // decoding shows the save was uploaded, not only kept on the device.
        Assert.Contains("Tester", GameRun.Decode(Operator.Account(run)["data"].GetValue<string>()));

        // The second run is offline on the same device, so the town comes up from the local save
        // alone: coins show and the scroll-edge prompt does not.
        string again = run.Play(2, "device", StartTests.Offline.Append("show").ToArray());
        Assert.Contains("[Txt_Coin]", again);
        Assert.DoesNotContain("Tap the scroll edge", again);
        Assert.True(SaveVersion(run.LocalSave("device")) > SaveVersion(save), "closing the game offline saves");
    }

    [Fact]
    public void Transfer_BindMailGetCodeMoveToANewDevice_OldDeviceIsWiped()
    {
        using var run = new GameRun();
        File.WriteAllText(run.StateFile, "{\"accounts\":[{\"key\":\"someoneelse00001\",\"mail\":\"taken@example.com\"}]}");
        run.StartServer();
        string mail = "UI_ServerSettingMail";
        // The old device first asks for a transfer code with no mail bound. It then sends the
        // incomplete ann@example, the taken address and a valid one, closing the pop-up after each
        // answered send, and finally asks for the code again.
        string old = run.Play(2, "old", StartTests.NewPlayer
            .Concat(new[] { "tap ViewerStreet.BtnSystemSetting", "wait 1", "press UI_SystemSetting.TransfreCode_Btn Btn_GetTransCode", "tap UI_SystemSetting.BackPev", "wait 1", "tap " + mail + ".DisplayAndSetBack ViewerStreet", "wait 1" })
            .Concat(Type(mail, "MailInputField", "TextUpdate", "ann@example")).Append("press " + mail + ".EnterBtn Btn_SendEmail")
            .Concat(Type(mail, "MailInputField", "TextUpdate", "taken@example.com")).Concat(new[] { "press " + mail + ".EnterBtn Btn_SendEmail", "wait 2", "tap UI_TopInfo.Close" })
            .Concat(Type(mail, "MailInputField", "TextUpdate", "ann@example.com")).Concat(new[] { "press " + mail + ".EnterBtn Btn_SendEmail", "wait 2", "tap UI_TopInfo.Close", "wait 1" })
            .Concat(new[] { "tap ViewerStreet.BtnSystemSetting", "wait 1", "press UI_SystemSetting.TransfreCode_Btn Btn_GetTransCode", "wait 4", "show" }).ToArray());
        // The code request made before any mail was bound must be ignored.
        Assert.Contains("(TransfreCode_Btn does not respond)", old);
        // Only text from the mail screen's title on is checked, so earlier screens cannot satisfy
        // the asserts below.
        string binding = old.Substring(old.IndexOf("[Title] Set your mail address"));
        // The pattern needs the typed incomplete address and the unresponsive EnterBtn on
        // consecutive lines.
        Assert.Matches("ann@example\\n\\(EnterBtn does not respond\\)", binding);
        Assert.Contains("This mail address is already in use.", binding);
        Assert.Contains("Your mail address has been saved.", binding);
        // The issued code is taken from the screen as the nine word characters after [Code]. It
        // must equal what the old device stored in its prefs.
        string code = Regex.Match(binding, "\\[Code\\] (\\w{9})\\n").Groups[1].Value;
        Assert.Equal(code, run.Pref("old", "HeroG_TransfreCode"));

        string transcode = "UI_ServerTranscode";
        // The new device goes from title and terms to the transfer screen and sends three codes.
        // The real one minus its first character (eight characters) leaves EnterBtn unresponsive.
        // A wrong nine-character code is rejected with F12. The real code then succeeds.
        string moved = run.Play(2, "new", StartTests.TitleAndTerms.Concat(new[] { "tap UI_ServerRegistered.Btn_Transcode", "wait 1" })
            .Concat(Type(transcode, "Input_Mail", "InputUpdate_Mail", "ann@example.com"))
            .Concat(Type(transcode, "Input_Trans", "InputUpdate_Trans", code.Substring(1))).Append("press " + transcode + ".EnterBtn Btn_SendTranscode")
            .Concat(Type(transcode, "Input_Trans", "InputUpdate_Trans", "000000000")).Concat(new[] { "press " + transcode + ".EnterBtn Btn_SendTranscode", "wait 3", "tap UI_TopInfo.Close" })
            .Concat(Type(transcode, "Input_Trans", "InputUpdate_Trans", code)).Concat(new[] { "press " + transcode + ".EnterBtn Btn_SendTranscode", "wait 3", "tap UI_TopInfo.Close", "wait 10", "show" }).ToArray());
        Assert.Contains("(EnterBtn does not respond)", moved);
        Assert.Contains("The transfer failed. Code: F12", moved);
        Assert.Contains("Your data has been transferred.", moved);
        Assert.Contains("[Txt_Coin]", moved);
        Assert.DoesNotContain("Tap the scroll edge", moved);
        // The new device now holds the old device's account key and player name, so the existing
        // account moved rather than a new one being made.
        Assert.Equal(run.Pref("old", "HeroG_Key"), run.Pref("new", "HeroG_Key"));
        Assert.Equal("Tester", run.Pref("new", "HeroG_PlayerName"));

        // Back online, the old device is told of the move, and both its key and its local save
        // pref read as empty.
        string back = run.Play(2, "old", Operator.Online("show"));
        Assert.Contains("Your data was moved to another device.", back);
        Assert.Equal("", run.Pref("old", "HeroG_Key"));
        Assert.Equal("", run.Pref("old", "XmlSave"));
    }

    [Fact]
    public void GemsAndUnlocks_TheServerHoldsThemAndTheyComeBackAtLogin()
    {
        using var run = new GameRun();
        // The seeded startGems sets the new account's gems, which the first run shows.
        File.WriteAllText(run.StateFile, "{\"startGems\":120}");
        run.StartServer();
        Assert.Contains("[Txt_Gem] 120", run.Play(2, "device", StartTests.NewPlayer.Append("show").ToArray()));
        // Before the server grants it, the package is not in the local save's Competence list.
        Assert.DoesNotContain("<Competence>HeroG_Package00</Competence>", run.LocalSave("device"));

        // Between runs the server account gets 75 gems and the package stage, and the store gets
        // one pass good priced 5; the next login must pick these up from the server.
        Operator.Edit(run, (s, a) =>
        {
            a["gems"] = 75;
            a["stages"] = new JsonArray("HeroG_Package00");
            s["store"] = new JsonArray(new JsonObject { ["type"] = "S", ["id"] = "Pass_Package00", ["price"] = 5 });
        });
        // The package the server holds shows in the store: its pass good is owned.
        string again = run.Play(2, "device", Operator.Online("show", "tap UI_ServerSettingMail.DisplayAndSetBack ViewerStreet",
            "tap UI_ServerSettingMail.TextUpdate owner@example.com", "press UI_ServerSettingMail.EnterBtn Btn_SendEmail", "wait 3",
            "tap UI_TopInfo.Close", "wait 2", "tap UI_VesionUnlock.DisplayAndSetBack ViewerStreet", "wait 1", "tap UI_VesionUnlock.Buy", "wait 4", "show"));
        // 75 rather than 120 shows that login replaced the device's gem count with the server's.
        Assert.Contains("[Txt_Gem] 75", again);
        // Only text after the mail confirmation is searched, so the Owned label comes from the
        // unlock screen opened afterwards.
        Assert.Contains("Owned", Operator.After(again, "Your mail address has been saved."));
        // The unlock granted on the server has been written into the local save.
        Assert.Contains("<Competence>HeroG_Package00</Competence>", run.LocalSave("device"));
    }

    [Fact]
    public void LaunchLock_TheServersLockStopsTheDevice()
    {
        using var run = new GameRun();
        run.StartServer();
        // A first run creates the account the locks are then set on.
        run.Play(2, "device", StartTests.NewPlayer);
        Operator.Edit(run, (s, a) => a["lock"] = "L14");
        // With lock L14 the launch stops on a display-state message instead of reaching the town.
        Assert.Contains("[DisplayState] 偵測到資料異常，帳號暫時鎖定", run.Play(2, "device", "wait 6", "show"));

        Operator.Edit(run, (s, a) => a["lock"] = "L13");
        // With lock L13 the cheater screen shows instead, and the device also stores "1" in its
        // Cheat pref.
        Assert.Contains("[CheaterText]", run.Play(2, "device", "wait 6", "show"));
        Assert.Equal("1", run.Pref("device", "Cheat"));
        // From now on the local cheat flag reports the device (JZ0j): the server confirms the lock,
        // the save is sent with the default hero and the device stays stopped.
        string hero = Operator.Account(run)["hero"].GetValue<string>();
        Assert.Contains("[CheaterText]", run.Play(2, "device", "wait 6", "show"));
        Assert.NotEqual(hero, Operator.Account(run)["hero"].GetValue<string>());

        // With the lock lifted the server does not confirm it and the game starts.
        Operator.Edit(run, (s, a) => a["lock"] = "");
        // Load Items in the output, with no cheater screen, marks a normal start.
        string lifted = run.Play(2, "device", "wait 6", "show");
        Assert.Contains("Load Items", lifted);
        Assert.DoesNotContain("[CheaterText]", lifted);

        // Offline only the stored lock counts; with the cheat flag too it shows the cheater screen.
        run.StopServer();
        Assert.Contains("[CheaterText]", run.Play(2, "device", "wait 6", "show"));
    }
}
