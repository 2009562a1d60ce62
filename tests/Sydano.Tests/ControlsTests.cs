/*
 * Drives the Sydano WinForms controls inside real, shown forms and checks what they render or pass
 * on. Private child controls are reached by field name through Helpers.Field, and work that
 * finishes later on the UI is awaited with Helpers.WaitFor instead of being checked at once. Chart
 * tests draw a panel into a bitmap and then assert on pixel colours and their vertical positions.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Sydano.Controls;
using Xunit;

namespace Sydano.Tests
{
    public class ControlsTests
    {
        /// <summary>
        /// A SingletonForm whose closing can be cancelled, so a test can hold one instance open
        /// while another one tries to show.
        /// </summary>
        private class OneAtATimeForm : SingletonForm
        {
            public bool KeepOpen;

            public OneAtATimeForm()
            {
                FormClosing += (s, e) => e.Cancel = KeepOpen;
            }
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
                // progressBar is private and is looked up by its field name, so renaming it breaks
                // this test at run time, not at compile time.
                Assert.Equal(ProgressBarStyle.Marquee, Helpers.Field<ProgressBar>(wait, "progressBar").Style);
            }
        }

        [Fact]
        public void SingletonFormOpensOnceAtATime()
        {
            var first = new OneAtATimeForm { KeepOpen = true };
            first.Show();
            // KeepOpen cancels this close, so first is still the open instance when second is
            // shown.
            first.Close();
            var second = new OneAtATimeForm();
            second.Show();
            // The refused second form counts whether it disposed itself or only stayed hidden.
            Helpers.WaitFor(() => second.IsDisposed || !second.Visible);
            Assert.True(first.Visible);
            // With KeepOpen cleared the close goes through, and only then is a third instance
            // allowed to show.
            first.KeepOpen = false;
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
            // The grid is bound only after its form is shown, so it has a binding context and
            // generates the Time and Name columns that the format step looks up.
            grid.InnerDataGridView.DataSource = table;
            SydanoDataGridView.SetColumnsFormatForDateTime(grid.InnerDataGridView);

            Assert.Equal("yyyy-MM-dd HH:mm:ss.fff", grid.InnerDataGridView.Columns["Time"].DefaultCellStyle.Format);
            // Only the DateTime column gets the millisecond format; the string column keeps the
            // empty default.
            Assert.Equal("", grid.InnerDataGridView.Columns["Name"].DefaultCellStyle.Format);
            // DoubleBuffered is a protected property of Control, so it can only be read through
            // reflection.
            var doubleBuffered = typeof(Control).GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic);
            Assert.True((bool)doubleBuffered.GetValue(grid.InnerDataGridView));
            form.Close();
        }

        [Fact]
        public void IMRChartDrawsPointsAndControlLines()
        {
            var chart = new SydanoIMRChart { Size = new Size(855, 543) };
            chart.SetDataPoints(new List<double> { 10, 12, 11, 15, 9, 13 });
            // The form's client area matches the chart, so the chart is laid out at the full size
            // the pixel checks expect.
            var form = new Form { ClientSize = chart.Size };
            form.Controls.Add(chart);
            form.Show();
            var xPanel = Helpers.Field<Panel>(chart, "panelOriginalValues");
            var x = Pixels(xPanel);
            var argb = x.ConvertAll(pixel => pixel.Colour.ToArgb());
            Assert.Contains(Color.Red.ToArgb(), argb);
            Assert.Contains(Color.Green.ToArgb(), argb);
            // X values 9..15 over a 0-based axis lie in the upper half; the MR values 0..6 span their own axis.
            var height = xPanel.Height;
            // Blue pixels are the plotted points. For the X panel all of them must sit above half
            // its height.
            Assert.All(x.FindAll(IsBlue), pixel => Assert.True(pixel.Y < height / 2));
            var layout = (TableLayoutPanel)chart.Controls[0];
            Assert.Equal(layout.GetRow(xPanel), layout.GetRow(layout.Controls.OfType<Label>().Single(label => label.Text == "X值")));
            // The MR panel is assumed to be as tall as the X panel because height is reused. Its
            // moving ranges here are 2, 1, 4, 6 and 4: the 6 must reach above the middle, and the
            // axis must show points within 10 pixels of the bottom.
            var mr = Pixels(Helpers.Field<Panel>(chart, "panelMRValues")).FindAll(IsBlue);
            Assert.Contains(mr, pixel => pixel.Y < height / 2);
            Assert.Contains(mr, pixel => pixel.Y > height - 10);

            // Negative values: the axis starts at the smallest, so the mean 0.5 lies mid-panel.
            chart.SetDataPoints(new List<double> { -4, 2, -1, 5 });
            var mean = Pixels(xPanel).FindAll(pixel => pixel.Colour.ToArgb() == Color.Green.ToArgb());
            Assert.NotEmpty(mean);
            Assert.All(mean, pixel => Assert.InRange(pixel.Y, height / 4, height * 3 / 4));

            // An empty list must redraw without throwing and leave no point on the X panel.
            chart.SetDataPoints(new List<double>());
            Assert.Empty(Pixels(xPanel).FindAll(IsBlue));
            form.Close();
        }

        /// <summary>
        /// The loose thresholds also accept anti-aliased shades of blue, not only pure blue.
        /// </summary>
        private static bool IsBlue((int Y, Color Colour) pixel) => pixel.Colour.B > 200 && pixel.Colour.R < 100 && pixel.Colour.G < 100;

        /// <summary>
        /// Goes through the bitmap column by column. Only each pixel's row is kept, because the
        /// assertions concern height and colour alone.
        /// </summary>
        private static List<(int Y, Color Colour)> Pixels(Panel panel)
        {
            using (var picture = new Bitmap(panel.Width, panel.Height))
            {
                panel.DrawToBitmap(picture, new Rectangle(Point.Empty, panel.Size));
                var pixels = new List<(int, Color)>();
                for (var x = 0; x < picture.Width; x++)
                    for (var y = 0; y < picture.Height; y++)
                        pixels.Add((y, picture.GetPixel(x, y)));
                return pixels;
            }
        }

        [Fact]
        public void LoggingBoxWritesWhatCameBeforeLoadAndStopsOnceItsFileIsClosed()
        {
            var folder = Helpers.NewFolder();
            var box = new SydanoLoggingBox { LogFilePath = folder, MaxLogFilesToKeep = 1 };
            // This line is logged before the box has a handle. The wait below shows that it is
            // still displayed once the form loads.
            box.Log("before load");
            var form = new Form();
            form.Controls.Add(box);
            form.Show();
            Helpers.WaitFor(() => Helpers.Field<RichTextBox>(box, "rText").Text.Contains("before load"));

            box.CloseLogFile();
            // The pause gives CloseLogFile time to take effect before the old file is planted.
            Thread.Sleep(200);
            // A sender still running would go on deleting the old files.
            File.WriteAllText(Path.Combine(folder, "Log_2000-01-01.log"), "");
            Thread.Sleep(1500);
            // With MaxLogFilesToKeep at 1, a pruner that was still running would delete the
            // planted file. Two files, the box's own log and the planted one, show that it
            // stopped.
            Assert.Equal(2, Directory.GetFiles(folder).Length);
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
            // The write method gets RegIndex 7 and the spin box value at each click, and 2.5
            // arrives unrounded.
            Assert.Equal(new[] { "7=42", "7=2.5" }, writes);
        }
    }
}
