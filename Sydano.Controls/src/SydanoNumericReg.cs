/*
 * Shows one device register: a label holds the last value read, and a numeric box with a Write
 * button sends a new one. Reading and writing go through delegates the host sets, each called with
 * RegIndex, so the control does no device access itself. The host sets RegValue with what it read,
 * from any thread.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Sydano.Controls
{
    public class SydanoNumericReg : UserControl
    {
        private Delegate ReadMethod;
        private Delegate WriteMethod;

        private IContainer components = null;
        private Button btnWriteReg;
        private NumericUpDown numReg;
        private GroupBox grpBox;
        private Label lblRead;

        public SydanoNumericReg()
        {
            InitializeComponent();
        }

        #region Properties

        public decimal RegValue
        {
            // Reads back the label text, so it gives the last value set, not what is typed in
            // numReg, parsed with the current culture.
            get { return decimal.Parse(lblRead.Text); }
            set
            {
                Action act = () =>
                {
                    try
                    {
                        if (lblRead.IsDisposed)
                            return;

                        lblRead.Text = value.ToString();
                    }
                    catch (ObjectDisposedException) { /* Dont worry about disposed objects */ }
                };

                // From another thread, Invoke runs the update on the UI thread and waits for it to
                // finish.
                if (InvokeRequired)
                {
                    Invoke(act);
                    return;
                }

                act();
            }
        }

        public string RegName
        {
            get { return grpBox.Text; }
            set { grpBox.Text = value; }
        }

        public uint RegIndex { get; set; }

        #endregion

        #region Event Handlers

        // Any Reading Control
        private void SydanoNumericReg_Load(object sender, EventArgs e)
        {
            // Maximize Reading Range
            numReg.Maximum = decimal.MaxValue;
            // NumericUpDown starts with a 0 to 100 range; widening it lets Value take any decimal
            // without an out-of-range exception.
            numReg.Minimum = decimal.MinValue;
        }

        // Updating register
        private void BtnWriteReg_Click(object sender, EventArgs e)
        {
            var value = numReg.Value.ToString();

            // Whole numbers go out as integer text and others as float text: 12 or 12.00 gives
            // "12", and 12.50 gives "12.5".
            if (int.TryParse(value, out int val32Bits))
                value = val32Bits.ToString();
            else if (float.TryParse(value, out float valFloat))
                value = valFloat.ToString();
            else
                return; // OPA!! falha na transformaçao do numerico

            RunWriteMethod(value);
        }

        #endregion
        
        #region Methods

        public void SetReadMethod(Action<uint> handler)
        {
            ReadMethod = handler;
        }

        /// <summary>
        /// SetReadMethod must come first: with no handler the null delegate throws
        /// NullReferenceException, and an exception from the handler arrives wrapped in
        /// TargetInvocationException.
        /// </summary>
        public void RunReadMethod()
        {
            // chama método de leitura passando seu índice como parâmetro
            ReadMethod.DynamicInvoke(RegIndex);
        }

        // Passando metodo por parametro
        public void SetWriteMethod(Action<uint, string> handler)
        {
            // RunWriteMethod calls this handler with RegIndex and the value text, so it must be
            // set before Write is clicked.
            WriteMethod = handler;
        }

        // Passando metodo por parametro
        public void RunWriteMethod(string value)
        {
            // chama método de escrita passando seu índice e valor como parâmetros
            WriteMethod.DynamicInvoke(RegIndex, value);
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
            btnWriteReg = new Button();
            numReg = new NumericUpDown();
            grpBox = new GroupBox();
            lblRead = new Label();
            ((ISupportInitialize)numReg).BeginInit();
            grpBox.SuspendLayout();
            SuspendLayout();
            // 
            // btnWriteReg
            // 
            btnWriteReg.Location = new Point(6, 75);
            btnWriteReg.Name = "btnWriteReg";
            btnWriteReg.Size = new Size(83, 25);
            btnWriteReg.TabIndex = 2;
            btnWriteReg.Text = "Write";
            btnWriteReg.UseVisualStyleBackColor = true;
            btnWriteReg.Click += BtnWriteReg_Click;
            // 
            // numReg
            // 
            numReg.DecimalPlaces = 2;
            numReg.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, 134);
            numReg.Location = new Point(6, 28);
            numReg.Name = "numReg";
            numReg.Size = new Size(83, 25);
            numReg.TabIndex = 3;
            // 
            // grpBox
            // 
            grpBox.Controls.Add(lblRead);
            grpBox.Controls.Add(numReg);
            grpBox.Controls.Add(btnWriteReg);
            grpBox.Dock = DockStyle.Fill;
            grpBox.Location = new Point(0, 0);
            grpBox.Name = "grpBox";
            grpBox.Size = new Size(254, 137);
            grpBox.TabIndex = 4;
            grpBox.TabStop = false;
            grpBox.Text = "Register";
            // 
            // lblRead
            // 
            lblRead.AutoSize = true;
            lblRead.BackColor = SystemColors.Control;
            lblRead.BorderStyle = BorderStyle.FixedSingle;
            lblRead.Font = new Font("Microsoft Sans Serif", 24F, FontStyle.Regular, GraphicsUnit.Point, 134);
            lblRead.Location = new Point(105, 28);
            lblRead.Name = "lblRead";
            lblRead.Padding = new Padding(16);
            lblRead.Size = new Size(71, 74);
            lblRead.TabIndex = 4;
            lblRead.Text = "0";
            // 
            // SydanoNumericReg
            // 
            AutoScaleDimensions = new SizeF(8F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(grpBox);
            Name = "SydanoNumericReg";
            Size = new Size(254, 137);
            Load += SydanoNumericReg_Load;
            ((ISupportInitialize)numReg).EndInit();
            grpBox.ResumeLayout(false);
            grpBox.PerformLayout();
            ResumeLayout(false);
        }

        #endregion
    }
}
