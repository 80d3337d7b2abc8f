using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using System.Threading;
using UnityEngine;

/// <summary>
/// The game as a player starts it: the server stand-in on a free port of this machine, then the
/// host program with typed commands on its input. Each run has its own PlayerPrefs folder (a
/// device) and the server its own state file, so a test may start the game again on either.
/// </summary>
public sealed class GameRun : IDisposable
{
    static readonly string Config = Path.GetFileName(Path.GetDirectoryName(AppContext.BaseDirectory.TrimEnd('/', '\\')));
    static readonly string Root = FindRoot();
    public readonly string Folder = Path.Combine(Path.GetTempPath(), "game-run-" + Guid.NewGuid().ToString("N"));
    public readonly int Port = FreePort();
    Process server;

    public GameRun() { Directory.CreateDirectory(Folder); }
    public string StateFile => Path.Combine(Folder, "server-state.json");

    static string FindRoot()
    {
        var d = new DirectoryInfo(AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(d.FullName, "Game.sln"))) d = d.Parent;
        return d.FullName;
    }

    static int FreePort()
    {
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    static string Dll(string project, string name) => Path.Combine(Root, project, "bin", Config, "net10.0", name + ".dll");

    /// <summary>A PlayerPrefs value of a device ("" when unset).</summary>
    public string Pref(string device, string key) =>
        JsonNode.Parse(File.ReadAllText(Path.Combine(Folder, device, "prefs.json")))[key]?[1]?.GetValue<string>() ?? "";

    /// <summary>The device's save, decoded.</summary>
    public string LocalSave(string device) => Decode(Pref(device, "XmlSave"));

    /// <summary>The save and the uploads are the game's own HeroCode text (its tables live on its component).</summary>
    public static string Decode(string coded)
    {
        if (UnityEngine.Object.FindObjectOfType<HeroCode>() == null) new GameObject("HeroCode").AddComponent<HeroCode>();
        return HeroCode.Decode(coded);
    }

    public void StartServer()
    {
        server = Process.Start(Info(Dll("stubs/GameServer", "GameServer"), "--port " + Port + " --state \"" + StateFile + "\" --quiet"));
        for (int i = 0; i < 100; i++)
        {
            try { using (new TcpClient("127.0.0.1", Port)) return; }
            catch (SocketException) { Thread.Sleep(100); }
        }
        throw new InvalidOperationException("the server stand-in did not start");
    }

    public void StopServer()
    {
        if (server == null) return;
        if (!server.HasExited) { server.Kill(); server.WaitForExit(); }
        server = null;
    }

    /// <summary>Runs the host from the given scene with the typed lines and returns what it printed.</summary>
    public string Play(int scene, string device, params string[] lines)
    {
        var info = Info(Dll("host", "Host"), "--scene " + scene + " --speed 4 --prefs \"" + Path.Combine(Folder, device) + "\"");
        info.RedirectStandardInput = true;
        info.Environment["GAME_SERVER_PORT"] = Port.ToString();
        info.Environment["GAME_DEVICE_ID"] = device;
        using var host = Process.Start(info);
        string output = "";
        var reader = new Thread(() => output = host.StandardOutput.ReadToEnd());
        reader.Start();
        foreach (var line in lines) host.StandardInput.WriteLine(line);
        host.StandardInput.WriteLine("quit");
        host.StandardInput.Close();
        if (!host.WaitForExit(240000)) host.Kill();
        reader.Join();
        return output;
    }

    static ProcessStartInfo Info(string dll, string args)
    {
        var info = new ProcessStartInfo("dotnet", "\"" + dll + "\" " + args) { RedirectStandardOutput = true, UseShellExecute = false };
        info.Environment["GAME_RESOURCES_DIR"] = Path.Combine(Root, "src", "Resources");
        return info;
    }

    public void Dispose()
    {
        StopServer();
        try { Directory.Delete(Folder, true); } catch (IOException) { }
    }
}
