// Example of Sydano.Utils: checks an update URL against version 1.0.0 with SydanoUpdateService,
// then finds the rising edges (changes to 1) in a series of values with EdgeDetector.
// Usage: UtilsExample.exe <update url> <value> <value> ...
using System;
using Sydano.Utils;

internal static class Program
{
    private static void Main(string[] args)
    {
        var service = new SydanoUpdateService(args[0], Console.WriteLine);
        var result = service.CheckUpdate(new Version(1, 0, 0)).Result;
        Console.WriteLine(result == null
            ? "update check failed"
            : $"newer version: {result.Item1}, published: {result.Item2.ProductName} {result.Item2.ProductVersion} at {result.Item2.ProductLocation}");

        var detector = new EdgeDetector<int>(1, 0);
        for (var i = 1; i < args.Length; i++)
        {
            if (detector.IsEdgeDetected(int.Parse(args[i])))
            {
                Console.WriteLine($"edge at value {i}");
            }
        }
    }
}
