using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

using Sydano.Logger;

namespace Sydano.Controls
{
    public class SydanoLoggingBox : UserControl
    {
        #region Fields

        private SydanoFileLogger logFile;
        private volatile bool isSenderRunning;
        private SpinWait spinWait;
        private readonly object LOCK = new object();
        private readonly ConcurrentQueue<Tuple<string, LogLevel>> _messages = new ConcurrentQueue<Tuple<string, LogLevel>>();

        private IContainer components = null;
        private Button btnClear;
        private RichTextBox rText;
        private TableLayoutPanel tableLayoutPanel1;
        private Panel panel1;

        #endregion

        #region Constructors

        public SydanoLoggingBox() => InitializeComponent();

        #endregion

        #region Properties

        // Log file creation path
        public string LogFilePath { get; set; } = "Logs";

        // Max Text Box size
        public uint MaxLinesNumber { get; set; } = 1000;

        // Max Log Files to keep
        public uint MaxLogFilesToKeep { get; set; } = 30;

        // Log file state verification
        public bool LogFileClosed { get; private set; }

        // Define if it should record DEBUG messages
        public bool DoNotRecordDebugMsg { get; set; }

        // Text written at the top of each log file the box opens
        public string HeaderAppendToNewOpenedFile { get; set; } = "";

        #endregion

        #region Methods

        /// <summary>
        /// Update TextBox with new information
        /// </summary>
        /// <param name="text">Object to Update</param>
        /// <param name="newLog">Log to Update</param>
        /// <param name="logColor">Log display Color</param>
        private void UpdateTextBox(RichTextBox text, string newLog, Color logColor)
        {
            // if form is closing we don't want to log to the text box anymore
            if (LogFileClosed || text.IsDisposed)
                return;

            text.SuspendLayout();

            // Clear if it has too much lines
            if (MaxLinesNumber != 0 && text.Lines.Length > MaxLinesNumber)
                text.Clear();

            // Add incoming message to Text Box
            text.SelectionColor = logColor;
            text.AppendText(newLog);

            // Scroll to last text
            text.ScrollToCaret();

            text.ResumeLayout();
        }

        /// <summary>
        /// Sends the message to the textbox and saves it on a file
        /// </summary>
        /// <param name="line"></param>
        /// <param name="level"></param>
        private void WriteLog(string line, LogLevel level = LogLevel.Info)
        {
            Color logColor = Color.Black;

            // Save file
            switch (level)
            {
                case LogLevel.Info: logFile.LogInfo(line); break;
                case LogLevel.Warning: logColor = Color.Orange; logFile.LogWarning(line); break;
                case LogLevel.Error: logColor = Color.Red; logFile.LogError(line); break;
                case LogLevel.Debug:
                default: logColor = Color.Gray; logFile.LogDebug(line); break;
            }

            // Record DEBUG messages or not?
            if (DoNotRecordDebugMsg && level == LogLevel.Debug)
                return;

            // Create string message
            line = $"[{DateTime.Now}: {level}]\t{line}{Environment.NewLine}";

            // Update Text
            if (!InvokeRequired)
                UpdateTextBox(rText, line, logColor);
            else
                Invoke((Action)(() => UpdateTextBox(rText, line, logColor)));
        }

        // Send the message to the output window and/or text file
        public void Log(string msg, LogLevel level = LogLevel.Info)
        {
            LogToQueue(msg, level);
        }

        /// <summary>
        /// Closes the saved log file
        /// </summary>
        public void CloseLogFile()
        {
            logFile.Dispose();
            LogFileClosed = true;
        }

        #endregion

        #region Event Handlers

        private void BtnClear_Click(object sender, EventArgs e)
        {
            // Prevent more messages while clearing the Text Box
            lock (LOCK)
            {
                // Clear text box
                rText.Clear();
            }
        }

        private void SydanoLoggingBox_Load(object sender, EventArgs e)
        {
            Dock = DockStyle.Fill;
            logFile = new SydanoFileLogger(LogFilePath, "Log");
            if (!string.IsNullOrEmpty(HeaderAppendToNewOpenedFile))
                logFile.LogInfo(HeaderAppendToNewOpenedFile);
        }

        #endregion

        #region Message Queue

        public void LogToQueue(string msg, LogLevel level = LogLevel.Info)
        {
            // add message to queue
            _messages.Enqueue(new Tuple<string, LogLevel>(msg, level));
            // return if task currently running
            lock (LOCK)
            {
                if (isSenderRunning)
                    return;
                // run the sender
                isSenderRunning = true;
            }
            Task.Factory.StartNew(SendQueuedMessages, TaskCreationOptions.LongRunning);
        }

        private void SendQueuedMessages()
        {
            // Ends once the log file is closed or the box is disposed; messages wait until Load has opened the file
            while (!LogFileClosed && !IsDisposed)
            {
                if (logFile != null && _messages.TryDequeue(out Tuple<string, LogLevel> message))
                {
                    WriteLog(message.Item1, message.Item2);
                    continue;
                }

                spinWait.SpinOnce();

                // Remove old log files from time to time
                if (spinWait.Count % 1000 == 0)
                {
                    Task.Run(ClearOldLogs).ContinueWith(t => { _ = t.Exception; },
                        TaskContinuationOptions.OnlyOnFaulted | TaskContinuationOptions.ExecuteSynchronously);
                }
            }
        }

        private void ClearOldLogs()
        {
            logFile.TryClearLogs((int)MaxLogFilesToKeep);
        }

        #endregion

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(SydanoLoggingBox));
            btnClear = new Button();
            rText = new RichTextBox();
            tableLayoutPanel1 = new TableLayoutPanel();
            panel1 = new Panel();
            tableLayoutPanel1.SuspendLayout();
            panel1.SuspendLayout();
            SuspendLayout();
            // 
            // btnClear
            // 
            resources.ApplyResources(btnClear, "btnClear");
            btnClear.Name = "btnClear";
            btnClear.UseVisualStyleBackColor = true;
            btnClear.Click += BtnClear_Click;
            // 
            // rText
            // 
            resources.ApplyResources(rText, "rText");
            rText.BorderStyle = BorderStyle.None;
            rText.Name = "rText";
            rText.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
            tableLayoutPanel1.Controls.Add(rText, 0, 1);
            tableLayoutPanel1.Controls.Add(panel1, 0, 0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // panel1
            // 
            resources.ApplyResources(panel1, "panel1");
            panel1.Controls.Add(btnClear);
            panel1.Name = "panel1";
            // 
            // SydanoLoggingBox
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(tableLayoutPanel1);
            Name = "SydanoLoggingBox";
            Load += SydanoLoggingBox_Load;
            tableLayoutPanel1.ResumeLayout(false);
            panel1.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion

        public enum LogLevel
        {
            Debug = 0,
            Info = 1,
            Warning = 2,
            Error = 3,
        }
    }
}
