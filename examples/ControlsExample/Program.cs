// Example of Sydano.Controls: a window with an I-MR chart of the values given on the command line,
// a register (Write prints its index and value) and a grid of the values with their times.
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Sydano.Controls;

internal static class Program
{
    [STAThread]
    private static void Main(string[] args)
    {
        var values = args.Select(double.Parse).ToList();

        var chart = new SydanoIMRChart { Dock = DockStyle.Fill };
        chart.SetVariableName("I-MR");
        chart.SetDataPoints(values);

        var register = new SydanoNumericReg { RegName = "Register 1", RegIndex = 1, RegValue = (decimal)values.Last(), Dock = DockStyle.Top };
        register.SetWriteMethod((index, value) => Console.WriteLine($"write register {index} = {value}"));

        var table = new DataTable();
        table.Columns.Add("Time", typeof(DateTime));
        table.Columns.Add("Value", typeof(double));
        values.ForEach(value => table.Rows.Add(DateTime.Now, value));
        var grid = new SydanoDataGridView { Dock = DockStyle.Fill };
        grid.InnerDataGridView.DataSource = table;
        grid.InnerDataGridView.DataBindingComplete += (s, e) => SydanoDataGridView.SetColumnsFormatForDateTime(grid.InnerDataGridView);

        var side = new Panel { Dock = DockStyle.Right, Width = 320 };
        side.Controls.Add(grid);
        side.Controls.Add(register);
        var form = new Form { Text = "Sydano.Controls example", Width = 1200, Height = 600 };
        form.Controls.Add(chart);
        form.Controls.Add(side);
        Application.Run(form);
    }
}
