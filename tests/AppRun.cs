using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

// The runs keep real time (waits, timeouts): two at once on a loaded machine miss their waits.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Runs the app as the start script does: the back-end replacement on a free loopback port, then the
// player with HTTP_PROXY pointing at it, fed the given commands. The phone's data folder is kept
// between runs of one AppRun, so a second launch sees what the first one stored.
public sealed class AppRun : IDisposable
{
    static readonly string Root = FindRoot();
    public readonly string DataDir = Path.Combine(Path.GetTempPath(), "app-" + Guid.NewGuid().ToString("N"));
    Process server;
    readonly int port = FreePort();

    static int FreePort()
    {
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int p = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return p;
    }

    static string FindRoot()
    {
        string dir = AppContext.BaseDirectory;
        while (!Directory.Exists(Path.Combine(dir, "stubs", "Player"))) dir = Path.GetDirectoryName(dir);
        return dir;
    }

    static string Dll(string project) { return Path.Combine(Root, "stubs", project, "bin", "Debug", "net10.0", project + ".dll"); }

    /// <summary>Starts the server, announcing the given app version (null: the data's own).</summary>
    public AppRun StartServer(string version = null)
    {
        var info = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, RedirectStandardError = true };
        foreach (string a in new[] { Dll("Server"), "--urls", "http://127.0.0.1:" + port }) info.ArgumentList.Add(a);
        if (version != null) { info.ArgumentList.Add("--version"); info.ArgumentList.Add(version); }
        server = Process.Start(info);
        server.OutputDataReceived += (s, e) => { lock (ServerOutput) ServerOutput.AppendLine(e.Data); };
        server.BeginOutputReadLine();
        server.BeginErrorReadLine();
        for (int i = 0; i < 100; i++)
        {
            try { using (new TcpClient("127.0.0.1", port)) return this; }
            catch (SocketException) { Thread.Sleep(100); }
        }
        throw new Exception("server did not start");
    }

    public readonly StringBuilder ServerOutput = new StringBuilder();

    ProcessStartInfo PlayerInfo()
    {
        var info = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, StandardOutputEncoding = Encoding.UTF8 };
        info.ArgumentList.Add(Dll("Player"));
        info.Environment["UNITY_PERSISTENT_DATA"] = DataDir;
        // Until the server runs, the proxy's port is closed: the network is down.
        info.Environment["HTTP_PROXY"] = "http://127.0.0.1:" + port;
        return info;
    }

    /// <summary>Runs the player on these commands (one a line) and returns what it printed.</summary>
    public string Play(string commands) { return PlayAsync(commands).Result; }

    /// <summary>Starts the player; the server may be started while it runs.</summary>
    public System.Threading.Tasks.Task<string> PlayAsync(string commands)
    {
        string file = Path.Combine(DataDir, "commands.txt");
        Directory.CreateDirectory(DataDir);
        File.WriteAllText(file, commands.Replace("\r", "") + "\nquit\n");
        ProcessStartInfo info = PlayerInfo();
        info.RedirectStandardError = true;
        info.ArgumentList.Add(file);
        Process p = Process.Start(info);
        return System.Threading.Tasks.Task.Run(() =>
        {
            var err = p.StandardError.ReadToEndAsync();
            string output = p.StandardOutput.ReadToEnd();
            if (!p.WaitForExit(120000)) p.Kill();
            p.Dispose();
            return output + err.Result;
        });
    }

    public void StopServer() { server.Kill(); server.WaitForExit(); }

    Process player;
    readonly StringBuilder printed = new StringBuilder();
    int steps;

    /// <summary>Runs these commands on a player that keeps running between calls (started by the first), so the
    /// server may be stopped or started between steps; returns what the player printed so far.</summary>
    public string Step(string commands)
    {
        if (player == null)
        {
            ProcessStartInfo info = PlayerInfo();
            info.RedirectStandardInput = true;
            player = Process.Start(info);
            player.OutputDataReceived += (s, e) => { lock (printed) printed.AppendLine(e.Data); };
            player.BeginOutputReadLine();
        }
        string mark = "# step " + ++steps;
        player.StandardInput.Write(commands.Replace("\r", "") + mark + "\n");
        player.StandardInput.Flush();
        for (int i = 0; i < 1200; i++)
        {
            lock (printed) if (printed.ToString().Contains("> " + mark + "\n")) return printed.ToString();
            Thread.Sleep(100);
        }
        throw new Exception("the player did not reach " + mark + ":\n" + printed);
    }

    /// <summary>What the nth run of this command printed, up to the next command.</summary>
    public static string Part(string output, string command, int nth = 1)
    {
        int at = -1;
        for (int i = 0; i < nth; i++)
        {
            at = output.IndexOf("> " + command + "\n", at + 1, StringComparison.Ordinal);
            Xunit.Assert.True(at >= 0, "no " + nth + ". \"" + command + "\" in:\n" + output);
        }
        string rest = output.Substring(at + command.Length + 3);
        int end = ("\n" + rest).IndexOf("\n> ", StringComparison.Ordinal);
        return end < 0 ? rest : rest.Substring(0, end);
    }

    public static int Count(string text, string what) { return (text.Length - text.Replace(what, "").Length) / what.Length; }

    public void Dispose()
    {
        if (player != null && !player.HasExited) player.Kill();
        if (server != null && !server.HasExited) server.Kill();
        try { Directory.Delete(DataDir, true); } catch (IOException) { }
    }
}
