/*
 * Runs the IOBoard Vision main window end to end against BoardStandIn. One MainWindow fixture is
 * shared by every test in ProgramTests, so each test puts back what it changes: ports closed,
 * board inputs, settings and the current folder. The port list, firmware tool, new-port detection
 * and log files all resolve against the current directory, which is set to the board's folder.
 * Buttons are clicked through their private fields, and results are awaited in the log box text or
 * in the board's printed output.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using IOBoardPresentation;
using Settings;
using Sydano.Controls;
using Sydano.Hardware.IOBoard.GUI;
using Sydano.Hardware.IOBoard.GUI.Views;
using Sydano.Logger;
using Xunit;

namespace Sydano.Tests
{
    /// <summary>
    /// The main window as Program.Main builds it, beside the board stand-in, with the settings file
    /// written before the program reads it.
    /// </summary>
    public sealed class MainWindow : IDisposable
    {
        public static readonly string SettingsFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, AppConstants.SettingsFile);

        public MainWindow()
        {
            File.WriteAllText(SettingsFile, "<AppConfig><InputChannels>5</InputChannels><OutputChannels>3</OutputChannels><PortName>COM7</PortName></AppConfig>");
            Board = new BoardStandIn();
            Environment.CurrentDirectory = Board.Folder;
            WinFormAppExceptionsHelper.CatchAllExceptions();
            // Exceptions caught on the UI thread are sent to the error log, which the no-port test
            // later looks for.
            WinFormAppExceptionsHelper.Log = SydanoLogger.LogError;
            Form = Open();
        }

        public BoardStandIn Board { get; }

        public FormMain Form { get; }

        public static FormMain Open()
        {
            var form = new FormMain();
            // Storing the presenter in Tag keeps it reachable for as long as the form lives.
            form.Tag = new IOBoardPresenter(form);
            form.Show();
            Helpers.WaitFor(() => form.Visible);
            return form;
        }

        public static void Click(object owner, string button) => Helpers.Field<Button>(owner, button).PerformClick();

        public RichTextBox LogText => Helpers.Field<RichTextBox>(Helpers.Field<SydanoLoggingBox>(Form, "loggingBox_Main"), "rText");

        public void WaitForLog(string text) => Helpers.WaitFor(() => LogText.Text.Contains(text));

        public FlowLayoutPanel Signals(string panel) => Helpers.Field<FlowLayoutPanel>(Form, panel);

        public void OpenPort(int signals)
        {
            Click(Form, "btn_OpenPort");
            // The expected count is inputs plus outputs. A value on the first output shows the
            // first board read has arrived, not only that the signal controls exist.
            Helpers.WaitFor(() => Signals("flowLayout_Inputs").Controls.Count + Signals("flowLayout_Outputs").Controls.Count == signals
                                  && ((UserControlSignal)Signals("flowLayout_Outputs").Controls[0]).SignalValue != null);
        }

        public void ClosePort()
        {
            Click(Form, "btn_ClosePort");
            // The Open button is enabled again only once closing has finished.
            Helpers.WaitFor(() => Helpers.Field<Button>(Form, "btn_OpenPort").Enabled);
        }

        public void Dispose()
        {
            Form.Close();
            Board.Dispose();
        }
    }

    public class ProgramTests : IClassFixture<MainWindow>
    {
        private readonly MainWindow _window;

        public ProgramTests(MainWindow window)
        {
            _window = window;
        }

        [Fact]
        public void StartShowsIconVersionSettingsAndPorts()
        {
            var form = _window.Form;
            Assert.NotNull(form.Icon);
            Assert.Matches(@"IOBoard Vision v\d+\.\d+\.\d+$", form.Text);
            Assert.Equal(5, Helpers.Field<NumericUpDown>(form, "numUpDown_Inputs").Value);
            Assert.Equal(3, Helpers.Field<NumericUpDown>(form, "numUpDown_Outputs").Value);
            // COM7 is chosen from the settings file and is also present in the board's folder.
            Assert.Equal("COM7", Helpers.Field<ComboBox>(form, "comboBox_PortList").SelectedItem);
        }

        [Fact]
        public void RefreshLogsPortNamesWithRemarksInGrey()
        {
            MainWindow.Click(_window.Form, "btn_RefreshPort");
            _window.WaitForLog("Serial Port (COM7)");
            var text = _window.LogText;
            // Selects the first four characters of the latest port remark so that its colour can
            // be read.
            text.Select(text.Text.LastIndexOf("Serial Port (COM7)"), 4);
            Assert.Equal(Color.Gray.ToArgb(), text.SelectionColor.ToArgb());
        }

        [Fact]
        public void OpenPortShowsLiveInputsAndOutputClicksToggleTheBoard()
        {
            _window.OpenPort(8);
            Assert.Equal(5, _window.Signals("flowLayout_Inputs").Controls.Count);
            // Input 4 is register 4, which the board sets below.
            var input = (UserControlSignal)_window.Signals("flowLayout_Inputs").Controls[4];
            _window.Board.Set(4, 1);
            Helpers.WaitFor(() => input.SignalValue == true, 1000);

            var output = (UserControlSignal)_window.Signals("flowLayout_Outputs").Controls[1];
            var icon = Helpers.Field<PictureBox>(output, "pictureBoxSignal");
            // A PictureBox has no PerformClick, so the protected OnClick is called through
            // reflection.
            var onClick = typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic);
            var before = output.SignalValue;
            var mark = _window.Board.Mark();
            onClick.Invoke(icon, new object[] { EventArgs.Empty });
            // Output 1 is register 5 + 1 = 6. The write must hold the opposite of the value before
            // the click (0 if it was on, 1 if not), and the signal must show it.
            Helpers.WaitFor(() => _window.Board.Printed($"written: register 6 = {(before == true ? 0 : 1)}", mark) && output.SignalValue == !before);
            onClick.Invoke(icon, new object[] { EventArgs.Empty });
            Helpers.WaitFor(() => output.SignalValue == before);

            _window.ClosePort();
            Assert.Empty(_window.Signals("flowLayout_Inputs").Controls);
            Assert.Empty(_window.Signals("flowLayout_Outputs").Controls);
            _window.WaitForLog("The port was closed successfully.");
            // Resets input 4 for the other tests that share this board.
            _window.Board.Set(4, 0);
        }

        [Fact]
        public void TestCenterCyclicRefreshTogglesOutputsInTurnUntilClosed()
        {
            _window.OpenPort(8);
            var mark = _window.Board.Mark();
            using (var center = new FormTestCenter())
            {
                center.Show();
                Helpers.Field<TrackBar>(center, "trackBarPeriod").Value = 200;
                // SaveChanges is private. It applies the 200 ms period before cyclic refresh
                // starts.
                center.GetType().GetMethod("SaveChanges", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(center, null);
                Helpers.Field<CheckBox>(center, "checkBoxCyclicRefresh").Checked = true;
                Helpers.WaitFor(() => _window.Board.Printed("written: register 7", mark));
                // Registers 5, 6 and 7 are the three outputs after the five inputs, and every one
                // of them must have been written.
                Assert.True(_window.Board.Printed("written: register 5", mark) && _window.Board.Printed("written: register 6", mark));
                center.Close();
            }
            Assert.False(RefreshSettings.ForceRefresh);
            _window.ClosePort();
        }

        [Fact]
        public void FirmwareDownloadRunsTheToolAndClosesOnSuccess()
        {
            var tool = Path.Combine(Helpers.Top, "Sydano/bin/Debug/net48/lib");
            // The programmer tool is copied from the build output into the board's folder, where
            // the download dialog looks for lib.
            CopyFolder(tool, Path.Combine(_window.Board.Folder, "lib"));
            var firmware = Path.Combine(_window.Board.Folder, "app.bin");
            File.WriteAllBytes(firmware, new byte[256]);

            var dialog = Download(firmware);
            _window.WaitForLog("下载完成 - 成功");
            // The board must receive EnterBootLoader before the tool reports on COM7.
            Assert.True(_window.Board.Printed("received: EnterBootLoader"));
            Assert.Contains("Serial port: COM7", _window.LogText.Text);
            Helpers.WaitFor(() => dialog.IsDisposed || !dialog.Visible);

            // Two new ports at once: the tool runs once, for the first.
            var log = _window.LogText.Text.Length;
            dialog = Download(firmware);
            // The pause lets the dialog start watching first. Ports that already exist when the
            // watcher starts are in its first snapshot and are never reported as new.
            System.Threading.Thread.Sleep(800);
            var newPorts = new[] { "COM9", "COM10" }.Select(port => Path.Combine(_window.Board.Folder, port)).ToList();
            newPorts.ForEach(port => File.Create(port).Dispose());
            _window.WaitForLog("捕捉到新端口 - COM");
            // Both ports appear in the same poll, so which one is reported first is read from the
            // log, not assumed.
            var caught = Regex.Match(_window.LogText.Text.Substring(log), "捕捉到新端口 - (COM\\d+)").Groups[1].Value;
            _window.WaitForLog("Serial port: " + caught);
            Helpers.WaitFor(() => dialog.IsDisposed || !dialog.Visible);
            System.Threading.Thread.Sleep(2000);
            // The wait gives a second tool run time to show up if one were started. Only one is
            // allowed.
            Assert.Single(Regex.Matches(_window.LogText.Text.Substring(log), "Programmer stand-in"));
            newPorts.ForEach(File.Delete);

            // No file chosen: nothing is sent and the button stays usable.
            var board = _window.Board.Mark();
            dialog = Download(null);
            Assert.True(Helpers.Field<Button>(dialog, "btnDownload").Enabled);
            dialog.Close();

            // A port that is not there: the failure is logged and the button is usable again.
            log = _window.LogText.Text.Length;
            dialog = Download(firmware, "COM5");
            Helpers.WaitFor(() => _window.LogText.Text.Substring(log).Contains("Task faulted"));
            Helpers.WaitFor(() => Helpers.Field<Button>(dialog, "btnDownload").Enabled);
            // Nothing may reach the board after the mark taken before the failed attempts.
            Assert.False(_window.Board.Printed("received: EnterBootLoader", board));
            dialog.Close();

            Directory.Delete(Path.Combine(_window.Board.Folder, "lib"), true);
            dialog = Download(firmware);
            // With lib deleted, the dialog logs the full tools path it expected.
            _window.WaitForLog("下载工具不存在：" + Path.Combine(_window.Board.Folder, "lib", "tools"));
            dialog.Close();
        }

        private FormDownloadFirmware Download(string firmware, string port = "COM7")
        {
            var dialog = new FormDownloadFirmware { Ports = new BindingList<string>(new[] { port }) };
            dialog.Show();
            // FirmwarePath is a private field, set after Show and before the click so the chosen
            // file is used.
            typeof(FormDownloadFirmware).GetField("FirmwarePath", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(dialog, firmware);
            MainWindow.Click(dialog, "btnDownload");
            return dialog;
        }

        private static void CopyFolder(string from, string to)
        {
            foreach (var file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
            {
                // Cutting the source root off each file path keeps subfolders in the same place
                // under the target.
                var target = to + file.Substring(from.Length);
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
        }

        [Fact]
        public void NewVersionsLinkClickIsHandledWhereNoBrowserOpens()
        {
            var link = Helpers.Field<LinkLabel>(_window.Form, "linkLabel_Link1");
            typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(link.Links[0]) });
            Assert.True(_window.Form.Visible);
        }

        [Fact]
        public void LogPanelColoursLevelsWritesTheFileAndClears()
        {
            SydanoLogger.LogError("a test error");
            _window.WaitForLog("a test error");
            var text = _window.LogText;
            text.Select(text.Text.LastIndexOf("a test error"), 4);
            Assert.Equal(Color.Red.ToArgb(), text.SelectionColor.ToArgb());

            // Today's log is expected in a C: / Sydano folder path under the board folder, named
            // with today's date.
            var logFile = Path.Combine(_window.Board.Folder, "C:", "Sydano", $"SYDANO_LOG_{DateTime.Now:yyyy-MM-dd}.log");
            Helpers.WaitFor(() => ReadShared(logFile).Contains("[ERROR] a test error"));

            // The Clear button must empty the box at once.
            MainWindow.Click(Helpers.Field<SydanoLoggingBox>(_window.Form, "loggingBox_Main"), "btnClear");
            Assert.Equal("", text.Text);
        }

        [Fact]
        public void OldLogFilesBeyondMaxLogFilesToKeepAreDeleted()
        {
            var folder = Path.Combine(_window.Board.Folder, "C:", "Sydano");
            for (var day = 1; day <= 31; day++)
            {
                File.WriteAllText(Path.Combine(folder, $"SYDANO_LOG_2020-01-{day:00}.log"), "");
            }
            SydanoLogger.LogInfo("wake the logger");
            // The 31 planted files plus today's log make 32 files. Keeping 30 means the two
            // oldest, 1 and 2 January, go.
            Helpers.WaitFor(() => Directory.GetFiles(folder).Length == 30);
            Assert.False(File.Exists(Path.Combine(folder, "SYDANO_LOG_2020-01-02.log")));
            Assert.True(File.Exists(Path.Combine(folder, "SYDANO_LOG_2020-01-03.log")));
        }

        private static string ReadShared(string file)
        {
            // FileShare.ReadWrite allows reading while the logger still holds the file open for
            // writing.
            using (var reader = new StreamReader(new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                return reader.ReadToEnd();
            }
        }

        [Fact]
        public void OpenPortWithNoPortLogsTheExceptionAndTheWindowGoesOn()
        {
            var empty = Helpers.NewFolder();
            // An empty folder means a refresh finds no ports, so the port to open is missing.
            Environment.CurrentDirectory = empty;
            try
            {
                MainWindow.Click(_window.Form, "btn_RefreshPort");
                var button = Helpers.Field<Button>(_window.Form, "btn_OpenPort");
                var centre = button.PointToScreen(new Point(button.Width / 2, button.Height / 2));
                // A real mouse click makes the exception pass through the message loop to the
                // global handler. PerformClick would raise it straight into this test.
                Process.Start("xdotool", $"mousemove {centre.X} {centre.Y} click 1").WaitForExit();
                _window.WaitForLog("NullReferenceException");
                Assert.True(_window.Form.Visible);
            }
            finally
            {
                // Restores the board folder and port list for the tests that follow, even if this
                // one fails.
                Environment.CurrentDirectory = _window.Board.Folder;
                MainWindow.Click(_window.Form, "btn_RefreshPort");
            }
        }

        [Fact]
        public void ClosingTheWindowSavesTheSettings()
        {
            var form = MainWindow.Open();
            Helpers.Field<NumericUpDown>(form, "numUpDown_Inputs").Value = 6;
            MainWindow.Click(form, "btn_OpenPort");
            // Opening the port must already store the new channel count in the settings.
            Helpers.WaitFor(() => ConfigManager.Default.InputChannels == 6);
            MainWindow.Click(form, "btn_ClosePort");
            Helpers.WaitFor(() => Helpers.Field<Button>(form, "btn_OpenPort").Enabled);
            form.Close();
            // Closing the second window must write the count to the file without losing the port
            // name.
            Assert.Contains("<InputChannels>6</InputChannels>", File.ReadAllText(MainWindow.SettingsFile));
            Assert.Contains("<PortName>COM7</PortName>", File.ReadAllText(MainWindow.SettingsFile));
            // Sets the shared window back to the 5 inputs the other tests expect.
            Helpers.Field<NumericUpDown>(_window.Form, "numUpDown_Inputs").Value = 5;
        }
    }
}
