/*
 * Main window for watching and driving the board's I/O channels over a serial port, implemented as
 * an IPortView. Buttons raise ClosePortRequested, OpenPortRequested and ListPortNamesRequested,
 * and the handlers answer through the IPortView properties and methods. Opening a port copies the
 * spinner values into InputsCount and OutputsCount, which AddIOStates uses to build one signal
 * control per channel. RefreshIOStates then updates those controls by index, and ClearIOStates
 * removes them. Work from other threads reaches the controls through InvokeHelper.SafeInvoke, and
 * SydanoLogger messages appear in the logging box.
 */
using Sydano.Controls;
using Sydano.Logger;
using Sydano.Utils;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO.Ports;
using System.Reflection;
using System.Windows.Forms;

using System.Diagnostics;
using System.Threading.Tasks;
using PortViews;

namespace Sydano.Hardware.IOBoard.GUI.Views
{
    public class FormMain : Form, IPortView
    {
        #region Construction, Destruction & Fields

        public FormMain()
        {
            InitializeComponent();

            _appConfig = ConfigManager.Default;
            _userControlsInputs = new List<UserControlSignal>();
            _userControlsOutputs = new List<UserControlSignal>();
            _singleInstance = new SingleInstance();

            Load += FormLoad_Handler;
            FormClosing += FormClosing_Handler;

            // Each SydanoLogger level is routed to the matching level of loggingBox_Main, so log
            // output from anywhere in the program shows on this form.
            SydanoLogger.DebugLogged += LogDebugOnUi;
            SydanoLogger.InfoLogged += LogInfoOnUi;
            SydanoLogger.ErrorLogged += LogErrorOnUi;
        }

        private readonly AppConfig _appConfig;
        /// <summary>
        /// Position in each list equals the channel index given to the control, which
        /// RefreshIOStates relies on when it indexes these lists.
        /// </summary>
        private readonly List<UserControlSignal> _userControlsInputs;
        private readonly List<UserControlSignal> _userControlsOutputs;
        private readonly SingleInstance _singleInstance;

        #endregion

        #region IPortView Members

        public ushort InputsCount { get; set; }

        public ushort OutputsCount { get; set; }

        public string PortName { get; set; }

        public string[] PortNamesWithoutRemarks { get; set; }

        public string[] PortNamesWithRemarks { get; set; }        


        /// <summary>
        /// Builds input controls for indices 0 to InputsCount-1 and output controls for 0 to
        /// OutputsCount-1, so the counts must already be set, as Btn_OpenPort_Click does. Calling
        /// it again without ClearIOStates appends a second set of controls after the first.
        /// </summary>
        public void AddIOStates(Action<ushort> toggleSignalCallback)
        {
            InvokeHelper.SafeInvoke(this, () =>
            {
                for (int i = 0; i < InputsCount; i++)
                {
                    var signal = new UserControlSignal(true, (ushort)i);
                    _userControlsInputs.Add(signal);
                }

                flowLayout_Inputs.Controls.AddRange(_userControlsInputs.ToArray());

                for (int i = 0; i < OutputsCount; i++)
                {
                    var signal = new UserControlSignal(false, (ushort)i);
                    // Only outputs can be toggled. The callback runs on a thread-pool task so slow
                    // port I/O does not block the UI, and any exception from it is handed to
                    // SydanoLogger.LogError.
                    signal.ToggleSignalEventHandler += (_, args) => SydanoTaskHelper.LogOnException(Task.Run(() =>
                    {
                        toggleSignalCallback(args.Index);
                    }), SydanoLogger.LogError, false);

                    _userControlsOutputs.Add(signal);
                }

                flowLayout_Outputs.Controls.AddRange(_userControlsOutputs.ToArray());
            });
        }

        public void ClearIOStates()
        {
            _userControlsInputs.Clear();
            _userControlsOutputs.Clear();

            InvokeHelper.SafeInvoke(this, () =>
            {
                flowLayout_Inputs.Controls.Clear();
                flowLayout_Outputs.Controls.Clear();
            });
        }

        public void DisableOpenPortButton(bool disable)
        {
            InvokeHelper.SafeInvoke(this, () =>
            {
                btn_OpenPort.Enabled = !disable;
            });
        }

        /// <summary>
        /// Entry i of each list goes to the control with index i, so neither list may be longer
        /// than the matching control list built by AddIOStates. A null entry is passed through as
        /// SignalValue unchanged.
        /// </summary>
        public void RefreshIOStates(List<bool?> inputs, List<bool?> outputs)
        {
            InvokeHelper.SafeInvoke(this, () =>
            {
                for (int i = 0; i < inputs.Count; i++)
                {
                    _userControlsInputs[i].SignalValue = inputs[i];
                }
                for (int i = 0; i < outputs.Count; i++)
                {
                    _userControlsOutputs[i].SignalValue = outputs[i];
                }
            });
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised when the Close Port button is clicked.
        /// </summary>
        public event EventHandler ClosePortRequested;

        /// <summary>
        /// Raised when the Port Names List is to be refreshed.
        /// </summary>
        public event EventHandler<PortListingStyleEventArgs> ListPortNamesRequested;

        /// <summary>
        /// Raised when the Open Port button is clicked.
        /// </summary>
        public event EventHandler<PortNameArgs> OpenPortRequested;

        #endregion

        #region Events Handlers

        private void Btn_ClosePort_Click(object sender, EventArgs e)
        {
            // The sender is null here and in the other raised events, so handlers must not depend
            // on it.
            ClosePortRequested?.Invoke(null, EventArgs.Empty);
            // The Firmware button is shown only while no port has been opened from this form;
            // Btn_OpenPort_Click hides it again.
            btn_Firmware.Visible = true;
        }

        private void Btn_OpenPort_Click(object sender, EventArgs e)
        {
            string portName = comboBox_PortList.SelectedItem.ToString();

            // The counts are captured before OpenPortRequested is raised, because the handler may
            // call AddIOStates, which reads them.
            InputsCount = (ushort)numUpDown_Inputs.Value;
            OutputsCount = (ushort)numUpDown_Outputs.Value;

            OpenPortRequested?.Invoke(null, new PortNameArgs(portName));
            btn_Firmware.Visible = false;
        }

        private void Btn_RefreshPort_Click(object sender, EventArgs e)
        {
            ListPortNames(PortListingStyle.All);
        }

        private void FormClosing_Handler(object sender, FormClosingEventArgs e)
        {
            // Closing the window also closes the port before the configuration is saved.
            ClosePortRequested?.Invoke(null, EventArgs.Empty);
            ConfigManager.SaveConfig();
        }

        private void FormLoad_Handler(object sender, EventArgs e)
        {
            if (_appConfig.SingleInstance)
            {
                _singleInstance.LockSingleInstance();
            }

            ListPortNames(PortListingStyle.WithoutRemarks);

            var version = Assembly.GetExecutingAssembly().GetName().Version;
            Text += $" v{version.Minor}.{version.Build}.{version.Revision}";

            // NumericUpDown rejects values outside Minimum and Maximum (0 to 100 by default here)
            // with ArgumentOutOfRangeException, so the configured channel counts must fit that
            // range.
            numUpDown_Inputs.Value = _appConfig.InputChannels;
            numUpDown_Outputs.Value = _appConfig.OutputChannels;

            if (!string.IsNullOrWhiteSpace(_appConfig.PortName)
                && comboBox_PortList.Items.Contains(_appConfig.PortName))
            {
                comboBox_PortList.SelectedItem = _appConfig.PortName;
            }
        }

        private void LinkLabelLinkClicked_Handler(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Opens the releases page with the default handler. Any failure to start it is
            // ignored, so clicking the link then does nothing.
            const string linkUrl = "https://github.com/lorvavel/IOBoard_Vision_GUI/releases";

            try
            {
                Process.Start(linkUrl);
            }
            catch (Exception)
            {
                // Intentionally left empty.
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The event is raised synchronously, so its handler has to fill PortNamesWithoutRemarks
        /// and PortNamesWithRemarks before the combo box is rebound on the next line. The
        /// configured port is selected again only if it is still in the new list.
        /// </summary>
        private void ListPortNames(PortListingStyle style)
        {
            ListPortNamesRequested?.Invoke(null, new PortListingStyleEventArgs(style));

            comboBox_PortList.DataSource = new BindingList<string>(PortNamesWithoutRemarks);
            if (!string.IsNullOrWhiteSpace(_appConfig.PortName)
                    && comboBox_PortList.Items.Contains(_appConfig.PortName))
            {
                comboBox_PortList.SelectedItem = _appConfig.PortName;
            }

            // Only the Refresh button asks for All. It logs the detailed list, while startup and
            // the firmware dialog list ports without logging.
            if (style != PortListingStyle.WithoutRemarks)
            {
                SydanoLogger.LogDebug($"Port names are:\r\n" + string.Join(Environment.NewLine, PortNamesWithRemarks));
            }
        }

        private void Btn_TestCenter_Click(object sender, EventArgs e)
        {
            using (var form = new FormTestCenter())
            {
                form.StartPosition = FormStartPosition.CenterScreen;
                form.ShowDialog();
            }
        }

        private void Btn_Firmware_Click(object sender, EventArgs e)
        {
            // The port list is refreshed first so the firmware dialog gets the current ports, as a
            // separate copy of the list.
            ListPortNames(PortListingStyle.WithoutRemarks);

            using (var form = new FormDownloadFirmware())
            {
                form.Ports = new BindingList<string>(PortNamesWithoutRemarks);
                form.ShowDialog();
            }                                                
        }

        #endregion

        #region Designer Methods

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Row 0 is a fixed 90-pixel toolbar, and the remaining height is split evenly: the input
        /// and output panels sit in row 1 and the logging box spans both middle columns in row 2.
        /// The designer defaults of 4 inputs and 2 outputs are replaced from the configuration on
        /// load.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(FormMain));
            tableLayout_Main = new TableLayoutPanel();
            flowLayout_Top = new FlowLayoutPanel();
            lbl_InputsCount = new Label();
            numUpDown_Inputs = new NumericUpDown();
            lbl_OutputsCount = new Label();
            numUpDown_Outputs = new NumericUpDown();
            lbl_PortList = new Label();
            comboBox_PortList = new ComboBox();
            btn_RefreshPort = new Button();
            btn_OpenPort = new Button();
            btn_ClosePort = new Button();
            linkLabel_Link1 = new LinkLabel();
            btn_TestCenter = new Button();
            loggingBox_Main = new SydanoLoggingBox();
            tableLayout_Inputs = new TableLayoutPanel();
            lbl_Inputs = new Label();
            flowLayout_Inputs = new FlowLayoutPanel();
            tableLayout_Outputs = new TableLayoutPanel();
            lbl_Outputs = new Label();
            flowLayout_Outputs = new FlowLayoutPanel();
            btn_Firmware = new Button();
            tableLayout_Main.SuspendLayout();
            flowLayout_Top.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)numUpDown_Inputs).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numUpDown_Outputs).BeginInit();
            tableLayout_Inputs.SuspendLayout();
            tableLayout_Outputs.SuspendLayout();
            SuspendLayout();
            // 
            // tableLayout_Main
            // 
            tableLayout_Main.ColumnCount = 4;
            tableLayout_Main.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            tableLayout_Main.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayout_Main.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayout_Main.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 21F));
            tableLayout_Main.Controls.Add(flowLayout_Top, 1, 0);
            tableLayout_Main.Controls.Add(loggingBox_Main, 1, 2);
            tableLayout_Main.Controls.Add(tableLayout_Inputs, 1, 1);
            tableLayout_Main.Controls.Add(tableLayout_Outputs, 2, 1);
            tableLayout_Main.Dock = DockStyle.Fill;
            tableLayout_Main.Location = new System.Drawing.Point(0, 0);
            tableLayout_Main.Name = "tableLayout_Main";
            tableLayout_Main.RowCount = 3;
            tableLayout_Main.RowStyles.Add(new RowStyle(SizeType.Absolute, 90F));
            tableLayout_Main.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            tableLayout_Main.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            tableLayout_Main.Size = new System.Drawing.Size(1054, 681);
            tableLayout_Main.TabIndex = 0;
            // 
            // flowLayout_Top
            // 
            flowLayout_Top.BorderStyle = BorderStyle.FixedSingle;
            tableLayout_Main.SetColumnSpan(flowLayout_Top, 2);
            flowLayout_Top.Controls.Add(lbl_InputsCount);
            flowLayout_Top.Controls.Add(numUpDown_Inputs);
            flowLayout_Top.Controls.Add(lbl_OutputsCount);
            flowLayout_Top.Controls.Add(numUpDown_Outputs);
            flowLayout_Top.Controls.Add(lbl_PortList);
            flowLayout_Top.Controls.Add(comboBox_PortList);
            flowLayout_Top.Controls.Add(btn_RefreshPort);
            flowLayout_Top.Controls.Add(btn_OpenPort);
            flowLayout_Top.Controls.Add(btn_ClosePort);
            flowLayout_Top.Controls.Add(linkLabel_Link1);
            flowLayout_Top.Controls.Add(btn_TestCenter);
            flowLayout_Top.Controls.Add(btn_Firmware);
            flowLayout_Top.Dock = DockStyle.Fill;
            flowLayout_Top.Location = new System.Drawing.Point(23, 3);
            flowLayout_Top.Name = "flowLayout_Top";
            flowLayout_Top.Size = new System.Drawing.Size(1006, 84);
            flowLayout_Top.TabIndex = 0;
            // 
            // lbl_InputsCount
            // 
            lbl_InputsCount.AutoSize = true;
            lbl_InputsCount.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            lbl_InputsCount.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
            lbl_InputsCount.Location = new System.Drawing.Point(3, 8);
            lbl_InputsCount.Margin = new Padding(3, 8, 3, 0);
            lbl_InputsCount.Name = "lbl_InputsCount";
            lbl_InputsCount.Size = new System.Drawing.Size(142, 19);
            lbl_InputsCount.TabIndex = 2;
            lbl_InputsCount.Text = "Input Channels";
            // 
            // numUpDown_Inputs
            // 
            numUpDown_Inputs.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            numUpDown_Inputs.ForeColor = System.Drawing.SystemColors.WindowText;
            numUpDown_Inputs.Location = new System.Drawing.Point(151, 3);
            numUpDown_Inputs.Name = "numUpDown_Inputs";
            numUpDown_Inputs.Size = new System.Drawing.Size(76, 29);
            numUpDown_Inputs.TabIndex = 1;
            numUpDown_Inputs.Value = new decimal(new int[] { 4, 0, 0, 0 });
            // 
            // lbl_OutputsCount
            // 
            lbl_OutputsCount.AutoSize = true;
            lbl_OutputsCount.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            lbl_OutputsCount.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
            lbl_OutputsCount.Location = new System.Drawing.Point(233, 8);
            lbl_OutputsCount.Margin = new Padding(3, 8, 3, 0);
            lbl_OutputsCount.Name = "lbl_OutputsCount";
            lbl_OutputsCount.Size = new System.Drawing.Size(142, 19);
            lbl_OutputsCount.TabIndex = 4;
            lbl_OutputsCount.Text = "Output Channels";
            // 
            // numUpDown_Outputs
            // 
            numUpDown_Outputs.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            numUpDown_Outputs.ForeColor = System.Drawing.SystemColors.WindowText;
            numUpDown_Outputs.Location = new System.Drawing.Point(381, 3);
            numUpDown_Outputs.Name = "numUpDown_Outputs";
            numUpDown_Outputs.Size = new System.Drawing.Size(76, 29);
            numUpDown_Outputs.TabIndex = 2;
            numUpDown_Outputs.Value = new decimal(new int[] { 2, 0, 0, 0 });
            // 
            // lbl_PortList
            // 
            lbl_PortList.AutoSize = true;
            lbl_PortList.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            lbl_PortList.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
            lbl_PortList.Location = new System.Drawing.Point(463, 8);
            lbl_PortList.Margin = new Padding(3, 8, 3, 0);
            lbl_PortList.Name = "lbl_PortList";
            lbl_PortList.Size = new System.Drawing.Size(85, 19);
            lbl_PortList.TabIndex = 0;
            lbl_PortList.Text = "Port Name";
            // 
            // comboBox_PortList
            // 
            comboBox_PortList.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            comboBox_PortList.ForeColor = System.Drawing.SystemColors.WindowText;
            comboBox_PortList.FormattingEnabled = true;
            comboBox_PortList.Location = new System.Drawing.Point(554, 3);
            comboBox_PortList.Name = "comboBox_PortList";
            comboBox_PortList.Size = new System.Drawing.Size(133, 30);
            comboBox_PortList.TabIndex = 3;
            // 
            // btn_RefreshPort
            // 
            btn_RefreshPort.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            btn_RefreshPort.Location = new System.Drawing.Point(693, 3);
            btn_RefreshPort.Name = "btn_RefreshPort";
            btn_RefreshPort.Size = new System.Drawing.Size(77, 32);
            btn_RefreshPort.TabIndex = 10;
            btn_RefreshPort.Text = "Refresh";
            btn_RefreshPort.UseVisualStyleBackColor = true;
            btn_RefreshPort.Click += Btn_RefreshPort_Click;
            // 
            // btn_OpenPort
            // 
            btn_OpenPort.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            btn_OpenPort.Location = new System.Drawing.Point(776, 3);
            btn_OpenPort.Name = "btn_OpenPort";
            btn_OpenPort.Size = new System.Drawing.Size(100, 32);
            btn_OpenPort.TabIndex = 6;
            btn_OpenPort.Text = "Open Port";
            btn_OpenPort.UseVisualStyleBackColor = true;
            btn_OpenPort.Click += Btn_OpenPort_Click;
            // 
            // btn_ClosePort
            // 
            btn_ClosePort.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            btn_ClosePort.Location = new System.Drawing.Point(882, 3);
            btn_ClosePort.Name = "btn_ClosePort";
            btn_ClosePort.Size = new System.Drawing.Size(100, 32);
            btn_ClosePort.TabIndex = 7;
            btn_ClosePort.Text = "Close Port";
            btn_ClosePort.UseVisualStyleBackColor = true;
            btn_ClosePort.Click += Btn_ClosePort_Click;
            // 
            // linkLabel_Link1
            // 
            linkLabel_Link1.AutoSize = true;
            linkLabel_Link1.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            linkLabel_Link1.LinkColor = System.Drawing.Color.DodgerBlue;
            linkLabel_Link1.Location = new System.Drawing.Point(24, 44);
            linkLabel_Link1.Margin = new Padding(24, 6, 3, 0);
            linkLabel_Link1.Name = "linkLabel_Link1";
            linkLabel_Link1.Size = new System.Drawing.Size(130, 22);
            linkLabel_Link1.TabIndex = 8;
            linkLabel_Link1.TabStop = true;
            linkLabel_Link1.Text = "New Versions ☆";
            linkLabel_Link1.LinkClicked += LinkLabelLinkClicked_Handler;
            // 
            // btn_TestCenter
            // 
            btn_TestCenter.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            btn_TestCenter.Location = new System.Drawing.Point(160, 41);
            btn_TestCenter.Name = "btn_TestCenter";
            btn_TestCenter.Size = new System.Drawing.Size(113, 32);
            btn_TestCenter.TabIndex = 11;
            btn_TestCenter.Text = "Test Center";
            btn_TestCenter.UseVisualStyleBackColor = true;
            btn_TestCenter.Click += Btn_TestCenter_Click;
            // 
            // loggingBox_Main
            // 
            loggingBox_Main.BorderStyle = BorderStyle.FixedSingle;
            tableLayout_Main.SetColumnSpan(loggingBox_Main, 2);
            loggingBox_Main.Dock = DockStyle.Fill;
            loggingBox_Main.DoNotRecordDebugMsg = false;
            loggingBox_Main.HeaderAppendToNewOpenedFile = "";
            loggingBox_Main.Location = new System.Drawing.Point(25, 388);
            loggingBox_Main.LogFilePath = "C:\\Sydano\\SYDANO_LOG.log";
            loggingBox_Main.Margin = new Padding(5, 3, 5, 9);
            loggingBox_Main.MaxLinesNumber = 1000U;
            loggingBox_Main.MaxLogFilesToKeep = 30U;
            loggingBox_Main.Name = "loggingBox_Main";
            loggingBox_Main.Size = new System.Drawing.Size(1002, 284);
            loggingBox_Main.TabIndex = 3;
            // 
            // tableLayout_Inputs
            // 
            tableLayout_Inputs.ColumnCount = 1;
            tableLayout_Inputs.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayout_Inputs.Controls.Add(lbl_Inputs, 0, 0);
            tableLayout_Inputs.Controls.Add(flowLayout_Inputs, 0, 1);
            tableLayout_Inputs.Dock = DockStyle.Fill;
            tableLayout_Inputs.Location = new System.Drawing.Point(23, 93);
            tableLayout_Inputs.Name = "tableLayout_Inputs";
            tableLayout_Inputs.RowCount = 2;
            tableLayout_Inputs.RowStyles.Add(new RowStyle(SizeType.Absolute, 40F));
            tableLayout_Inputs.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayout_Inputs.Size = new System.Drawing.Size(500, 289);
            tableLayout_Inputs.TabIndex = 4;
            // 
            // lbl_Inputs
            // 
            lbl_Inputs.AutoSize = true;
            lbl_Inputs.BorderStyle = BorderStyle.FixedSingle;
            lbl_Inputs.Dock = DockStyle.Fill;
            lbl_Inputs.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            lbl_Inputs.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
            lbl_Inputs.Location = new System.Drawing.Point(1, 0);
            lbl_Inputs.Margin = new Padding(1, 0, 1, 0);
            lbl_Inputs.Name = "lbl_Inputs";
            lbl_Inputs.Size = new System.Drawing.Size(498, 40);
            lbl_Inputs.TabIndex = 2;
            lbl_Inputs.Text = "Inputs";
            lbl_Inputs.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // flowLayout_Inputs
            // 
            flowLayout_Inputs.AutoScroll = true;
            flowLayout_Inputs.BorderStyle = BorderStyle.FixedSingle;
            flowLayout_Inputs.Dock = DockStyle.Fill;
            flowLayout_Inputs.FlowDirection = FlowDirection.TopDown;
            flowLayout_Inputs.Location = new System.Drawing.Point(1, 43);
            flowLayout_Inputs.Margin = new Padding(1, 3, 1, 1);
            flowLayout_Inputs.Name = "flowLayout_Inputs";
            flowLayout_Inputs.Size = new System.Drawing.Size(498, 245);
            flowLayout_Inputs.TabIndex = 3;
            // 
            // tableLayout_Outputs
            // 
            tableLayout_Outputs.ColumnCount = 1;
            tableLayout_Outputs.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayout_Outputs.Controls.Add(lbl_Outputs, 0, 0);
            tableLayout_Outputs.Controls.Add(flowLayout_Outputs, 0, 1);
            tableLayout_Outputs.Dock = DockStyle.Fill;
            tableLayout_Outputs.Location = new System.Drawing.Point(529, 93);
            tableLayout_Outputs.Name = "tableLayout_Outputs";
            tableLayout_Outputs.RowCount = 2;
            tableLayout_Outputs.RowStyles.Add(new RowStyle(SizeType.Absolute, 40F));
            tableLayout_Outputs.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayout_Outputs.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            tableLayout_Outputs.Size = new System.Drawing.Size(500, 289);
            tableLayout_Outputs.TabIndex = 5;
            // 
            // lbl_Outputs
            // 
            lbl_Outputs.AutoSize = true;
            lbl_Outputs.BorderStyle = BorderStyle.FixedSingle;
            lbl_Outputs.Dock = DockStyle.Fill;
            lbl_Outputs.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            lbl_Outputs.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
            lbl_Outputs.Location = new System.Drawing.Point(1, 0);
            lbl_Outputs.Margin = new Padding(1, 0, 1, 0);
            lbl_Outputs.Name = "lbl_Outputs";
            lbl_Outputs.Size = new System.Drawing.Size(498, 40);
            lbl_Outputs.TabIndex = 2;
            lbl_Outputs.Text = "Outputs";
            lbl_Outputs.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // flowLayout_Outputs
            // 
            flowLayout_Outputs.AutoScroll = true;
            flowLayout_Outputs.BorderStyle = BorderStyle.FixedSingle;
            flowLayout_Outputs.Dock = DockStyle.Fill;
            flowLayout_Outputs.FlowDirection = FlowDirection.TopDown;
            flowLayout_Outputs.Location = new System.Drawing.Point(1, 43);
            flowLayout_Outputs.Margin = new Padding(1, 3, 1, 1);
            flowLayout_Outputs.Name = "flowLayout_Outputs";
            flowLayout_Outputs.Size = new System.Drawing.Size(498, 245);
            flowLayout_Outputs.TabIndex = 3;
            // 
            // btn_Firmware
            // 
            btn_Firmware.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            btn_Firmware.Location = new System.Drawing.Point(279, 41);
            btn_Firmware.Name = "btn_Firmware";
            btn_Firmware.Size = new System.Drawing.Size(113, 32);
            btn_Firmware.TabIndex = 12;
            btn_Firmware.Text = "Firmware";
            btn_Firmware.UseVisualStyleBackColor = true;
            btn_Firmware.Click += Btn_Firmware_Click;
            // 
            // FormMain
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = System.Drawing.Color.FromArgb(38, 38, 38);
            ClientSize = new System.Drawing.Size(1054, 681);
            Controls.Add(tableLayout_Main);
            Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            Name = "FormMain";
            Text = "SYDANO IOBoard Vision";
            tableLayout_Main.ResumeLayout(false);
            flowLayout_Top.ResumeLayout(false);
            flowLayout_Top.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)numUpDown_Inputs).EndInit();
            ((System.ComponentModel.ISupportInitialize)numUpDown_Outputs).EndInit();
            tableLayout_Inputs.ResumeLayout(false);
            tableLayout_Inputs.PerformLayout();
            tableLayout_Outputs.ResumeLayout(false);
            tableLayout_Outputs.PerformLayout();
            ResumeLayout(false);
        }

        #region Log On UI

        /// <summary>
        /// These four wrappers adapt the logger's string events to the logging box. Each differs
        /// only in the LogLevel it passes.
        /// </summary>
        private void LogDebugOnUi(string message)
        {
            loggingBox_Main.Log(message, SydanoLoggingBox.LogLevel.Debug);
        }

        private void LogWarnOnUi(string message)
        {
            loggingBox_Main.Log(message, SydanoLoggingBox.LogLevel.Warning);
        }

        private void LogErrorOnUi(string message)
        {
            loggingBox_Main.Log(message, SydanoLoggingBox.LogLevel.Error);
        }

        private void LogInfoOnUi(string message)
        {
            loggingBox_Main.Log(message, SydanoLoggingBox.LogLevel.Info);
        }

        #endregion

        #endregion

        #region Fields

        private IContainer components;
        private TableLayoutPanel tableLayout_Main;
        private FlowLayoutPanel flowLayout_Top;
        private SydanoLoggingBox loggingBox_Main;
        private Label lbl_InputsCount;
        private NumericUpDown numUpDown_Inputs;
        private Label lbl_OutputsCount;
        private NumericUpDown numUpDown_Outputs;
        private Label lbl_PortList;
        private ComboBox comboBox_PortList;
        private Button btn_RefreshPort;
        private Button btn_OpenPort;
        private TableLayoutPanel tableLayout_Inputs;
        private Label lbl_Inputs;
        private FlowLayoutPanel flowLayout_Inputs;
        private TableLayoutPanel tableLayout_Outputs;
        private Label lbl_Outputs;
        private FlowLayoutPanel flowLayout_Outputs;
        private LinkLabel linkLabel_Link1;
        private Button btn_ClosePort;
        private Button btn_TestCenter;
        private Button btn_Firmware;

        #endregion
    }
}
