using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Sydano.Controls;
using Xunit;

namespace Sydano.Tests
{
    public class ControlsTests
    {
        private class OneAtATimeForm : SingletonForm
        {
        }

        [Fact]
        public void SimpleWaitFormShowsAMarqueeOnTop()
        {
            using (var wait = new SimpleWaitForm("Loading"))
            {
                wait.Show();
                Helpers.WaitFor(() => wait.Visible);
                Assert.Equal("Loading", wait.Text);
                Assert.True(wait.TopMost);
                Assert.Equal(ProgressBarStyle.Marquee, Helpers.Field<ProgressBar>(wait, "progressBar").Style);
            }
        }

        [Fact]
        public void SingletonFormOpensOnceAtATime()
        {
            var first = new OneAtATimeForm();
            first.Show();
            var second = new OneAtATimeForm();
            second.Show();
            Helpers.WaitFor(() => second.IsDisposed || !second.Visible);
            Assert.True(first.Visible);
            first.Close();

            var third = new OneAtATimeForm();
            third.Show();
            Helpers.WaitFor(() => third.Visible);
            third.Close();
        }

        [Fact]
        public void DataGridViewIsDoubleBufferedAndShowsDatesToTheMillisecond()
        {
            var grid = new SydanoDataGridView();
            var table = new DataTable();
            table.Columns.Add("Time", typeof(DateTime));
            table.Columns.Add("Name", typeof(string));
            var form = new Form();
            form.Controls.Add(grid);
            form.Show();
            grid.InnerDataGridView.DataSource = table;
            SydanoDataGridView.SetColumnsFormatForDateTime(grid.InnerDataGridView);

            Assert.Equal("yyyy-MM-dd HH:mm:ss.fff", grid.InnerDataGridView.Columns["Time"].DefaultCellStyle.Format);
            Assert.Equal("", grid.InnerDataGridView.Columns["Name"].DefaultCellStyle.Format);
            var doubleBuffered = typeof(Control).GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic);
            Assert.True((bool)doubleBuffered.GetValue(grid.InnerDataGridView));
            form.Close();
        }

        [Fact]
        public void IMRChartDrawsPointsAndControlLines()
        {
            var chart = new SydanoIMRChart { Size = new Size(855, 543) };
            chart.SetDataPoints(new List<double> { 10, 12, 11, 15, 9, 13 });
            var form = new Form { ClientSize = chart.Size };
            form.Controls.Add(chart);
            form.Show();
            var panel = Helpers.Field<Panel>(chart, "panelOriginalValues");
            using (var picture = new Bitmap(panel.Width, panel.Height))
            {
                panel.DrawToBitmap(picture, new Rectangle(Point.Empty, panel.Size));
                var colours = new List<Color>();
                for (var x = 0; x < picture.Width; x++)
                    for (var y = 0; y < picture.Height; y++)
                        colours.Add(picture.GetPixel(x, y));
                var argb = colours.ConvertAll(colour => colour.ToArgb());
                Assert.Contains(Color.Red.ToArgb(), argb);
                Assert.Contains(Color.Green.ToArgb(), argb);
                Assert.Contains(colours, colour => colour.B > 200 && colour.R < 100 && colour.G < 100);
            }
            form.Close();
        }

        [Fact]
        public void NumericRegWriteHandsIndexAndValueToTheWriteMethod()
        {
            var register = new SydanoNumericReg { RegIndex = 7 };
            var writes = new List<string>();
            register.SetWriteMethod((index, value) => writes.Add($"{index}={value}"));
            Helpers.Field<NumericUpDown>(register, "numReg").Value = 42;
            Helpers.Field<Button>(register, "btnWriteReg").PerformClick();
            Helpers.Field<NumericUpDown>(register, "numReg").Value = 2.5m;
            Helpers.Field<Button>(register, "btnWriteReg").PerformClick();
            Assert.Equal(new[] { "7=42", "7=2.5" }, writes);
        }
    }
}
