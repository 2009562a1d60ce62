// Example of Sydano.Hardware.IOBoard.NetStandard: connects a DigitalIOBoard with 8 inputs and
// 8 outputs on the port given, reads all, toggles output 0 and prints the registers.
using System;
using System.Linq;
using Sydano.Hardware.IOBoard.NetStandard;

internal static class Program
{
    private static void Main(string[] args)
    {
        using (var board = new DigitalIOBoard(args[0], 8, 8))
        {
            board.Connect();
            board.ReadAll();
            Print(board);
            board.ToggleOne(0);
            Console.WriteLine("toggled output 0");
            board.ReadAll();
            Print(board);
        }
    }

    private static void Print(DigitalIOBoard board)
    {
        Console.WriteLine("inputs:  " + string.Join(" ", Enumerable.Range(0, board.Inputs.Count).Select(i => board.Inputs[i])));
        Console.WriteLine("outputs: " + string.Join(" ", board.Outputs));
    }
}
