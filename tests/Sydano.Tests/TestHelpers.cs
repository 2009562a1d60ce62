/*
 * Shared test infrastructure, with test parallelization turned off for the whole assembly.
 * BoardStandIn uses socat to link two ptys inside a new temp folder and runs the IOBoardSim
 * simulator on one end. It gathers the simulator's stdout lines so tests can poll them. Helpers
 * finds the repository top, makes unique temp folders, polls conditions while pumping window
 * messages, and reads fields by reflection.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Sydano.Tests
{
    /// <summary>
    /// A socat pty pair in a new folder: Port (named COM7 there) for the code under test, and the
    /// board stand-in serving the other end.
    /// </summary>
    public sealed class BoardStandIn : IDisposable
    {
        private readonly Process _socat;
        private readonly Process _board;
        /// <summary>
        /// This list is filled on the process output thread and read on the test thread, so every
        /// access locks it.
        /// </summary>
        private readonly List<string> _lines = new List<string>();

        public BoardStandIn()
        {
            Folder = Helpers.NewFolder();
            Port = Path.Combine(Folder, "COM7");
            // The COM7 and BOARD symlinks are relative to the working directory, so they land in
            // Folder. raw,echo=0 passes bytes through unchanged and does not echo them back.
            _socat = Process.Start(new ProcessStartInfo("socat", "pty,raw,echo=0,link=COM7 pty,raw,echo=0,link=BOARD") { WorkingDirectory = Folder, UseShellExecute = false });
            // The links appear some time after socat starts, so the simulator is only launched
            // once both exist.
            Helpers.WaitFor(() => File.Exists(Port) && File.Exists(Path.Combine(Folder, "BOARD")));
            _board = Process.Start(new ProcessStartInfo(Path.Combine(Helpers.Top, "stubs/IOBoardSim/bin/Debug/net48/IOBoardSim.exe"), "BOARD")
            {
                WorkingDirectory = Folder, UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true
            });
            // A null e.Data marks the end of the stream and is skipped.
            _board.OutputDataReceived += (s, e) => { lock (_lines) if (e.Data != null) _lines.Add(e.Data); };
            _board.BeginOutputReadLine();
            // The constructor returns only after the simulator has printed its banner.
            Helpers.WaitFor(() => Printed("IO board stand-in"));
        }

        public string Folder { get; }

        public string Port { get; }

        /// <summary>
        /// Writes the pair to the simulator's stdin and blocks until it confirms. For example,
        /// Set(3, 1) writes "3 1" and waits for "register 3 = 1".
        /// </summary>
        public void Set(int register, int value)
        {
            _board.StandardInput.WriteLine($"{register} {value}");
            Helpers.WaitFor(() => Printed($"register {register} = {value}"));
        }

        /// <summary>
        /// since is a count taken from Mark(), so only lines printed after that point are searched.
        /// </summary>
        public bool Printed(string text, int since = 0)
        {
            lock (_lines) return _lines.Skip(since).Any(line => line.Contains(text));
        }

        public int Mark()
        {
            lock (_lines) return _lines.Count;
        }

        public void Dispose()
        {
            foreach (var process in new[] { _board, _socat })
            {
                // Kill throws InvalidOperationException if the process has already exited, so that
                // case is ignored. Each wait is capped at 5 s.
                try { process.Kill(); } catch (InvalidOperationException) { }
                process.WaitForExit(5000);
            }
        }
    }

    internal static class Helpers
    {
        /// <summary>
        /// Computed once, when the type is first used.
        /// </summary>
        public static readonly string Top = FindTop();

        /// <summary>
        /// Walks up from the test binaries' folder until it finds Sydano.slnx. If no parent has it,
        /// GetDirectoryName returns null and Path.Combine throws.
        /// </summary>
        private static string FindTop()
        {
            var dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "Sydano.slnx"))) dir = Path.GetDirectoryName(dir);
            return dir;
        }

        public static string NewFolder()
        {
            // The "N" GUID format gives 32 hex digits with no dashes, so every call gets a new
            // folder. These folders are not deleted here.
            var dir = Path.Combine(Path.GetTempPath(), "sydano-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// Waits, handling window messages meanwhile, until the condition holds; fails after the timeout.
        /// </summary>
        public static void WaitFor(Func<bool> condition, int timeoutMs = 10000, [CallerLineNumber] int line = 0, [CallerFilePath] string file = "")
        {
            var watch = Stopwatch.StartNew();
            // The condition is checked before the timeout, so a condition that already holds
            // returns at once. Failures report the caller's file and line through the caller-info
            // parameters.
            while (!condition())
            {
                Assert.True(watch.ElapsedMilliseconds < timeoutMs, $"timed out waiting at {Path.GetFileName(file)}:{line}");
                // Pumping messages keeps WinForms work on this thread moving while it waits in 20
                // ms steps.
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Looks up a public or non-public instance field by name on the owner's runtime type and
        /// casts its value to T.
        /// </summary>
        public static T Field<T>(object owner, string name) =>
            (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
    }
}
