using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;
using GameServer;
using Xunit;

namespace Zenmeria.Tests;

// Boot and automatic login. The program (stubs/UnityPlayer) runs in a process of its own, as a player starts it,
// driven through its standard input, against the game server stand-in that the test hosts on a loopback port.
[Collection("program")]
public class LoginTests
{
    [Fact]
    public void Logs_in_at_start_and_goes_on_to_the_lobby()
    {
        var server = GameServerHost.Start();
        try
        {
            using var program = new ProgramProcess(server);
            var output = program.Run("wait 5", "tree");
            Assert.Contains("> MWelcome[", output);
            Assert.Contains("Pre Welcome is here!", output);
            Assert.Contains("hud(Clone)", Tree(output));
        }
        finally { GameServerHost.Stop(); }
    }

    [Fact]
    public void Shows_network_fail_and_logs_in_once_the_server_is_back()
    {
        // Port 0 lets the system pick a free port. Stopping the listener frees it, so the program
        // starts with nothing listening there.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        using var program = new ProgramProcess("http://127.0.0.1:" + port);
        // Twelve seconds is long enough for the failure screen to show.
        var offline = program.Run("wait 12", "tree");
        Assert.Contains("NO CONNECTION", Tree(offline));
        Assert.DoesNotContain("> MWelcome[", offline);

        // The server comes up on the same port the program already targets.
        GameServerHost.Start(port);
        try
        {
            var online = program.Run("wait 12", "tree");
            Assert.Contains("> MWelcome[", online);
            Assert.DoesNotContain("NO CONNECTION", Tree(online));
            Assert.Contains("hud(Clone)", Tree(online));
        }
        finally { GameServerHost.Stop(); }
    }

    /// <summary>
    /// Only the output of the last full "tree" command; output with no such command throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    internal static string Tree(string output) => output.Substring(output.LastIndexOf("> tree\n", StringComparison.Ordinal));

    internal sealed class ProgramProcess : IDisposable
    {
        readonly Process process;
        readonly string ownPrefs;
        readonly StringBuilder output = new StringBuilder();

        /// <summary>The program against the server; a device id other than the stand-in's default is another device;
        /// args are the start command's (e.g. --game monkey); the device's PlayerPrefs are kept in the folder prefs (by default
        /// a new one: a device with nothing stored); arranged: started as ArrangedPlayer, which also sets what a round leaves to chance.</summary>
        public ProgramProcess(string server, string device = null, string args = "", string prefs = null, bool arranged = false)
        {
            // Arranged starts the test assembly itself as the program in place of UnityPlayer.dll.
            var start = new ProcessStartInfo("dotnet", ((arranged ? "Zenmeria.Tests.dll " : "UnityPlayer.dll ") + args).Trim())
            {
                WorkingDirectory = AppContext.BaseDirectory,
                RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true
            };
            start.Environment["ZENMERIA_SERVER"] = server;
            if (device != null) start.Environment["ZENMERIA_DEVICE_ID"] = device;
            // ownPrefs is set only when no folder is given, so Dispose deletes only folders it
            // created.
            start.Environment["ZENMERIA_PREFS"] = prefs ?? (ownPrefs = Directory.CreateTempSubdirectory().FullName);
            process = Process.Start(start);
            // Output and error arrive on other threads, hence the lock. Each line ends with '\n',
            // which the "> wait 0\n" search relies on.
            process.OutputDataReceived += (_, e) => { lock (output) output.Append(e.Data).Append('\n'); };
            process.ErrorDataReceived += (_, e) => { lock (output) output.Append(e.Data).Append('\n'); };
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
        }

        /// <summary>Runs the commands and gives what the program printed meanwhile.</summary>
        public string Run(params string[] commands)
        {
            int from;
            // The mark where this batch starts, so that only the output printed after it is
            // returned.
            lock (output) from = output.Length;
            foreach (var command in commands) process.StandardInput.WriteLine(command);
            // A sentinel: the program echoes each command as "> command", so the echo of "wait 0"
            // means everything before it has run.
            process.StandardInput.WriteLine("wait 0");
            // No echo within two minutes throws TimeoutException, naming the commands.
            var deadline = DateTime.Now.AddMinutes(2);
            while (DateTime.Now < deadline)
            {
                lock (output)
                {
                    var text = output.ToString(from, output.Length - from);
                    if (text.Contains("> wait 0\n")) return text;
                }
                Thread.Sleep(10);
            }
            throw new TimeoutException("the program did not run: " + string.Join(", ", commands));
        }

        public void Dispose()
        {
            process.StandardInput.WriteLine("quit");
            // Ten seconds to quit on its own, then the process is killed.
            if (!process.WaitForExit(10000)) process.Kill();
            process.Dispose();
            if (ownPrefs != null) Directory.Delete(ownPrefs, true);
        }
    }
}
