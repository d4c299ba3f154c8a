/*
 * Starts one scale process in the evscale network namespace, registers it with the static
 * NetworkManager and lets tests read the frames it receives. The process prints a line per frame,
 * its command number and payload in hex; those lines queue in _lines, Sent takes them, Drain drops
 * leftovers, and Push writes a frame back through its standard input. Serve can be called again
 * after a test stops NetworkManager, so later tests find the scale registered.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using EVMENIA.Net;

namespace Backend.Tests
{
    /// <summary>
    /// One scale stand-in in the evscale namespace, served by the one static NetworkManager that
    /// the scale jobs' tests share.
    /// </summary>
    public sealed class ScaleFixture : IDisposable
    {
        public const string ScaleIP = "169.254.77.2";
        public const int Port = 3000;
        readonly Process _standIn;
        readonly BlockingCollection<string> _lines = new BlockingCollection<string>();

        public Workstation Ws { get; private set; }

        public ScaleFixture()
        {
            // Walks up from the build output to the folder holding Backend.sln, where the stubs
            // directory lives.
            var root = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(root.FullName, "Backend.sln")))
                root = root.Parent;
            // The script runs with up and is awaited before the process starts inside the
            // namespace.
            Process.Start("bash", $"{Path.Combine(root.FullName, "stubs", "scale-net.sh")} up").WaitForExit();

            var exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ScaleStandIn.exe");
            // Workstation number 7 and user ali passed here are what the ping test expects back.
            _standIn = Process.Start(new ProcessStartInfo("ip", $"netns exec evscale mono {exe} 169.254.77.1 {Port} 7 ali")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            });
            // Output arrives on a background thread; each non-null line goes into the queue.
            _standIn.OutputDataReceived += (s, e) => { if (e.Data != null) _lines.Add(e.Data); };
            _standIn.BeginOutputReadLine();
            Serve();
        }

        /// <summary>
        /// Init and AddWorkstation, then pings until the stand-in answers.
        /// </summary>
        public void Serve()
        {
            NetworkManager.Init(Port);
            if (NetworkManager.AddWorkstation(ScaleIP, 7, out var ws) != CommandResult.Ok)
                throw new InvalidOperationException("AddWorkstation failed");
            Ws = ws;
            // Up to 20 pings 500 ms apart give the scale about ten seconds to answer; nothing
            // fails here if it never does.
            for (var i = 0; i < 20 && ws.Ping().Result != CommandResult.Ok; i++)
                Thread.Sleep(500);
            // Drops lines the pings produced so tests see only their own frames.
            Drain();
        }

        public void Drain()
        {
            while (_lines.TryTake(out _)) { }
        }

        /// <summary>
        /// The payload, in hex, of the next frame of this command that the stand-in printed.
        /// </summary>
        public string Sent(byte command)
        {
            // Each wait for a line allows ten seconds; lines of other commands are taken and
            // dropped on the way.
            while (_lines.TryTake(out var line, 10000))
            {
                var parts = line.Split(' ');
                // The first word is compared with the command's decimal text.
                if (parts[0] == command.ToString())
                    return parts[1];
            }
            throw new TimeoutException($"the stand-in received no frame {command}");
        }

        public void Push(byte command, byte[] payload) => _standIn.StandardInput.WriteLine($"push {command} {Hex(payload)}");

        public static string Hex(params byte[][] parts) => string.Concat(parts.SelectMany(p => p).Select(b => b.ToString("x2")));

        public static byte[] Text(string text, int size) => ScaleLibraryTests.Text(text, size);

        public static byte[] Ascii(string text) => Encoding.ASCII.GetBytes(text);

        public void Dispose()
        {
            // NetworkManager stops before the process's input is closed; a process still running
            // after five seconds is killed.
            NetworkManager.Stop();
            _standIn.StandardInput.Close();
            if (!_standIn.WaitForExit(5000))
                _standIn.Kill();
        }
    }
}
