/*
 * A tile that shows one input or output signal as a caption beside an icon and reports clicks on
 * the icon. The index constructor fixes the direction and index and builds the caption from a
 * localized format string. Setting SignalValue picks the icon for null, false or true through
 * SafeInvoke. Clicking the picture raises ToggleSignalEventHandler with that direction and index.
 */
using System;
using System.Windows.Forms;

using Sydano.Hardware.IOBoard.GUI.Properties;
using Sydano.Controls;
using ResourceStrings;



namespace Sydano.Hardware.IOBoard.GUI.Views
{
  public class UserControlSignal : UserControl
  {
    private readonly ushort signalIndex;
    private readonly bool isInputSignal;
    private readonly string caption;
    
    private bool? signalValue;
    
    private System.ComponentModel.IContainer components;
    private TableLayoutPanel tableLayoutPanel;
    private PictureBox pictureBoxSignal;
    private Label labelCaption;
    
    /// <summary>
    /// The parameterless constructor leaves index 0, output direction and the designer caption, and
    /// wires no click handler, so such a tile never raises the toggle event.
    /// </summary>
    public UserControlSignal()
    {
      InitializeComponent();
    }
    
    
    public UserControlSignal(bool isInput, ushort index) : this()
    {
      isInputSignal = isInput;
      signalIndex = index;
      caption = isInput ? string.Format(StringLookup.GetString(2360), index) : string.Format(StringLookup.GetString(2342), index);
      labelCaption.Text = caption;
      pictureBoxSignal.Click += OnPictureBoxClick;
    }
    
    
    public event EventHandler<ToggleSignalEventArgs> ToggleSignalEventHandler;
    
    
    public bool? SignalValue
    {
      get => signalValue;
      set
      {
        signalValue = value;
        
        switch (signalValue)
        {
          case null:
            this.SafeInvoke(SetInvalidIcon);
            return;
          case false:
            this.SafeInvoke(SetLowIcon);
            return;
          case true:
            this.SafeInvoke(SetHighIcon);
            return;
        }
      }
    }
    
    
    private void OnPictureBoxClick(object sender, EventArgs e)
    {
      // The sender passed on is the picture box, not this control; receivers identify the signal
      // from the event args.
      ToggleSignalEventHandler?.Invoke(sender, new ToggleSignalEventArgs(isInputSignal, signalIndex));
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
      this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
      this.pictureBoxSignal = new System.Windows.Forms.PictureBox();
      this.labelCaption = new System.Windows.Forms.Label();
      this.tableLayoutPanel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSignal)).BeginInit();
      this.SuspendLayout();
      // tableLayoutPanel
      this.tableLayoutPanel.ColumnCount = 2;
      this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
      this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
      this.tableLayoutPanel.Controls.Add(this.pictureBoxSignal, 1, 0);
      this.tableLayoutPanel.Controls.Add(this.labelCaption, 0, 0);
      this.tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
      this.tableLayoutPanel.Name = "tableLayoutPanel";
      this.tableLayoutPanel.RowCount = 1;
      this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
      this.tableLayoutPanel.Size = new System.Drawing.Size(158, 56);
      this.tableLayoutPanel.TabIndex = 0;
      // pictureBoxSignal
      this.pictureBoxSignal.Dock = System.Windows.Forms.DockStyle.Fill;
      this.pictureBoxSignal.Image = Sydano.Hardware.IOBoard.GUI.Properties.Resources.signal_invalid;
      this.pictureBoxSignal.Location = new System.Drawing.Point(82, 3);
      this.pictureBoxSignal.Name = "pictureBoxSignal";
      this.pictureBoxSignal.Size = new System.Drawing.Size(73, 50);
      this.pictureBoxSignal.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
      this.pictureBoxSignal.TabIndex = 1;
      this.pictureBoxSignal.TabStop = false;
      // labelCaption
      this.labelCaption.AutoEllipsis = true;
      this.labelCaption.Dock = System.Windows.Forms.DockStyle.Fill;
      this.labelCaption.Font = new System.Drawing.Font("Arial Unicode MS", 14F);
      this.labelCaption.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
      this.labelCaption.Location = new System.Drawing.Point(3, 0);
      this.labelCaption.Name = "labelCaption";
      this.labelCaption.Size = new System.Drawing.Size(73, 56);
      this.labelCaption.TabIndex = 2;
      this.labelCaption.Text = "label1";
      this.labelCaption.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // UserControlSignal
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.tableLayoutPanel);
      this.Name = "UserControlSignal";
      this.Size = new System.Drawing.Size(158, 56);
      this.tableLayoutPanel.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSignal)).EndInit();
      this.ResumeLayout(false);
    }
    #endregion
    
    private void SetInvalidIcon()
    {
      pictureBoxSignal.Image = Resources.signal_invalid;
    }
    
    
    private void SetLowIcon()
    {
      pictureBoxSignal.Image = Resources.signal_gray;
    }
    
    
    private void SetHighIcon()
    {
      pictureBoxSignal.Image = Resources.signal_green;
    }
  }
}
