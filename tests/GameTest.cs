using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs the game as play does: a fresh data folder, the game-server stand-in on a free port with its
/// seed, scene 0 loaded, then typed commands.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly GameServer.Server server;
    protected readonly string data = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid());
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected GameTest(bool serverUp = true)
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        server = new GameServer.Server(port, GameServer.Server.DefaultSeed);
        if (serverUp)
            server.Start();
        Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:" + port);
        Environment.SetEnvironmentVariable("GAME_DATA", data);
        Environment.SetEnvironmentVariable("GAME_VERSION", null);
        Environment.SetEnvironmentVariable("GAME_DEVICE_ID", null);
        PlayerPrefs.Reload();
        Screen.SetResolution(1920, 1080, true);
        LangsList.SetLanguage(0, false);
        Console.SetOut(output);
    }

    /// <summary>Starts the game as the seeded player (id 1 kept in PlayerPrefs) and waits for the load.</summary>
    protected void StartAsSeededPlayer()
    {
        pps.SetInt("id_", 1);
        Play.Program.Start();
        Run("wait 3");
    }

    /// <summary>Logs in as the seeded player and goes to the location scene through the console.</summary>
    protected void StartInLocation()
    {
        StartAsSeededPlayer();
        Run("set UI/Settings/Console/Field InputField.text movto 1", "call UI/Settings Settings.Field", "wait 3");
    }

    protected const string Slots = "Player/Canvas/Inventory/Slots/";

    /// <summary>Drags the item of one slot (a path) onto another.</summary>
    protected void DragItem(string from, string to) { Run("down " + from + "/Handle/Icon", "up " + to + "/Handle/Icon"); }

    protected static InventorySlot Slot(string path) { return Get<InventorySlot>(path.Contains("/") ? path : Slots + path); }

    /// <summary>A later start of the program with the same data folder.</summary>
    protected void Restart(float seconds = 3)
    {
        PlayerPrefs.Reload();
        Play.Program.Start();
        Run("wait " + seconds);
    }

    protected void Run(params string[] lines)
    {
        foreach (string line in lines)
            Play.Program.Execute(line);
    }

    protected static GameObject Find(string path) { return Host.Find(path); }
    protected static T Get<T>(string path) { return Find(path).GetComponent<T>(); }
    protected static string TextOf(string path) { return Get<Text>(path).text; }
    protected string Output { get { return output.ToString(); } }
    protected JObject SettingsFile { get { return JObject.Parse(File.ReadAllText(Path.Combine(data, "settings.json"))); } }
    protected JToken Node(string path) { return JToken.Parse(server.Apply("GET", path, "")); }

    public void Dispose()
    {
        Console.SetOut(console);
        server.Stop();
    }
}
