/*
 * Shows a fixed-size, always-on-top wait dialog centred on screen, with a marquee progress bar and
 * no control box; the string constructor first runs the default one, then replaces its
 * "Waiting..." caption.
 */
using System;
using System.Windows.Forms;

namespace Sydano.Controls
{

    public class SimpleWaitForm : Form
    {

        public SimpleWaitForm()
        {
            InitializeComponent();
            TopMost = true;
        }

        public SimpleWaitForm(String text) : this()
        {
            // Runs after this(), so it overrides the caption set in InitializeComponent.
            Text = text;
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            // -----------------------------------------------------------------------------------
            // UI creation
            // -----------------------------------------------------------------------------------
            progressBar = new ProgressBar();
            this.SuspendLayout();

            // progressBar
            progressBar.Location = new System.Drawing.Point(42, 29);
            progressBar.Margin   = new Padding(20);
            progressBar.MarqueeAnimationSpeed = 20;
            progressBar.Name  = "progressBar";
            progressBar.Size  = new System.Drawing.Size(406, 35);
            progressBar.Style = ProgressBarStyle.Marquee;
            progressBar.TabIndex = 0;

            // The form itself
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize    = new System.Drawing.Size(496, 102);
            this.ControlBox    = false;
            this.Controls.Add(progressBar);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name        = "SimpleWaitForm";
            this.ShowIcon    = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Waiting...";

            this.ResumeLayout(false);
        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ProgressBar progressBar;
    }
}
