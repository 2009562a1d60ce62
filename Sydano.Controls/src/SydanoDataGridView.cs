/*
 * Wraps one read-only, fill-docked DataGridView in a user control, turns on its protected double
 * buffering through reflection and gives it a monospaced default font; static helpers apply the
 * same buffering and a date-time display format to any grid.
 */
using System;
using System.Windows.Forms;

namespace Sydano.Controls
{
    #region SydanoDataGridView
    public class SydanoDataGridView : UserControl
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.DataGridView dataGridView;
        public SydanoDataGridView()
        {
            this.InitializeComponent();
            SetDoubleBuffered(dataGridView);
            dataGridView.DefaultCellStyle.Font = new System.Drawing.Font("Courier New", 10F);
        }

        /// <summary>
        /// Exposes the inner grid so callers can bind data and then pass it to the static helpers,
        /// such as SetColumnsFormatForDateTime once columns exist.
        /// </summary>
        public DataGridView InnerDataGridView => dataGridView;
        /// <summary>
        /// 对dgv打开双缓冲，提升慢滚动的性能。内部通过反射设置非公开属性。
        /// </summary>
        public static void SetDoubleBuffered(DataGridView dgv)
        {
            if (dgv == null)
            {
                return;
            }
            // DoubleBuffered is protected on Control, so the lookup needs NonPublic; when it is
            // not found the method does nothing.
            var pi = dgv.GetType().GetProperty("DoubleBuffered", System.Reflection.BindingFlags.Instance
              | System.Reflection.BindingFlags.NonPublic);
            if (pi == null)
            {
                return;
            }
            pi.SetValue(dgv, true, null);
        }
        /// <summary>
        /// 对dgv的日期列显示开启毫秒精度的显示。
        /// </summary>
        public static void SetColumnsFormatForDateTime(DataGridView dgv, string format = "yyyy-MM-dd HH:mm:ss.fff")
        {
            if (dgv == null)
            {
                return;
            }
            foreach (DataGridViewColumn column in dgv.Columns)
            {
                // Only columns whose ValueType is DateTime or DateTime? change, so this must run
                // after columns are generated; columns added later keep their old format.
                if (column.ValueType == typeof(DateTime?) || column.ValueType == typeof(DateTime))
                {
                    column.DefaultCellStyle.Format = format;
                }
            }
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.dataGridView = new System.Windows.Forms.DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridView
            // 
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.AllowUserToDeleteRows = false;
            this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView.Dock = DockStyle.Fill;
            this.dataGridView.Location = new System.Drawing.Point(0, 0);
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.ReadOnly = true;
            this.dataGridView.Size = new System.Drawing.Size(687, 479);
            this.dataGridView.TabIndex = 0;
            // 
            // SydanoDataGridView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dataGridView);
            this.Name = "SydanoDataGridView";
            this.Size = new System.Drawing.Size(687, 479);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.ResumeLayout(false);

        }
    }
    #endregion
}
