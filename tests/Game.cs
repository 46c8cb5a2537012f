// Test helper: the game as a player starts it. The server stand-in runs in the test on a free
// loopback port; the host runs as its own process (a fresh one for each test, so that no test sees
// another's static singletons) with GAME_SERVER_URL pointing at that server and its PlayerPrefs in
// a file of the test's own. Commands go to its standard input; Until waits for its output.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using Newtonsoft.Json.Linq;
using Xunit;

public sealed class Game : IDisposable
{
    static readonly HttpClient http = new HttpClient();
    public readonly int Port;
    public readonly string Prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");
    /// <summary>The device's locale (LC_ALL) for the next Start; null keeps this machine's.</summary>
    public string Locale;
    readonly GameServer server;
    readonly List<string> lines = new List<string>();
    Process host;
    int mark;

    public Game()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        Port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        server = new GameServer(Port);
        server.Start();
    }

    /// <summary>Starts the host (again, after Stop) from the given scene, or from Loading.</summary>
    public Game Start(string scene = null)
    {
        var info = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Host.dll") + "\" " + scene)
        {
            RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false,
        };
        info.Environment["GAME_SERVER_URL"] = "http://127.0.0.1:" + Port + "/";
        info.Environment["PLAYERPREFS_FILE"] = Prefs;
        if (Locale != null) info.Environment["LC_ALL"] = Locale;
        host = Process.Start(info);
        host.OutputDataReceived += (s, e) => { if (e.Data != null) lock (lines) lines.Add(e.Data); };
        host.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (lines) lines.Add(e.Data); };
        host.BeginOutputReadLine();
        host.BeginErrorReadLine();
        lock (lines) mark = lines.Count;
        return this;
    }

    /// <summary>Starts from Loading and waits for the Main screen's rings.</summary>
    public Game StartMain()
    {
        Start();
        Screen("MoneyUiView/ring_text: ");
        return this;
    }

    /// <summary>A player who took the new-user red packet and starts again: no packet, no tutorial.</summary>
    public static Game Returning()
    {
        var game = new Game().StartMain();
        game.Send("tap RedPackView OpenClick").Screen("GetRedView/money_lab: 6.66元");
        game.Stop();
        return game.StartMain();
    }

    /// <summary>Starts a round: the start button's slide has ended and the ring waits.</summary>
    public Game Round()
    {
        Send("press start_pos").Until("开始游戏");
        return Send("release").Wait(1.3);
    }

    /// <summary>Sends one command; Until then looks only at what comes from it on.</summary>
    public Game Send(string command)
    {
        lock (lines) mark = lines.Count;
        host.StandardInput.WriteLine(command);
        Thread.Sleep(100);   // a few frames, as between a player's touches
        return this;
    }

    /// <summary>Waits for an output line after the last command that holds every given text.</summary>
    public string Until(params string[] texts) => Wait(l => texts.All(l.Contains), false, texts);

    /// <summary>Prints the screen (`screen`) until a line of it holds every given text.</summary>
    public string Screen(params string[] texts) => Wait(l => texts.All(l.Contains), true, texts);

    /// <summary>Whether the object is active (the host finds active objects only).</summary>
    public bool Active(string path)
    {
        Send("tap " + path + " ToString");
        return Wait(l => l.Contains(".ToString = ") || l.StartsWith("error: no active object"), false, path).StartsWith("ok");
    }

    string Wait(Func<string, bool> match, bool screen, params string[] texts)
    {
        var clock = Stopwatch.StartNew();
        int from = mark;
        while (clock.Elapsed.TotalSeconds < 30)
        {
            if (screen) host.StandardInput.WriteLine("screen");
            Thread.Sleep(screen ? 300 : 50);
            lock (lines)
            {
                for (int i = from; i < lines.Count; i++)
                {
                    if (match(lines[i])) return lines[i];
                    Assert.False(Fault(lines[i]), Tail());
                }
            }
        }
        throw new Xunit.Sdk.XunitException("no line with " + string.Join(", ", texts) + "\n" + Tail());
    }

    /// <summary>Whether any output line since the last command holds the text.</summary>
    public bool Saw(string text)
    {
        lock (lines) return lines.Skip(mark).Any(l => l.Contains(text));
    }

    /// <summary>Runs the host for that long, then checks that no script error was printed.</summary>
    public Game Wait(double seconds)
    {
        Thread.Sleep(TimeSpan.FromSeconds(seconds));
        lock (lines) Assert.DoesNotContain(lines, Fault);
        return this;
    }

    /// <summary>The token of the login that PlayerPrefs keeps.</summary>
    public string Token => (string)JObject.Parse((string)JObject.Parse(File.ReadAllText(Prefs))["loginDataqwbtl"])["userinfo"]["token"];

    /// <summary>Calls the server stand-in as the saved login's user.</summary>
    public JObject Api(string path, string query = "")
    {
        string url = "http://127.0.0.1:" + Port + "/" + path + "?type=android&gid=56&token=" + Token + query;
        return JObject.Parse(http.GetStringAsync(url).Result);
    }

    public void Stop()
    {
        if (host == null) return;
        if (!host.HasExited)
        {
            host.StandardInput.WriteLine("quit");
            if (!host.WaitForExit(5000)) host.Kill();
        }
        host.WaitForExit();
        host = null;
    }

    /// <summary>A script's exception, or a command that failed other than on an inactive object.</summary>
    static bool Fault(string line) =>
        line.StartsWith("error:") && !line.StartsWith("error: no active object") || line.Contains("Exception:");

    string Tail()
    {
        lock (lines) return string.Join("\n", lines.Skip(Math.Max(0, lines.Count - 40)));
    }

    public void Dispose()
    {
        Stop();
        server.Stop();
        File.Delete(Prefs);
    }
}
