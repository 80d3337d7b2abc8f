// The engine player's part and the program's start: builds the scenes, runs frames, prints what the
// screen shows (the active Texts) and reads typed lines standing in for taps.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.Internal;
using UnityEngine.UI;

public static class HostProgram
{
    const float Frame = 1f / 30f;
    static readonly Dictionary<Text, string> s_Shown = new Dictionary<Text, string>();
    public static TextWriter Out = Console.Out;
    /// <summary>Game seconds per real second: frames are paced so that replies from the network keep up.</summary>
    public static float Speed = 1;
    static readonly System.Diagnostics.Stopwatch s_Clock = System.Diagnostics.Stopwatch.StartNew();
    static double s_GameSeconds;

    public static int Main(string[] args)
    {
        int scene = 0;
        Player.QuietLog = true;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--scene") scene = int.Parse(args[++i]);
            else if (args[i] == "--prefs") Environment.SetEnvironmentVariable("GAME_PREFS_DIR", args[++i]);
            else if (args[i] == "--log") Player.QuietLog = false;
            else if (args[i] == "--speed") Speed = float.Parse(args[++i], CultureInfo.InvariantCulture);
            else { Console.WriteLine("usage: Host [--scene N] [--prefs DIR] [--speed X] [--log]  (commands on stdin: tap, press, set, look, touch, wait, key, show, quit)"); return args[i] == "--help" ? 0 : 2; }
        }
        Start(scene);
        string line;
        while (!Player.QuitRequested && (line = Console.ReadLine()) != null)
            if (!Run(line)) break;
        Player.Shutdown();
        return 0;
    }

    /// <summary>Points the game at this machine, builds scene N and runs its first frames.</summary>
    public static void Start(int scene)
    {
        if (Environment.GetEnvironmentVariable("GAME_SERVER_HOST") == null) Environment.SetEnvironmentVariable("GAME_SERVER_HOST", "127.0.0.1");
        if (Environment.GetEnvironmentVariable("GAME_NET_CHECK_URL") == null)
            Environment.SetEnvironmentVariable("GAME_NET_CHECK_URL", "http://127.0.0.1:" + (Environment.GetEnvironmentVariable("GAME_SERVER_PORT") ?? "16800") + "/");
        // The device's own folder as the working directory: the game reads its sound files from "Sound" there.
        var home = Environment.GetEnvironmentVariable("GAME_PREFS_DIR") ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game-prefs");
        Directory.CreateDirectory(Path.Combine(home, "Sound"));
        Environment.CurrentDirectory = home;
        // The build's version (sent to the server at sign-up and login); the product name stays blank.
        if (Player.Version == "") Player.Version = "1.0";
        SceneBuilder.ScenesDir ??= FindScenes();
        Player.SceneBuilder = SceneBuilder.Build;
        Player.LoadScene(scene);
        Wait(0.5f);
    }

    static string FindScenes()
    {
        for (var d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
            if (Directory.Exists(Path.Combine(d.FullName, "host", "Scenes"))) return Path.Combine(d.FullName, "host", "Scenes");
        return "Scenes";
    }

    /// <summary>Runs one typed line; false when it asks to quit.</summary>
    public static bool Run(string line)
    {
        var parts = line.Trim().Split(new[] { ' ' }, 2);
        string arg = parts.Length > 1 ? parts[1].Trim() : null;
        try
        {
            switch (parts[0])
            {
                case "": case "#": return true;
                case "quit": return false;
                case "show": Show(true); return true;
                case "wait": Wait(float.Parse(arg, CultureInfo.InvariantCulture)); return true;
                case "key":
                    var key = (KeyCode)Enum.Parse(typeof(KeyCode), arg, true);
                    HostInput.SetKey(key, true); Step(); HostInput.SetKey(key, false);
                    break;
                case "tap": Tap(arg); break;
                case "press": Press(arg); break;
                case "set": Set(arg); break;
                case "look": Look(arg); break;
                case "touch": Touch(arg); break;
                default: Out.WriteLine("? " + line); return true;
            }
        }
        catch (Exception e) { Out.WriteLine("! " + (e is TargetInvocationException t ? t.InnerException : e).Message); }
        Wait(0.2f);
        return !Player.QuitRequested;
    }

    /// <summary>Runs frames for the given seconds, printing the screen as it changes.</summary>
    public static void Wait(float seconds)
    {
        for (float t = 0; t < seconds && !Player.QuitRequested; t += Frame)
        {
            Step();
            Show(false);
        }
        Show(false);
    }

    static void Step()
    {
        s_GameSeconds += Frame / Speed;
        var ahead = s_GameSeconds - s_Clock.Elapsed.TotalSeconds;
        if (ahead > 0) System.Threading.Thread.Sleep(TimeSpan.FromSeconds(ahead));
        else if (ahead < -0.5) s_GameSeconds = s_Clock.Elapsed.TotalSeconds;
        Player.Step(Frame);
    }

    /// <summary>Prints the active Texts (not those whose component is off): all of them, or those that changed since the last print.</summary>
    public static void Show(bool all)
    {
        var live = Object.FindObjectsOfType<Text>().Where(x => x.enabled && x.text.Trim() != "").ToList();
        foreach (var gone in s_Shown.Keys.Where(k => !live.Contains(k)).ToList()) s_Shown.Remove(gone);
        foreach (var text in live)
        {
            if (!all && s_Shown.TryGetValue(text, out var was) && was == text.text) continue;
            s_Shown[text] = text.text;
            Out.WriteLine("[" + text.gameObject.name + "] " + text.text.Replace("\n", " / "));
        }
    }

    // "Type.Method [arg]" or "Type#Object.Method [arg]": the component a button's listener names.
    static Component Find(string spec, out string member)
    {
        int dot = spec.LastIndexOf('.');
        member = spec.Substring(dot + 1);
        var who = spec.Substring(0, dot).Split('#');
        who[^1] = Indexed(who[^1], out int n);
        var type = typeof(HeroG_Process).Assembly.GetType(who[0]) ?? throw new ArgumentException("no type " + who[0]);
        var all = SceneBuilder.AllObjects().SelectMany(g => g.GetComponents<Component>()).Where(c => type.IsInstanceOfType(c) && (who.Length < 2 || c.gameObject.name == who[1]));
        return Pick(all, c => c.gameObject, n) ?? throw new ArgumentException("no live " + spec);
    }

    // "Name[n]" (n from 1, in the order made, e.g. the rows of a list copied from one template): the name and n; 0 without an index.
    static string Indexed(string s, out int n)
    {
        int open = s.LastIndexOf('[');
        n = open > 0 && s.EndsWith("]") ? int.Parse(s[(open + 1)..^1]) : 0;
        return n > 0 ? s[..open] : s;
    }

    // The n-th live one; without an index the first live one, else the first at all.
    static T Pick<T>(IEnumerable<T> all, Func<T, GameObject> of, int n) where T : class
    {
        var list = all.ToList();
        var live = list.Where(x => of(x).activeInHierarchy);
        return n > 0 ? live.ElementAtOrDefault(n - 1) : live.FirstOrDefault() ?? list.FirstOrDefault();
    }

    const BindingFlags AnyField = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    static void Tap(string arg)
    {
        var words = arg.Split(new[] { ' ' }, 2);
        var target = Find(words[0], out var name);
        var methods = target.GetType().GetMethods().Where(m => m.Name == name).ToList();
        var m = methods.FirstOrDefault(x => x.GetParameters().Length == (words.Length > 1 ? 1 : 0)) ?? throw new ArgumentException("no handler " + words[0]);
        object[] values = words.Length > 1 ? new[] { Convert(words[1], m.GetParameters()[0].ParameterType) } : null;
        m.Invoke(target, values);
    }

    // "Type.button Method [arg]": a tap on the Button held in that field (or on the button of the
    // GameObject held there), whose stored listener calls Method on the same component, or
    // "Other.Method [arg]" on another; a button that is off (or its component), or not interactable, does not respond.
    static void Press(string arg)
    {
        var words = arg.Split(new[] { ' ' }, 2);
        var target = Find(words[0], out var name);
        var held = target.GetType().GetField(name, AnyField)?.GetValue(target);
        var button = (held as GameObject)?.GetComponent<Button>() ?? held as Button ?? throw new ArgumentException("no button " + words[0]);
        if (!button.isActiveAndEnabled || !button.interactable) { Out.WriteLine("(" + name + " does not respond)"); return; }
        var call = words[1].Split(' ')[0];
        Tap(call.Contains('.') ? words[1] : target.GetType().Name + "#" + target.gameObject.name + "." + words[1]);
    }

    static object Convert(string s, Type t)
    {
        if (t == typeof(string)) return s;
        if (t == typeof(bool)) return bool.Parse(s);
        if (t.IsEnum) return Enum.Parse(t, s, true);
        if (t.IsPrimitive) return System.Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
        // An object of the scene by name ("Name[n]": the n-th live one): the GameObject, its Transform or the component wanted.
        var name = Indexed(s, out int n);
        var go = Pick(SceneBuilder.AllObjects().Where(g => g.name == name), g => g, n) ?? throw new ArgumentException("no object " + s);
        return t == typeof(GameObject) ? go : t == typeof(Transform) ? go.transform : (object)go.GetComponent(t);
    }

    // "x y": a finger down and up at that screen point (pixels from the bottom left), one frame each;
    // "x y down|move|up": that step only, the finger then resting there until "up" (a drag).
    // As on a phone, the touch is also mouse button 0 at that point.
    static void Touch(string arg)
    {
        var w = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var at = new Vector2(float.Parse(w[0], CultureInfo.InvariantCulture), float.Parse(w[1], CultureInfo.InvariantCulture));
        var phases = w.Length < 3 ? new[] { TouchPhase.Began, TouchPhase.Ended } : new[] { w[2] == "down" ? TouchPhase.Began : w[2] == "move" ? TouchPhase.Moved : TouchPhase.Ended };
        foreach (var phase in phases)
        {
            HostInput.touches = new[] { new Touch { position = at, phase = phase } };
            HostInput.mousePosition = at;
            HostInput.SetMouseButton(0, phase != TouchPhase.Ended);
            Step();
        }
        HostInput.touches = phases[^1] == TouchPhase.Ended ? null : new[] { new Touch { position = at, phase = TouchPhase.Stationary } };
    }

    // "Type.field.member...": prints what the screen shows of something that is not a text (a colour, a fill).
    static void Look(string arg)
    {
        var path = arg.Split('.');
        object value = Find(path[0] + "." + path[1], out _);
        foreach (var name in path.Skip(1))
        {
            var t = value.GetType();
            value = t.GetField(name, AnyField)?.GetValue(value) ?? t.GetProperty(name, AnyField)?.GetValue(value) ?? throw new ArgumentException("no " + name + " in " + t.Name);
        }
        Out.WriteLine(arg + " = " + value);
    }

    // "Type.field text": the InputField in that field takes the text, as typed.
    static void Set(string arg)
    {
        var words = arg.Split(new[] { ' ' }, 2);
        var target = Find(words[0], out var name);
        var field = target.GetType().GetField(name, AnyField) ?? throw new ArgumentException("no field " + words[0]);
        var input = (InputField)field.GetValue(target);
        input.text = words.Length > 1 ? words[1] : "";
    }
}
