// Stand-in for the firmware programmer tool: takes "-c port=<port> -w <file> <address> -v -rst",
// writes what it does line by line, exits 0 when a port is given and the file can be read.
using System;
using System.IO;

namespace ProgrammerStandIn
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            string port = null, file = null, address = null;
            for (var i = 0; i < args.Length; i++)
            {
                if (args[i] == "-c" && i + 1 < args.Length && args[i + 1].StartsWith("port=")) port = args[++i].Substring(5);
                else if (args[i] == "-w" && i + 2 < args.Length) { file = args[++i]; address = args[++i]; }
            }
            Console.WriteLine("Programmer stand-in: " + string.Join(" ", args));
            if (string.IsNullOrEmpty(port))
            {
                Console.Error.WriteLine("Error: no port given");
                return 1;
            }
            Console.WriteLine("Serial port: " + port);
            byte[] image;
            try
            {
                image = File.ReadAllBytes(file);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("Error: cannot read the file: " + e.Message);
                return 2;
            }
            Console.WriteLine($"Download: {image.Length} bytes of {Path.GetFileName(file)} at 0x{address}");
            if (Array.IndexOf(args, "-v") >= 0) Console.WriteLine("Verify: " + image.Length + " bytes read back");
            if (Array.IndexOf(args, "-rst") >= 0) Console.WriteLine("Reset: the board starts the new firmware");
            Console.WriteLine("File download complete");
            return 0;
        }
    }
}
