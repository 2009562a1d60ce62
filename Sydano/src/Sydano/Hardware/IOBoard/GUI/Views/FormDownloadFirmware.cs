/*
 * A dialog that writes a .bin firmware file to a device over a serial port by running the external
 * STM32_Programmer_CLI tool. The user picks a port from the bound Ports list and a file, which is
 * stored in FirmwarePath. btnDownload_Click checks the tool and the inputs, then runs
 * RunFlashWorkflow on a background task. That workflow calls SendCommand on the port, watches
 * about two seconds for a newly created device, and runs the tool once, on the new port if one
 * appeared or else on the original. Tool output is logged line by line, and a zero exit code
 * closes the form.
 */
using Sydano.Controls;
using Sydano.Logger;
using Sydano.Utils;
using SerialTools;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Management;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Sydano.Hardware.IOBoard.GUI.Views
{
    public class FormDownloadFirmware : Form
    {
        /// <summary>
        /// Null until a file is chosen, and reset to null on a cancelled dialog; btnDownload_Click
        /// will not start without it.
        /// </summary>
        string FirmwarePath;
        /// <summary>
        /// Written on the worker thread after the tool exits and read in the UI-thread callback, so
        /// it uses volatile access.
        /// </summary>
        volatile bool DownloadSucceeded;
        private BindingList<string> ports;
        public FormDownloadFirmware()
        {
            InitializeComponent();

            StartPosition = FormStartPosition.CenterParent;

            Load += FormDownloadFirmware_Load;
        }

        /// <summary>
        /// Ports must be assigned before the form loads, because binding happens only here and the
        /// Ports setter never rebinds the combo box.
        /// </summary>
        void FormDownloadFirmware_Load(object sender, EventArgs e)
        {
            comboAvailablePorts.DataSource = this.Ports;
        }
        public BindingList<string> Ports
        {
            get
            {
                return ports;
            }
            set
            {
                ports = value;
            }
        }

        private void btnSelectBin_Click(object sender, EventArgs e)
        {

            // Looks in LibFolder/FirmwareFolder under the working directory, not the assembly
            // folder, and falls back to the working directory if that folder is missing.
            var searchDir = Path.Combine(Environment.CurrentDirectory, AppConstants.LibFolder, AppConstants.FirmwareFolder);
            var initialDir = Directory.Exists(searchDir) ? searchDir : Environment.CurrentDirectory;

            using (var objDialog = new OpenFileDialog())
            {
                objDialog.Filter = "固件文件|*.bin";

                objDialog.InitialDirectory = initialDir;

                // Cancelling clears both the stored path and the textbox, so a previously chosen
                // file is not flashed by mistake.
                if (objDialog.ShowDialog() != DialogResult.OK)
                {
                    FirmwarePath = null;
                    this.txtFirmwarePath.ResetText();
                    return;
                }

                this.txtFirmwarePath.Text = FirmwarePath = objDialog.FileName;
            }
        }

        private void btnDownload_Click(object sender, EventArgs e)
        {
            var toolpath = Path.Combine(Environment.CurrentDirectory,
                AppConstants.LibFolder,
                AppConstants.ToolsFolder,
                "STM32_Programmer_CLI",
                "STM32_Programmer_CLI.exe");

            // The missing-tool check runs before the button is disabled, so the button stays
            // usable here.
            if (!File.Exists(toolpath))
            {
                SydanoLogger.LogError.Invoke("下载工具不存在：" + toolpath);    
                return;
            }
            // Any early return after this line must re-enable the button, as the empty port or
            // path branch does.
            btnDownload.Enabled = false;

            var port = comboAvailablePorts.Text;
            if (string.IsNullOrEmpty(port) || string.IsNullOrEmpty(FirmwarePath))
            {
                btnDownload.Enabled = true;
                return;
            }

            SydanoLogger.LogDebug.Invoke("开始下载 - " + port);

            // The continuation runs only if the task returned by LogOnException faults. On a
            // normal run, LaunchFlashTool re-enables the button itself.
            SydanoTaskHelper.LogOnException(Task.Run(() =>
            {
                RunFlashWorkflow(port, toolpath);
            })
            , SydanoLogger.LogError, false)
                .ContinueWith(t => InvokeHelper.SafeInvoke(this, () => btnDownload.Enabled = true), TaskContinuationOptions.OnlyOnFaulted);
        }

        private void RunFlashWorkflow(string port,string toolpath)
        {
            {
                SerialPortHelper.SendCommand(port);

                {
                    // The tool runs once: for the first new serial port, or after the wait for the old one
                    var viaNewPort = 0;
                    // WQL polls every second for new Win32_PnPEntity instances, so a device can be
                    // reported up to a second late.
                    var watcher = new ManagementEventWatcher(new WqlEventQuery("__InstanceCreationEvent", new TimeSpan(0, 0, 1), "TargetInstance isa \"Win32_PnPEntity\""));
                    watcher.EventArrived += (sender, e) =>
                    {
                        var newPort = SerialPortHelper.ExtractPortName(((ManagementBaseObject)e.NewEvent["TargetInstance"])["Name"].ToString());
                        // Exchange sets the flag to 1 and returns the old value, so only the first
                        // caller to see 0 runs the tool. For example, a device appearing at 800 ms
                        // flashes via the new port, and the check after 2000 ms then gets 1 and
                        // skips.
                        if (newPort == null || Interlocked.Exchange(ref viaNewPort, 1) == 1)
                        {
                            return;
                        }

                        // port is captured by LaunchFlashTool, so this reassignment changes the
                        // port used in its arguments. Here the tool runs on the watcher's event
                        // thread.
                        port = newPort;

                        SydanoLogger.LogInfo.Invoke("捕捉到新端口 - " + port);
                        LaunchFlashTool();
                    };
                    watcher.Start();
                    var watch = Stopwatch.StartNew();
                    var spinWait = new SpinWait();
                    // Holds the worker for just over 2000 ms, giving the one-second watcher time
                    // to report a new port.
                    do
                    {
                        spinWait.SpinOnce();
                    } while (watch.ElapsedMilliseconds <= 2000);
                    watch.Stop();

                    if (Interlocked.Exchange(ref viaNewPort, 1) == 0)
                    {
                        SydanoLogger.LogInfo.Invoke("自动检测端口未生效（使用原先端口）：" + port);
                        LaunchFlashTool();
                    }
                    watcher.Dispose();
                }
            }


            // A local function that reads port and FirmwarePath at call time, not when
            // RunFlashWorkflow starts.
            void LaunchFlashTool()
            {
                var psi = new ProcessStartInfo();
                psi.FileName = toolpath;
                // The quotes keep a firmware path with spaces as one argument.
                psi.Arguments = $"-c port={port} -w \"{FirmwarePath}\" 08000000 -v -rst";
                psi.WorkingDirectory = Path.GetDirectoryName(toolpath);
                psi.RedirectStandardOutput = true;
                psi.RedirectStandardError = true;
                // Redirecting output requires UseShellExecute to be false.
                psi.UseShellExecute = false;
                psi.CreateNoWindow = true;

                using (Process process = new Process())
                {
                    process.StartInfo = psi;
                    process.Start();
                    // Handlers are attached before BeginOutputReadLine and BeginErrorReadLine
                    // start the asynchronous reads, so no line is missed.
                    process.OutputDataReceived += this.OutputDataReceived;
                    process.ErrorDataReceived += OutputDataReceived;
                    process.BeginOutputReadLine();
                    process.BeginErrorReadLine();
                    // WaitForExit without a timeout also waits for the redirected streams to
                    // finish.
                    process.WaitForExit();

                    // Exit code 0 is the only success signal.
                    Volatile.Write(ref DownloadSucceeded, process.ExitCode==0);
                }

                // On the UI thread, success closes the form. Failure leaves it open with the
                // button enabled for a retry.
                InvokeHelper.SafeInvoke(this, () =>
                {
                    btnDownload.Enabled = true;
                    if (Volatile.Read(ref DownloadSucceeded))
                    {
                        SydanoLogger.LogInfo.Invoke("下载完成 - 成功");

                        Close();
                        return;
                    }
                    SydanoLogger.LogError.Invoke("下载失败");
                });
            }
        }

        /// <summary>
        /// Handles both stdout and stderr on pool threads. Null or empty lines are skipped, and a
        /// null line marks the end of a stream.
        /// </summary>
        private void OutputDataReceived(object sender, DataReceivedEventArgs e)
        {
            if (string.IsNullOrEmpty(e.Data))
            {
                return;
            }
            // Shortens two label prefixes from the tool's output before logging at debug level.
            SydanoLogger.LogDebug.Invoke(e.Data.Replace("ST-LINK SN : ", "STLink SN:").Replace("ST-LINK FW : ", "STLink FW:"));
        }

        private IContainer components = null;
        private FlowLayoutPanel flowLayoutPanel;
        private TextBox txtFirmwarePath;
        private Button btnSelectBin;
        private Button btnDownload;
        private Label labelPort;
        private ComboBox comboAvailablePorts;
        private Label labelHint;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Flow breaks after the port combo box and the path box split the panel into rows.
        /// </summary>
        private void InitializeComponent()
        {
            this.flowLayoutPanel = new FlowLayoutPanel();
            this.labelPort = new Label();
            this.comboAvailablePorts = new ComboBox();
            this.btnSelectBin = new Button();
            this.txtFirmwarePath = new TextBox();
            this.btnDownload = new Button();
            this.labelHint = new Label();
            this.flowLayoutPanel.SuspendLayout();
            this.SuspendLayout();

            this.flowLayoutPanel.Controls.Add(this.labelPort);
            this.flowLayoutPanel.Controls.Add(this.comboAvailablePorts);
            this.flowLayoutPanel.Controls.Add(this.btnSelectBin);
            this.flowLayoutPanel.Controls.Add(this.txtFirmwarePath);
            this.flowLayoutPanel.Controls.Add(this.btnDownload);
            this.flowLayoutPanel.Controls.Add(this.labelHint);
            this.flowLayoutPanel.Dock = DockStyle.Fill;
            this.flowLayoutPanel.Location = new Point(0, 0);
            this.flowLayoutPanel.Margin = new Padding(5);
            this.flowLayoutPanel.Name = "flowLayoutPanel";
            this.flowLayoutPanel.Size = new Size(731, 315);
            this.flowLayoutPanel.TabIndex = 0;

            this.labelPort.ForeColor = Color.FromArgb(224, 224, 224);
            this.labelPort.Location = new Point(5, 19);
            this.labelPort.Margin = new Padding(5, 19, 5, 0);
            this.labelPort.Name = "labelPort";
            this.labelPort.Size = new Size(128, 40);
            this.labelPort.TabIndex = 3;
            this.labelPort.Text = "端口";
            this.labelPort.TextAlign = ContentAlignment.TopCenter;

            this.flowLayoutPanel.SetFlowBreak(this.comboAvailablePorts, true);
            this.comboAvailablePorts.Font = new Font("Consolas", 14F);
            this.comboAvailablePorts.FormattingEnabled = true;
            this.comboAvailablePorts.Location = new Point(143, 13);
            this.comboAvailablePorts.Margin = new Padding(5, 13, 5, 5);
            this.comboAvailablePorts.Name = "comboAvailablePorts";
            this.comboAvailablePorts.Size = new Size(199, 30);
            this.comboAvailablePorts.TabIndex = 4;

            this.btnSelectBin.Location = new Point(5, 64);
            this.btnSelectBin.Margin = new Padding(5);
            this.btnSelectBin.Name = "btnSelectBin";
            this.btnSelectBin.Size = new Size(128, 40);
            this.btnSelectBin.TabIndex = 1;
            this.btnSelectBin.Text = "选择固件";
            this.btnSelectBin.UseVisualStyleBackColor = true;
            this.btnSelectBin.Click += new EventHandler(this.btnSelectBin_Click);

            this.flowLayoutPanel.SetFlowBreak(this.txtFirmwarePath, true);
            this.txtFirmwarePath.Font = new Font("Consolas", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtFirmwarePath.Location = new Point(143, 64);
            this.txtFirmwarePath.Margin = new Padding(5);
            this.txtFirmwarePath.Multiline = true;
            this.txtFirmwarePath.Name = "txtFirmwarePath";
            this.txtFirmwarePath.ReadOnly = true;
            this.txtFirmwarePath.Size = new Size(572, 96);
            this.txtFirmwarePath.TabIndex = 0;

            this.btnDownload.Location = new Point(5, 170);
            this.btnDownload.Margin = new Padding(5);
            this.btnDownload.Name = "btnDownload";
            this.btnDownload.Size = new Size(128, 40);
            this.btnDownload.TabIndex = 2;
            this.btnDownload.Text = "下载固件";
            this.btnDownload.UseVisualStyleBackColor = true;
            this.btnDownload.Click += new EventHandler(this.btnDownload_Click);

            this.labelHint.AutoSize = true;
            this.labelHint.ForeColor = Color.FromArgb(224, 224, 224);
            this.labelHint.Location = new Point(5, 234);
            this.labelHint.Margin = new Padding(5, 19, 5, 0);
            this.labelHint.Name = "labelHint";
            this.labelHint.Size = new Size(655, 19);
            this.labelHint.TabIndex = 5;
            this.labelHint.Text = "提示：请先选择端口和固件文件，再点击下载";

            this.AutoScaleDimensions = new SizeF(10F, 19F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(38, 38, 38);
            this.ClientSize = new Size(731, 315);
            this.Controls.Add(this.flowLayoutPanel);
            this.Font = new Font("Microsoft YaHei", 14F);
            this.Margin = new Padding(5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormDownloadFirmware";
            this.ShowIcon = false;
            this.Text = "下载固件";
            this.flowLayoutPanel.ResumeLayout(false);
            this.flowLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
