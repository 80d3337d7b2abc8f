using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>System settings: the music button mutes and unmutes, the advanced switches kept for the next start, the exit check and the game's own exit.</summary>
public class SettingsTests
{
    static readonly string[] Settings = { "tap ViewerStreet.BtnSystemSetting", "tap UI_SystemSetting.Btn_AdvancedSettingsDisplay true", "tap UI_Switch_SetBatteHPType.Btn_OnSwDown" };
    static readonly string[] Leave = { "tap UI_SystemSetting.Btn_AdvancedSettingsDisplay false", "tap UI_SystemSetting.BtnOpenExitCheck", "tap UI_SystemSetting.BtnCloseExitCheck", "show",
        "tap UI_SystemSetting.BtnOpenExitCheck", "tap UI_SystemSetting.BtnExitGame", "wait 5", "show" };

    [Fact]
    public void Settings_SwitchesAreKeptAndTheExitSavesUploadsWhenLoggedInAndQuits()
    {
        using var run = new GameRun();
        run.StartServer();
        string first = run.Play(2, "device", StartTests.NewPlayer.Concat(Settings).Concat(new[] { "tap UI_Switch_SetBatteUIPosition.Btn_OnSwDown",
            "tap MusicBtn#Btn_Music.BtnSetVolume", "look MusicBtn#Btn_Music.icon.color", "tap MusicBtn#Btn_Music.BtnSetVolume", "look MusicBtn#Btn_Music.icon.color" }).Concat(Leave).ToArray());
        // Muted, the music button's icon turns grey; unmuted, white again.
        Assert.Matches(@"icon\.color = RGBA\(0\.500, 0\.500, 0\.500, 1\.000\)[^=]*icon\.color = RGBA\(1\.000, 1\.000, 1\.000, 1\.000\)", first);
        Assert.Contains("[VersionTxt] Ver1.0", first);
        Assert.Contains("[Title] Advanced settings", first);
        Assert.DoesNotContain("\n! ", first);
        // The exit check shows on each open and not on the screen printed while it is closed; the game's exit ends the program before the last "show".
        Assert.Equal(2, Regex.Matches(first, @"\[Text\] Save and leave the game\?").Count);
        Assert.Equal(2, Regex.Matches(first, @"\[Title\] Settings").Count);
        Assert.Equal(("1", "1"), Setting(run));
        // The server holds the exit's save; quitting (OnDisable) saved once more on the device.
        // The device's save first: reading it sets up the game's decoder, which the server's save needs too.
        int saved = LocalVersion(run), uploaded = ServerVersion(run);
        Assert.Equal(saved - 1, uploaded);

        // Offline next start: the kept switch turns off from on; the exit saves on the device and uploads nothing.
        string again = run.Play(2, "device", StartTests.Offline.Concat(Settings).Concat(Leave).ToArray());
        Assert.Equal(2, Regex.Matches(again, @"\[Title\] Settings").Count);
        Assert.Equal(("0", "1"), Setting(run));
        Assert.True(LocalVersion(run) > saved);
        Assert.Equal(uploaded, ServerVersion(run));
    }

    [Fact]
    public void Settings_OpenedByTheBackKeyWhileABuildingOpensLeaveTheTownTappable()
    {
        using var run = new GameRun();
        run.StartServer();
        // The back key lands inside the 0.3 s the town waits before the portal opens.
        string screen = run.Play(2, "device", StartTests.NewPlayer.Concat(new[] { "tap ViewerStreet.BtnTeleport", "key Escape", "wait 1",
            "tap UI_SystemSetting.BackPev", "wait 1", "tap ViewerStreet.BtnTeleport", "wait 2" }).ToArray());
        Assert.Contains("[StageName] Green Fields", Operator.After(screen, "[Title] Settings"));
    }

    static (string, string) Setting(GameRun run) => (run.Pref("device", "GameSetting_isLagcyHpBar"), run.Pref("device", "GameSetting_BattleUI_Flip"));

    static int Version(string xml) => int.Parse(Regex.Match(xml, "<SaveVersion>(\\d+)</SaveVersion>").Groups[1].Value);

    static int LocalVersion(GameRun run) => Version(run.LocalSave("device"));

    static int ServerVersion(GameRun run) =>
        Version(new User_Data().JSONToXML(JsonDocument.Parse(File.ReadAllText(run.StateFile)).RootElement.GetProperty("accounts")[0].GetProperty("data").GetString()));
}
