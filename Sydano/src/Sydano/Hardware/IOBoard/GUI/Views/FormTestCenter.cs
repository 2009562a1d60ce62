/*
 * A dialog that lets the user switch cyclic IO state refreshes on or off and choose a refresh
 * period, writing both straight into the shared RefreshSettings. On load the track bar takes the
 * stored interval. Scrolling snaps the value to multiples of 50 ms and saves it at once. Closing
 * the form always turns forced refresh off again.
 */
using System;
using System.Windows.Forms;

using ResourceStrings;
using Settings;



namespace Sydano.Hardware.IOBoard.GUI.Views
{
  public class FormTestCenter : Form
  {
    private System.ComponentModel.IContainer components;
    private FlowLayoutPanel flowLayoutPanel;
    private CheckBox checkBoxCyclicRefresh;
    private TrackBar trackBarPeriod;
    private Label labelPeriod;
    
    public FormTestCenter()
    {
      InitializeComponent();
      
      Load += OnFormLoad;
      FormClosing += OnFormClosing;
      
      // Tick marks and Page Up/Down steps match the 50 ms snapping grid.
      trackBarPeriod.TickFrequency = 50;
      trackBarPeriod.LargeChange = 50;
    }
    
    
    private void OnFormLoad(object sender, EventArgs e)
    {
      // The stored interval must lie within the bar's 50–1000 range, or setting Value throws.
      trackBarPeriod.Value = RefreshSettings.RefreshIntervalMs;
      OnPeriodValueChanged();
    }
    
    
    private void OnFormClosing(object sender, FormClosingEventArgs e)
    {
      // Forced refresh lasts only as long as this window, so it is cleared whatever the checkbox
      // showed.
      RefreshSettings.ForceRefresh = false;
    }
    
    
    private void OnCyclicRefreshCheckedChanged(object sender, EventArgs e)
    {
      RefreshSettings.ForceRefresh = checkBoxCyclicRefresh.Checked;
    }
    
    
    private void OnTrackBarMouseUp(object sender, MouseEventArgs e)
    {
      SaveChanges();
    }
    
    
    private void OnPeriodValueChanged()
    {
      labelPeriod.Text = string.Format(StringLookup.GetString(2118), trackBarPeriod.Value);
    }
    
    
    private void SaveChanges()
    {
      RefreshSettings.RefreshIntervalMs = trackBarPeriod.Value;
    }
    
    
    private void OnTrackBarScroll(object sender, EventArgs e)
    {
      if (sender is TrackBar t)
      {
        // Snaps to the nearest multiple of 50: 473 gives 9.46, which rounds to 9, so 450; 525
        // gives 10.5, which Math.Round rounds to even 10, so 500.
        int v = (int)Math.Round(t.Value / 50.0) * 50;
        
        if (v != t.Value)
        {
          t.Value = v;
        }
        OnPeriodValueChanged();
        SaveChanges();
      }
    }
    
    
    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code
    private void InitializeComponent()
    {
      this.flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
      this.checkBoxCyclicRefresh = new System.Windows.Forms.CheckBox();
      this.trackBarPeriod = new System.Windows.Forms.TrackBar();
      this.labelPeriod = new System.Windows.Forms.Label();
      this.flowLayoutPanel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.trackBarPeriod)).BeginInit();
      this.SuspendLayout();
      // flowLayoutPanel
      this.flowLayoutPanel.Controls.Add(this.checkBoxCyclicRefresh);
      this.flowLayoutPanel.Controls.Add(this.labelPeriod);
      this.flowLayoutPanel.Controls.Add(this.trackBarPeriod);
      this.flowLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.flowLayoutPanel.Location = new System.Drawing.Point(0, 0);
      this.flowLayoutPanel.Margin = new System.Windows.Forms.Padding(5);
      this.flowLayoutPanel.Name = "flowLayoutPanel";
      this.flowLayoutPanel.Size = new System.Drawing.Size(528, 243);
      this.flowLayoutPanel.TabIndex = 0;
      // checkBoxCyclicRefresh
      this.checkBoxCyclicRefresh.AutoSize = true;
      this.checkBoxCyclicRefresh.Font = new System.Drawing.Font("Arial Unicode MS", 14F);
      this.checkBoxCyclicRefresh.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
      this.checkBoxCyclicRefresh.Location = new System.Drawing.Point(5, 5);
      this.checkBoxCyclicRefresh.Margin = new System.Windows.Forms.Padding(5);
      this.checkBoxCyclicRefresh.Name = "checkBoxCyclicRefresh";
      this.checkBoxCyclicRefresh.Size = new System.Drawing.Size(313, 23);
      this.checkBoxCyclicRefresh.TabIndex = 0;
      this.checkBoxCyclicRefresh.Text = "Perform Cyclic IO State Refreshes";
      this.checkBoxCyclicRefresh.UseVisualStyleBackColor = true;
      this.checkBoxCyclicRefresh.CheckedChanged += this.OnCyclicRefreshCheckedChanged;
      // trackBarPeriod
      this.trackBarPeriod.Location = new System.Drawing.Point(5, 38);
      this.trackBarPeriod.Margin = new System.Windows.Forms.Padding(5);
      this.trackBarPeriod.Maximum = 1000;
      this.trackBarPeriod.Minimum = 50;
      this.trackBarPeriod.Name = "trackBarPeriod";
      this.trackBarPeriod.Size = new System.Drawing.Size(455, 45);
      this.trackBarPeriod.TabIndex = 1;
      this.trackBarPeriod.Value = 500;
      this.trackBarPeriod.Scroll += this.OnTrackBarScroll;
      this.trackBarPeriod.MouseUp += this.OnTrackBarMouseUp;
      // labelPeriod
      this.labelPeriod.AutoSize = true;
      this.flowLayoutPanel.SetFlowBreak(this.labelPeriod, true);
      this.labelPeriod.Font = new System.Drawing.Font("Arial Unicode MS", 14F);
      this.labelPeriod.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
      this.labelPeriod.Location = new System.Drawing.Point(328, 5);
      this.labelPeriod.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
      this.labelPeriod.Name = "labelPeriod";
      this.labelPeriod.Size = new System.Drawing.Size(69, 19);
      this.labelPeriod.TabIndex = 2;
      this.labelPeriod.Text = "Period: -ms";
      // FormTestCenter
      this.AutoScaleDimensions = new System.Drawing.SizeF(10F, 19F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(38)))), ((int)(((byte)(38)))), ((int)(((byte)(38)))));
      this.ClientSize = new System.Drawing.Size(528, 243);
      this.Controls.Add(this.flowLayoutPanel);
      this.Font = new System.Drawing.Font("Arial Unicode MS", 14F);
      this.Margin = new System.Windows.Forms.Padding(5);
      this.Name = "FormTestCenter";
      this.ShowIcon = false;
      this.Text = "Tests";
      this.flowLayoutPanel.ResumeLayout(false);
      this.flowLayoutPanel.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.trackBarPeriod)).EndInit();
      this.ResumeLayout(false);
    }
    #endregion
  }
}
