using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

/// <summary>
/// What the shop and message tests share: the operator's edits of the server stand-in's state file
/// between runs, and the typed lines of a returning player.
/// </summary>
static class Operator
{
    /// <summary>Edits the whole state (store goods) and the first account (gifts, mail, gems).</summary>
    public static void Edit(GameRun run, Action<JsonObject, JsonObject> edit)
    {
        var state = JsonNode.Parse(File.ReadAllText(run.StateFile)).AsObject();
        edit(state, state["accounts"][0].AsObject());
        File.WriteAllText(run.StateFile, state.ToJsonString());
    }

    public static JsonObject Letter(string who, string title, string content, string reward) =>
        new JsonObject { ["who"] = who, ["title"] = title, ["content"] = content, ["reward"] = reward };

    public static JsonObject Account(GameRun run) => JsonNode.Parse(File.ReadAllText(run.StateFile))["accounts"][0].AsObject();

    /// <summary>A returning player logging in online, then the given lines.</summary>
    public static string[] Online(params string[] then) =>
        StartTests.TitleAndTerms.Concat(new[] { "tap UI_ServerSelectMode_Login.Btn_OnlineMode", "wait 8" }).Concat(then).ToArray();

    /// <summary>The first trip of a new player: the welcome mail's portal keys, then one portal stage and home.</summary>
    public static readonly string[] FirstTrip =
    {
        "tap ViewerStreet.BtnMailBox", "wait 3", "tap UI_MailBoxListBtn[1].BtnDown", "tap UI_MailBox.Btn_GetReward", "wait 1",
        "tap UI_MissionGetReward.Btn_Close", "wait 1", "tap UI_MailBox.Btn_DelMail", "tap UI_MailBox.BackPev", "wait 2",
        "tap ViewerStreet.BtnTeleport", "wait 2", "tap UI_StageSelect.Play", "wait 60", "tap UI_GameGuide.Btn_Close",
        "tap UI_BattleEnd.ExitGame", "wait 8",
    };

    /// <summary>The screen from the first line with the given text on.</summary>
    public static string After(string screen, string mark) => screen.Substring(screen.IndexOf(mark, StringComparison.Ordinal));
}
