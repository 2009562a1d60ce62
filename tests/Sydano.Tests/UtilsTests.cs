/*
 * Unit tests for the Sydano.Utils and logger helpers: the XML serializer, edge detectors, assembly
 * resolver, internet checker, task extensions, update service, work-shift trigger and file logger.
 * Each test builds its input in a fresh temp folder or in memory, then asserts on return values,
 * raised events or log lines collected by a List.Add delegate. The internet checker test changes a
 * shared static array through reflection and puts it back in finally.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Sydano.Logger;
using Sydano.Utils;
using Xunit;

namespace Sydano.Tests
{
    public class UtilsTests
    {
        /// <summary>
        /// Only the version varies between the models used in these tests.
        /// </summary>
        private static SydanoUpdateInfoModel Model(string version) =>
            new SydanoUpdateInfoModel { ProductName = "Board", ProductVersion = version, ReleaseDate = "2026-12-01", ProductLocation = "setup.zip" };

        [Fact]
        public void SerializerRoundTripsFullAndCompactForms()
        {
            var serializer = new DefaultVariablesSerializer<SydanoUpdateInfoModel>();
            var compact = serializer.SerializeCompact(Model("1.2.10"));
            // The compact form is expected to begin directly with the root element and to carry no
            // xsi namespace.
            Assert.StartsWith("<SydanoUpdateInfoModel", compact);
            Assert.DoesNotContain("xsi", compact);
            Assert.Equal("1.2.10", serializer.Deserialize(compact).ProductVersion);
            // The full form may begin with a byte-order mark, so U+FEFF is trimmed before
            // deserializing.
            Assert.Equal("Board", serializer.Deserialize(serializer.Serialize(Model("1.0")).TrimStart('\uFEFF')).ProductName);
        }

        [Fact]
        public void EdgeDetectorsReportChangesToExpectedValuesButNotTheFirstSample()
        {
            var edge = new EdgeDetector<bool>(true);
            // Traced: true, true gives no edge, including the first sample. true to false gives
            // none. false to true gives the only edge, and true to true gives none.
            Assert.Equal(new[] { false, false, false, true, false }, Array.ConvertAll(new[] { true, true, false, true, true }, edge.IsEdgeDetected));

            var multi = new MultiEdgesDetector<int>(new[] { 1, 2 }, 0);
            // Traced: 0 to 1 and 1 to 2 are both reported, the drop to 0 is not, and 0 to 2 is
            // reported. The last value matched, 2, stays in DetectedValue.
            Assert.Equal(new[] { false, true, true, false, true }, Array.ConvertAll(new[] { 0, 1, 2, 0, 2 }, multi.IsEdgeDetected));
            Assert.Equal(2, multi.DetectedValue);
        }

        [Fact]
        public void AssemblyResolverLoadsFromItsFolderAndLogsWhatIsMissing()
        {
            var folder = Helpers.NewFolder();
            // The assembly is copied so the resolver can find it only in its own folder.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Management.StandIn.dll"), Path.Combine(folder, "Management.StandIn.dll"));
            var log = new List<string>();
            var resolver = new SydanoAssemblyResolver(folder) { Log = log.Add };

            // The requested name carries a version, yet the assembly loaded from the folder is
            // expected to match on its simple name.
            var found = resolver.CurrentDomain_AssemblyResolve(null, new ResolveEventArgs("Management.StandIn, Version=1.0.0.0"));
            Assert.Equal("Management.StandIn", found.GetName().Name);
            // A name with no file returns null and logs "Nowhere.dll not found".
            Assert.Null(resolver.CurrentDomain_AssemblyResolve(null, new ResolveEventArgs("Nowhere")));
            Assert.Contains(log, line => line.Contains("Nowhere.dll not found"));
        }

        [Fact]
        public async Task InternetCheckerReportsAReachableHostOnceAndInTheBackground()
        {
            // The checked hosts are pointed at this machine.
            var hosts = (string[])typeof(SydanoInternetChecker).GetField("Hosts", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            // The array's elements are overwritten in place, and this copy lets finally restore
            // them for later tests.
            var saved = (string[])hosts.Clone();
            for (var i = 0; i < hosts.Length; i++) hosts[i] = "127.0.0.1";
            try
            {
                Assert.True(await SydanoInternetChecker.CheckInternetConnectionAsync());
                var checker = new SydanoInternetChecker();
                var changed = new ManualResetEventSlim();
                // The handler is attached before the background check starts, so the first change
                // cannot be missed.
                checker.PropertyChanged += (s, e) => { if (e.PropertyName == nameof(SydanoInternetChecker.ConnectedToInternet)) changed.Set(); };
                checker.CheckInternetConnectionInBackground(60000);
                // The interval is 60 s but the wait is only 10 s, so the first check is expected
                // to run right away.
                Assert.True(changed.Wait(10000));
                Assert.True(checker.ConnectedToInternet);
            }
            finally
            {
                saved.CopyTo(hosts, 0);
            }
        }

        [Fact]
        public async Task TaskHelperLogsFaultsOnly()
        {
            var log = new List<string>();
            // Passing true still lets the faulted task throw when awaited, as the assertion below
            // requires.
            var faulted = Task.Run(() => throw new InvalidOperationException("broken")).LogOnException(log.Add, true);
            var fine = Task.Run(() => { }).LogOnException(log.Add).IgnoreExceptions();
            await Assert.ThrowsAsync<InvalidOperationException>(() => faulted);
            await fine;
            // The pause gives the logging continuation time to run before the entries are counted.
            // Only the faulted task may log.
            Thread.Sleep(100);
            Assert.Single(log);
            Assert.Contains("broken", log[0]);
        }

        [Fact]
        public async Task UpdateServiceComparesThePublishedVersionAndLogsFailures()
        {
            var file = Path.Combine(Helpers.NewFolder(), "update.xml");
            File.WriteAllText(file, Model("1.2.10").ToString());
            var log = new List<string>();
            var service = new SydanoUpdateService(new Uri(file).AbsoluteUri, log.Add);

            // Versions compare component by component, so 1.2.10 counts as newer than 1.2.9. An
            // equal version reports false.
            var newer = await service.CheckUpdate(new Version(1, 2, 9));
            Assert.True(newer.Item1);
            Assert.Equal("setup.zip", newer.Item2.ProductLocation);
            Assert.False((await service.CheckUpdate(new Version(1, 2, 10))).Item1);

            // A missing file gives a null result instead of an exception, and a log line with the
            // service's prefix.
            Assert.Null(await new SydanoUpdateService(new Uri(file + ".missing").AbsoluteUri, log.Add).CheckUpdate(new Version(1, 0)));
            Assert.Contains(log, line => line.StartsWith("SydanoUpdateService -- "));
        }

        [Fact]
        public async Task WorkShiftTriggerRunsTheJobOnlyInsideItsWindow()
        {
            var runs = 0;
            // The start moment is one second in the past with no startup delay, so the job runs
            // once and ScheduleJob completes.
            var inside = new SydanoWorkShiftTrigger { InvokeStartMoment = DateTime.Now.AddSeconds(-1), PollingDelay = TimeSpan.FromSeconds(3), StartupDelay = TimeSpan.Zero };
            await inside.ScheduleJob(() => runs++);
            Assert.Equal(1, runs);
            var defaults = new SydanoWorkShiftTrigger().ScheduleJob(() => runs++);
            // Assert.Same checks that a default-built trigger finished its job before the 3 s
            // delay did.
            Assert.Same(defaults, await Task.WhenAny(defaults, Task.Delay(3000)));
            Assert.Equal(2, runs);

            using (var cancel = new CancellationTokenSource())
            {
                var outside = new SydanoWorkShiftTrigger
                {
                    InvokeStartMoment = DateTime.Now.AddHours(1), PollingDelay = TimeSpan.FromMilliseconds(1500),
                    StartupDelay = TimeSpan.Zero, CancelPollToken = cancel.Token
                };
#pragma warning disable CS0612
                // The obsolete-member warning is turned off only around this call.
                outside.Poll(() => runs++);
#pragma warning restore CS0612
                var job = outside.ScheduleJob(() => runs++);
                cancel.CancelAfter(500);
                // The start moment is an hour ahead, so cancelling after 500 ms must end
                // ScheduleJob without a run. runs stays 2, and Poll has not added to it either.
                await job;
                Assert.Equal(2, runs);
            }
        }

        [Fact]
        public void FileLoggerWritesLevelsAndKeepsTheNewestFiles()
        {
            var folder = Helpers.NewFolder();
            // Five older log files are made beforehand for the cleanup to act on.
            for (var day = 1; day <= 5; day++) File.WriteAllText(Path.Combine(folder, $"Log_2020-01-0{day}.log"), "");
            using (var logger = new SydanoFileLogger(folder, "Log"))
            {
                logger.LogWarning("careful");
                // Keeping two files leaves the newest of the five older files and today's file.
                logger.TryClearLogs(2);
                Assert.Contains("[WARN] careful", File.ReadAllText(logger.FilePath));
            }
            // The names are sorted because GetFiles returns them in no guaranteed order.
            Assert.Equal(new[] { "Log_2020-01-05.log", $"Log_{DateTime.Now:yyyy-MM-dd}.log" },
                Array.ConvertAll(Directory.GetFiles(folder), Path.GetFileName).OrderBy(name => name));
        }
    }
}
