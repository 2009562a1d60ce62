/*
 * Draws an I-MR control chart as two hand-painted GDI+ panels, individuals and moving ranges, each
 * redrawn in its own Paint handler. SetDataPoints stores the caller's list and derives the moving
 * ranges plus the vertical range used to scale the individuals panel. Both Paint handlers then
 * call CreateControlLineInfo, which computes the moving-range centre line first because the
 * individuals limits depend on it. Number format, tick skipping, Y-axis labels and vertical
 * headroom are read on every paint, so changing them shows on the next repaint.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Sydano.Controls
{
    #region SydanoIMRChart
    public class SydanoIMRChart : UserControl
    {
        /// <summary>
        /// Both brushes are built once from ForeColor in the constructor, so changing ForeColor
        /// later does not recolour the text or the point fills.
        /// </summary>
        private readonly System.Drawing.SolidBrush mBrushText_ForeColor;
        private readonly System.Drawing.SolidBrush mBrushCircle_ForeColor;
        /// <summary>
        /// Also the margin unit: the frame starts 6 px (3×) from the left and 2 px from the top,
        /// and ends 80 px (40×) short of the right edge so the centre-line and limit labels fit
        /// there.
        /// </summary>
        private readonly int mPenSize = 2;
        /// <summary>
        /// Radius of the dot drawn at each data point, giving a 4 × 4 px circle.
        /// </summary>
        private readonly int mCircleRadius = 2;
        /// <summary>
        /// Number of gaps the Y-axis labels split the data range into, so six labels are drawn from
        /// maximum down to minimum.
        /// </summary>
        private readonly int mTickValueCountForYAxis = 5;

        private readonly System.Drawing.Font mFont;

        /// <summary>
        /// Vertical range for the individuals panel, set by SetDataPoints; mControlMin is never
        /// above zero, so the drawn range always includes 0.
        /// </summary>
        private double mControlMax = 0;
        private double mControlMin = 0;

        /// <summary>
        /// One moving range per input point, recomputed by SetDataPoints; the first is always 0.
        /// </summary>
        private List<double> mMrValues;
        /// <summary>
        /// The caller's own list, kept by reference, so later edits to it appear at the next paint
        /// without the moving ranges or scaling range being recomputed.
        /// </summary>
        private List<double> mOriginValues;
        private string mFloatingNumberFormat = "F2";
        private uint mXAxisSkippedCount = 0;//x坐标每个tick间要跳过绘制的坐标个数
        private bool mShowYAxisValue = false;
        /// <summary>
        /// The default 1.05 makes the data span about 95% of the usable height.
        /// </summary>
        private double mYResolutionFactor = 1.05;

        private System.ComponentModel.IContainer components;
        private TableLayoutPanel layoutMain;
        private Panel panelMRValues;
        private Panel panelOriginalValues;
        private Label labelYAxisForMrValues;
        private Label labelYAxisForOriginValues;
        private Label labelTitle;
        private Label labelXAxis1;
        private Label labelXAxis2;

        /// <summary>
        /// 默认为2位数精度
        /// </summary>
        public string FloatingNumberFormat { get => mFloatingNumberFormat; set => mFloatingNumberFormat = value; }
        /// <summary>
        /// Example: 4 draws ticks at indices 0, 5, 10, labelled 1, 6, 11.
        /// </summary>
        public uint SkippedTickMarkCountOfXAxis { get => mXAxisSkippedCount; set => mXAxisSkippedCount = value; }
        /// <summary>
        /// 是否显示Y轴的数值
        /// </summary>
        public bool ShowValuesOfYAxis { get => mShowYAxisValue; set => mShowYAxisValue = value; }

        public SydanoIMRChart()
        {
            InitializeComponent();
            mFont = new Font("Courier New", 9F);
            mBrushText_ForeColor = new SolidBrush(ForeColor);
            mBrushCircle_ForeColor = new SolidBrush(ForeColor);
        }
        /// <summary>
        /// Y轴的分辨率系数，保持绘制出来的数据的Y轴高度在分辨率的1/YResolutionFactor之内，且稍微比控制线高一点点
        /// 比如：X轴共用100个数据点时对应的数据范围为[10,50]，YResolutionFactor的默认值为1.05，可以预留出5%的高度，这样绘制时，最高点对应的Y轴坐标将低于Y轴高度的5%
        /// </summary>
        public double YResolutionFactor { get => mYResolutionFactor; set => mYResolutionFactor = value; }

        /// <summary>
        /// 值为变量的名称
        /// </summary>
        public void SetVariableName(string name = "I-MR控制图")
        {
            InvokeHelper.SafeInvoke(this, () =>
            {
                this.labelTitle.Text = name;
            });
        }
        public void SetDataPoints(List<double> points)
        {
            // Null clears both lists, so both panels then draw only their frames.
            mOriginValues = points;
            if (mOriginValues == null)
            {
                mMrValues = null;
                return;
            }

            if (mMrValues == null)
            {
                mMrValues = new List<double>();
            }
            else
            {
                mMrValues.Clear();
            }

            // For [10, 12, 9] this gives moving ranges [0, 2, 3], the first point being compared
            // with itself.
            for (int i = 0; i < mOriginValues.Count; i++)
            {
                double pre = ((i == 0) ? (mOriginValues[0]) : (mOriginValues[i - 1]));
                double mr = Math.Abs(mOriginValues[i] - pre);
                mMrValues.Add(mr);
            }

            // An empty list leaves mControlMax and mControlMin at their previous values; both
            // Paint handlers return before using them when there is no data.
            if (mOriginValues.Count == 0)
            {
                return;
            }

            mControlMax = mOriginValues.Max();
            // Math.Min with 0 keeps zero inside the range: [10, 12, 9] gives [0, 12], while [-10,
            // 30] gives [-10, 30].
            mControlMin = Math.Min(0, mOriginValues.Min());
        }


        /// <summary>
        /// Centre line is the mean, limits are mean ± 2.66 × mean moving range, the usual
        /// individuals-chart factor for moving ranges of two; for [10, 12, 9] the mean 10.33 and
        /// mean range 1.667 give UCL ≈ 14.77 and LCL ≈ 5.90, and a negative LCL is clamped to 0.
        /// </summary>
        private Tuple<double, double, double> CreateControlLineInfoForX_by(double averageR)
        {
            if (mOriginValues == null || mOriginValues.Count == 0)
            {
                return null;
            }

            double avg_x = mOriginValues.Average();

            double vUCL = avg_x + 2.66 * averageR;
            double vLCL = avg_x - 2.66 * averageR;
            double vLCL2 = vLCL < 0 ? 0 : vLCL;

            return Tuple.Create(avg_x, vUCL, vLCL2);
        }

        /// <summary>
        /// UCL is 3.27 × mean moving range, the usual factor for ranges of two, and LCL is fixed at
        /// 0; for [0, 2, 3] that gives a centre of 1.667 and UCL ≈ 5.45.
        /// </summary>
        private Tuple<double, double, double> CreateControlLineInfoForMr_by()
        {
            if (mMrValues == null || mMrValues.Count == 0)
            {
                return null;
            }

            double avg_mr = mMrValues.Average();

            double vUCL = 3.27 * avg_mr;
            double vLCL = 0;

            return Tuple.Create(avg_mr, vUCL, vLCL);
        }

        /// <returns>返回X的(平均值，UCL,LCL)和MR的(平均值，UCL,LCL)</returns>
        private Tuple<double, double, double, double, double, double> CreateControlLineInfo()
        {
            // The moving-range limits come first because the individuals limits take the mean
            // moving range; with no data both helpers return null, so callers must only call this
            // with data present, as both Paint handlers do.
            var mrInfo = CreateControlLineInfoForMr_by();
            double avrValue = mrInfo.Item1; //mr值的平均值。
            var xInfo = CreateControlLineInfoForX_by(avrValue);
            return Tuple.Create(xInfo.Item1, xInfo.Item2, xInfo.Item3, mrInfo.Item1, mrInfo.Item2, mrInfo.Item3);
        }

        private void PanelOriginalValues_Paint(object sender, PaintEventArgs e)
        {
            var control = (Panel)sender;

            int fromX = mPenSize * 3;
            int fromY = mPenSize;

            int width = control.Width - mPenSize * 3 - mPenSize * 40;
            int height = control.Height - mPenSize - mPenSize;
            // The frame is drawn before the data check so an empty chart still shows its border.
            e.Graphics.DrawRectangle(Pens.Black, fromX, fromY, width, height);

            var values = mOriginValues;
            if (values == null || values.Count == 0)
            {
                return;
            }

            // Example: height 200 and range [-10, 30] give 198 / (40 × 1.05) ≈ 4.714 px per unit.
            // A zero range divides to infinity, and the fallback then uses a fixed half of the
            // usable height per unit.
            double scale = (height - mPenSize) * 1.0 / ((mControlMax - mControlMin) * YResolutionFactor);
            if (double.IsInfinity(scale))
            {
                scale = (height - mPenSize) * 0.5;
            }

            var info = CreateControlLineInfo();

            double avg_x = info.Item1;
            double UCL_x = info.Item2;
            double LCL_x = info.Item3;

            // With that example, offsetY is (int)(-47.14) = -47, so 30 maps to 202 - 141 - 47 = 14
            // and -10 lands on the bottom edge at 202.
            int offsetY = (int)(mControlMin * scale);//控制图曲线的整体偏移(有负值时整体上移，使最小值落在底边)
            int yValueOfAvg_x = (int)(fromY + height - avg_x * scale) + offsetY;
            int yValueOfUCL_x = (int)(fromY + height - UCL_x * scale) + offsetY;
            int yValueOfLCL_x = (int)(fromY + height - LCL_x * scale) + offsetY;
            //UCL,LCL,其他数据
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            e.Graphics.DrawLine(Pens.Green, fromX, yValueOfAvg_x, fromX + width, yValueOfAvg_x);
            // Line labels go into the right margin, raised 8 px so the text sits on its line.
            e.Graphics.DrawString($"X_{avg_x.ToString(FloatingNumberFormat)}", mFont, mBrushText_ForeColor, fromX + width + 2, yValueOfAvg_x - 8);

            e.Graphics.DrawLine(Pens.Red, fromX, yValueOfUCL_x, fromX + width, yValueOfUCL_x);
            e.Graphics.DrawString($"UCL_{UCL_x.ToString(FloatingNumberFormat)}", mFont, mBrushText_ForeColor, fromX + width + 2, yValueOfUCL_x - 8);

            e.Graphics.DrawLine(Pens.Red, fromX, yValueOfLCL_x, fromX + width, yValueOfLCL_x);
            e.Graphics.DrawString($"LCL_{LCL_x.ToString(FloatingNumberFormat)}", mFont, mBrushText_ForeColor, fromX + width + 2, yValueOfLCL_x - 8);

            // Integer division: width 703 and 100 points give (703 - 4) / 99 = 7 px, so the points
            // span 693 px and can stop short of the right edge; a single point gets gap 0 and sits
            // at the left.
            int gapForX = values.Count > 1 ? (width - mPenSize * 2) / (values.Count - 1) : 0;

            //values数据点
            for (int i = 0; i < values.Count; i++)
            {
                Point oPoint = new Point();
                oPoint.X = fromX + mPenSize + gapForX * i;
                oPoint.Y = fromY + height - (int)(values[i] * scale) + offsetY;

                // The outline and the fill together draw a full 360° dot.
                e.Graphics.DrawPie(Pens.Blue, oPoint.X - mCircleRadius, oPoint.Y - mCircleRadius, mCircleRadius * 2, mCircleRadius * 2, 0, 360);
                e.Graphics.FillPie(mBrushCircle_ForeColor, oPoint.X - mCircleRadius, oPoint.Y - mCircleRadius, mCircleRadius * 2, mCircleRadius * 2, 0, 360);
                // Only points above the upper limit get their value printed, just above and left
                // of the dot.
                if (values[i] > UCL_x)
                {
                    e.Graphics.DrawString($"{values[i].ToString(FloatingNumberFormat)}", mFont, mBrushText_ForeColor, oPoint.X - 12, oPoint.Y - 16);
                }

                // Ticks and 1-based index labels go below the frame; from index 9 on the label
                // shifts 8 px left instead of 4 to centre two digits.
                if (i % (long)(mXAxisSkippedCount + 1) == 0)
                {
                    //X轴坐标上的tick和text的绘制
                    e.Graphics.DrawLine(Pens.Black, oPoint.X, mPenSize + height, oPoint.X, mPenSize + height + 2);
                    e.Graphics.DrawString($"{i + 1}", mFont, mBrushText_ForeColor, (i < 9 ? oPoint.X - 4 : oPoint.X - 8), mPenSize + height + 2);
                }
                // Each point joins the next, so n points give n - 1 segments.
                if (i < values.Count - 1)
                {
                    Point oPointNext = new Point();
                    oPointNext.X = fromX + mPenSize + gapForX * (i + 1);
                    oPointNext.Y = fromY + height - (int)(values[i + 1] * scale) + offsetY;

                    e.Graphics.DrawLine(Pens.Blue, oPoint, oPointNext);
                }
            }

            if (ShowValuesOfYAxis)
            {
                // Labels cover the data's own minimum and maximum, not the scaling range: [10, 12,
                // 9] gives labels from 12 down to 9 in steps of 0.6.
                double maxValue = values.Max();
                double minValue = values.Min();
                double yAxisGap = (maxValue - minValue) / mTickValueCountForYAxis;
                for (int i = 0; i <= mTickValueCountForYAxis; i++)
                {
                    // Draw tick mark for label
                    int y = fromY + height - (int)(maxValue * scale) + (int)(yAxisGap * scale) * i + offsetY;

                    e.Graphics.DrawLine(Pens.Black, fromX - 2, y, fromX, y);

                    // Draw Y axis scale text
                    double value = maxValue - yAxisGap * i;
                    e.Graphics.DrawString($"{value.ToString(FloatingNumberFormat)}", mFont, mBrushText_ForeColor, 0, y - 8);
                }
            }
        }
        private void PanelMRValues_Paint(object sender, PaintEventArgs e)
        {
            var control = (Panel)sender;

            int fromX = mPenSize * 3;
            int fromY = mPenSize;

            int width = control.Width - mPenSize * 3 - mPenSize * 40;
            int height = control.Height - mPenSize - mPenSize;
            e.Graphics.DrawRectangle(Pens.Black, fromX, fromY, width, height);

            var mrValues = mMrValues;
            if (mrValues == null || mrValues.Count == 0)
            {
                return;
            }

            var info = CreateControlLineInfo();

            //MR图按MR值及其UCL的范围缩放
            double scale = (height - mPenSize) * 1.0 / (Math.Max(mrValues.Max(), info.Item5) * YResolutionFactor);
            // Infinity arises when every moving range is 0, because UCL is then 0 as well.
            if (double.IsInfinity(scale))
            {
                scale = (height - mPenSize) * 0.5;
            }

            double avg_mr = info.Item4;
            double UCL_mr = info.Item5;
            double LCL_mr = info.Item6;

            int yValueOfAvg_mr = (int)(fromY + height - avg_mr * scale);
            int yValueOfUCL_mr = (int)(fromY + height - UCL_mr * scale);
            int yValueOfLCL_mr = (int)(fromY + height - LCL_mr * scale);
            // Moving ranges are never negative, so no shift is needed and the offset stays 0.
            int offsetY = 0;//控制图曲线的整体偏移(因为顶部画不下进行的整体下移)
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            e.Graphics.DrawLine(Pens.Green, fromX, yValueOfAvg_mr, fromX + width, yValueOfAvg_mr);
            e.Graphics.DrawString($"X_{avg_mr.ToString(FloatingNumberFormat)}", mFont, mBrushText_ForeColor, fromX + width + 2, yValueOfAvg_mr - 8);

            e.Graphics.DrawLine(Pens.Red, fromX, yValueOfUCL_mr, fromX + width, yValueOfUCL_mr);
            e.Graphics.DrawString($"UCL_{UCL_mr.ToString(FloatingNumberFormat)}", mFont, mBrushText_ForeColor, fromX + width + 2, yValueOfUCL_mr - 8);

            e.Graphics.DrawLine(Pens.Red, fromX, yValueOfLCL_mr, fromX + width, yValueOfLCL_mr);
            e.Graphics.DrawString($"LCL_{LCL_mr.ToString(FloatingNumberFormat)}", mFont, mBrushText_ForeColor, fromX + width + 2, yValueOfLCL_mr - 8);

            int gapForX = mrValues.Count > 1 ? (width - mPenSize * 2) / (mrValues.Count - 1) : 0;

            for (int i = 0; i < mrValues.Count; i++)
            {
                Point oPoint = new Point();
                oPoint.X = fromX + mPenSize + gapForX * i;
                oPoint.Y = fromY + height - (int)(mrValues[i] * scale) + offsetY;

                e.Graphics.DrawPie(Pens.Blue, oPoint.X - mCircleRadius, oPoint.Y - mCircleRadius, mCircleRadius * 2, mCircleRadius * 2, 0, 360);
                e.Graphics.FillPie(mBrushCircle_ForeColor, oPoint.X - mCircleRadius, oPoint.Y - mCircleRadius, mCircleRadius * 2, mCircleRadius * 2, 0, 360);
                // As in the individuals panel, only ranges above UCL get their value printed.
                if (mrValues[i] > UCL_mr)
                {
                    e.Graphics.DrawString($"{mrValues[i].ToString(FloatingNumberFormat)}", mFont, mBrushText_ForeColor, oPoint.X - 12, oPoint.Y - 16);
                }

                if (i % (long)(mXAxisSkippedCount + 1) == 0)
                {
                    //X轴坐标上的tick和text的绘制
                    e.Graphics.DrawLine(Pens.Black, oPoint.X, mPenSize + height, oPoint.X, mPenSize + height + 2);
                    e.Graphics.DrawString($"{i + 1}", mFont, mBrushText_ForeColor, (i < 9 ? oPoint.X - 4 : oPoint.X - 8), mPenSize + height + 2);
                }
                if (i < mrValues.Count - 1)
                {
                    Point oPointNext = new Point();
                    oPointNext.X = fromX + mPenSize + gapForX * (i + 1);
                    oPointNext.Y = fromY + height - (int)(mrValues[i + 1] * scale) + offsetY;
                    e.Graphics.DrawLine(Pens.Blue, oPoint, oPointNext);
                }
            }

            //y轴数值文字绘制
            if (ShowValuesOfYAxis)
            {
                double maxValue = mrValues.Max();
                double minValue = mrValues.Min();
                double yAxisGap = (maxValue - minValue) / mTickValueCountForYAxis;
                for (int i = 0; i <= mTickValueCountForYAxis; i++)
                {
                    // Draw tick mark for label
                    int y = fromY + height - (int)(maxValue * scale) + (int)(yAxisGap * scale) * i + offsetY;

                    e.Graphics.DrawLine(Pens.Black, fromX - 2, y, fromX, y);

                    // Draw Y axis scale text
                    double value = maxValue - yAxisGap * i;
                    e.Graphics.DrawString($"{value.ToString(FloatingNumberFormat)}", mFont, mBrushText_ForeColor, 0, y - 8);
                }
            }
        }

        #region 
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Builds a three-column, five-row table: title on top, moving-range panel in row 1 and
        /// individuals panel in row 3, each with a caption on the left and an index caption
        /// beneath, the two plot rows sharing the remaining height equally; each panel's Paint
        /// event is wired to its handler here.
        /// </summary>
        private void InitializeComponent()
        {
            layoutMain = new TableLayoutPanel();
            panelMRValues = new Panel();
            panelOriginalValues = new Panel();
            labelYAxisForMrValues = new Label();
            labelYAxisForOriginValues = new Label();
            labelTitle = new Label();
            labelXAxis2 = new Label();
            labelXAxis1 = new Label();

            layoutMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // layoutMain
            // 
            layoutMain.ColumnCount = 3;
            layoutMain.ColumnStyles.Add(new ColumnStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            layoutMain.ColumnStyles.Add(new ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            layoutMain.ColumnStyles.Add(new ColumnStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            layoutMain.Controls.Add(labelXAxis1, 1, 4);
            layoutMain.Controls.Add(panelMRValues, 1, 1);
            layoutMain.Controls.Add(panelOriginalValues, 1, 3);
            layoutMain.Controls.Add(labelYAxisForMrValues, 0, 1);
            layoutMain.Controls.Add(labelYAxisForOriginValues, 0, 3);
            layoutMain.Controls.Add(labelTitle, 1, 0);
            layoutMain.Controls.Add(labelXAxis2, 1, 2);
            layoutMain.Dock = System.Windows.Forms.DockStyle.Fill;
            layoutMain.Location = new System.Drawing.Point(0, 0);
            layoutMain.Name = "layoutMain";
            layoutMain.RowCount = 5;
            layoutMain.RowStyles.Add(new RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            layoutMain.RowStyles.Add(new RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            layoutMain.RowStyles.Add(new RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            layoutMain.RowStyles.Add(new RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            layoutMain.RowStyles.Add(new RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            layoutMain.Size = new System.Drawing.Size(855, 543);
            layoutMain.TabIndex = 0;
            // 
            // panelMRValues
            // 
            panelMRValues.Dock = System.Windows.Forms.DockStyle.Fill;
            panelMRValues.Location = new System.Drawing.Point(33, 43);
            panelMRValues.Name = "panelMRValues";
            panelMRValues.Size = new System.Drawing.Size(789, 225);
            panelMRValues.TabIndex = 0;
            panelMRValues.Paint += this.PanelMRValues_Paint;
            // 
            // panelOriginalValues
            // 
            panelOriginalValues.Dock = System.Windows.Forms.DockStyle.Fill;
            panelOriginalValues.Location = new System.Drawing.Point(33, 294);
            panelOriginalValues.Name = "panelOriginalValues";
            panelOriginalValues.Size = new System.Drawing.Size(789, 225);
            panelOriginalValues.TabIndex = 1;
            panelOriginalValues.Paint += this.PanelOriginalValues_Paint;
            // 
            // labelYAxisForMrValues
            // 
            labelYAxisForMrValues.AutoSize = true;
            labelYAxisForMrValues.Dock = System.Windows.Forms.DockStyle.Fill;
            labelYAxisForMrValues.Font = new Font("Courier New", 10F);
            labelYAxisForMrValues.Location = new System.Drawing.Point(3, 40);
            labelYAxisForMrValues.Name = "labelYAxisForMrValues";
            labelYAxisForMrValues.Size = new System.Drawing.Size(24, 231);
            labelYAxisForMrValues.TabIndex = 2;
            labelYAxisForMrValues.Text = "MR值";
            labelYAxisForMrValues.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelYAxisForOriginValues
            // 
            labelYAxisForOriginValues.AutoSize = true;
            labelYAxisForOriginValues.Dock = System.Windows.Forms.DockStyle.Fill;
            labelYAxisForOriginValues.Font = new Font("Courier New", 10F);
            labelYAxisForOriginValues.Location = new System.Drawing.Point(3, 291);
            labelYAxisForOriginValues.Name = "labelYAxisForOriginValues";
            labelYAxisForOriginValues.Size = new System.Drawing.Size(24, 231);
            labelYAxisForOriginValues.TabIndex = 3;
            labelYAxisForOriginValues.Text = "X值";
            labelYAxisForOriginValues.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelTitle
            // 
            labelTitle.AutoSize = true;
            labelTitle.Dock = System.Windows.Forms.DockStyle.Fill;
            labelTitle.Font = new Font("Courier New", 16F);
            labelTitle.Location = new System.Drawing.Point(33, 0);
            labelTitle.Name = "labelTitle";
            labelTitle.Size = new System.Drawing.Size(789, 40);
            labelTitle.TabIndex = 4;
            labelTitle.Text = "I-MR控制图";
            labelTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelXAxis2
            // 
            labelXAxis2.AutoSize = true;
            labelXAxis2.Dock = System.Windows.Forms.DockStyle.Fill;
            labelXAxis2.Font = new Font("Courier New", 10F);
            labelXAxis2.Location = new System.Drawing.Point(33, 271);
            labelXAxis2.Name = "labelXAxis2";
            labelXAxis2.Size = new System.Drawing.Size(789, 20);
            labelXAxis2.TabIndex = 5;
            labelXAxis2.Text = "序号";
            labelXAxis2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelXAxis1
            // 
            labelXAxis1.AutoSize = true;
            labelXAxis1.Dock = System.Windows.Forms.DockStyle.Fill;
            labelXAxis1.Font = new Font("Courier New", 10F);
            labelXAxis1.Location = new System.Drawing.Point(33, 522);
            labelXAxis1.Name = "labelXAxis1";
            labelXAxis1.Size = new System.Drawing.Size(789, 21);
            labelXAxis1.TabIndex = 6;
            labelXAxis1.Text = "序号";
            labelXAxis1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // SydanoIMRChart
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(layoutMain);
            this.Name = "IMRControlChart";
            this.Size = new System.Drawing.Size(855, 543);
            layoutMain.ResumeLayout(false);
            layoutMain.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
    #endregion


}
