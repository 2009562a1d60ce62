/*
 * Copies the built application into a fresh folder next to a config that turns single-instance
 * mode on, then starts it and waits until its window is visible. A second copy is then started
 * from the same folder. The test expects that second copy to exit with code 1 and write "already
 * running" to standard error, while the first copy keeps running.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Sydano.Tests
{
    public class SingleInstanceTests
    {
        [Fact]
        public void ASecondCopyIsRefusedWhileTheFirstRuns()
        {
            var folder = Helpers.NewFolder();
            // The build output must already exist under the repository top before this test runs.
            var bin = Path.Combine(Helpers.Top, "Sydano/bin/Debug/net48");
            foreach (var file in Directory.GetFiles(bin))
            {
                // Each run gets its own copy of the program, so the AppConfig.xml written below
                // sits beside this executable and nowhere else.
                File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));
            }
            File.WriteAllText(Path.Combine(folder, "AppConfig.xml"), "<AppConfig><SingleInstance>true</SingleInstance></AppConfig>");
            // Both copies are started from this one start info, and standard error is redirected
            // so the second copy's message can be read.
            var start = new ProcessStartInfo(Path.Combine(folder, "Sydano.exe")) { WorkingDirectory = folder, UseShellExecute = false, RedirectStandardError = true };

            using (var first = Process.Start(start))
            {
                // The first copy takes the lock before its window shows.
                Helpers.WaitFor(() =>
                {
                    // xdotool exits with 0 only when a visible window matches the title, so this
                    // is polled for up to 30 s.
                    var search = Process.Start(new ProcessStartInfo("xdotool", "search --onlyvisible --name \"IOBoard Vision v\"") { UseShellExecute = false, RedirectStandardOutput = true });
                    search.WaitForExit();
                    return search.ExitCode == 0;
                }, 30000);
                using (var second = Process.Start(start))
                {
                    // If the second copy is still running after 20 s, the test fails instead of
                    // hanging.
                    Assert.True(second.WaitForExit(20000));
                    Assert.Equal(1, second.ExitCode);
                    Assert.Contains("already running", second.StandardError.ReadToEnd());
                }
                Assert.False(first.HasExited);
                // The first copy is killed here because the test never closes its window.
                first.Kill();
            }
        }
    }
}
