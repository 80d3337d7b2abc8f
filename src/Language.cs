using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The localised text tables. Texts come from every text file in Resources "Language" (Text.txt
/// and one file per part), story texts from "Language/Story/&lt;script name&gt;": one entry per line, "key&lt;TAB&gt;text", where a written "\n"
/// stands for a line break. A key with no entry gives the key itself as its text.
/// TextToPlayerName replaces the placeholder "{PlayerName}" in a text with the player's name.
/// </summary>
public static class Language
{
    const string PlayerNameMark = "{PlayerName}";

    static Dictionary<string, string> Texts = new Dictionary<string, string>();
    static Dictionary<string, string> StoryTexts = new Dictionary<string, string>();

    public static IEnumerator LoadLangueage(MonoBehaviour mono)
    {
        Texts = new Dictionary<string, string>();
        foreach (TextAsset asset in Resources.LoadAll<TextAsset>("Language"))
        {
            Read(asset, Texts);
        }
        yield return 0;
    }

    public static IEnumerator LoadStoryText(string scriptName, MonoBehaviour mono)
    {
        StoryTexts = Load("Language/Story/" + scriptName);
        yield return 0;
    }

    static Dictionary<string, string> Load(string path)
    {
        var table = new Dictionary<string, string>();
        TextAsset asset = Resources.Load<TextAsset>(path);
        if (asset != null)
        {
            Read(asset, table);
        }
        return table;
    }

    static void Read(TextAsset asset, Dictionary<string, string> table)
    {
        foreach (string line in asset.text.Split('\n'))
        {
            int tab = line.IndexOf('\t');
            if (tab <= 0)
            {
                continue;
            }
            table[line.Substring(0, tab).Trim()] = line.Substring(tab + 1).TrimEnd('\r').Replace("\\n", "\n");
        }
    }

    static string Find(Dictionary<string, string> table, string key)
    {
        string text;
        return table.TryGetValue(key, out text) ? text : key;
    }

    public static string GetText(int key)
    {
        return GetText(key + string.Empty);
    }

    public static string GetText(string key)
    {
        return Find(Texts, key);
    }

    public static string GetText(int key, string cut, int index)
    {
        return GetText(key + string.Empty, cut, index);
    }

    /// <summary>Field index of the text split on cut; an index past the last field gives "".</summary>
    public static string GetText(string key, string cut, int index)
    {
        string[] fields = GetText(key).Split(new string[] { cut }, System.StringSplitOptions.None);
        return index < fields.Length ? fields[index] : string.Empty;
    }

    public static string GetStoryText(int key)
    {
        return Find(StoryTexts, key + string.Empty);
    }

    public static string TextToPlayerName(string text)
    {
        return text.Replace(PlayerNameMark, HeroG_Process.PlayerName);
    }
}
