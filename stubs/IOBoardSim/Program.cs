// Stand-in for the IO board, a device: answers as Modbus RTU unit 1 from a table of holding
// registers (inputs from 0, outputs right after them, as DigitalIOBoard.ReadAll reads them).
// Usage: IOBoardSim.exe <pty end> [register count]
// A line "3 1" on standard input sets register 3 to 1; other bytes that are no valid frame are
// ignored, and a text line among them (such as "EnterBootLoader") is printed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using NModbus;

namespace IOBoardSim
{
    internal static class Program
    {
        private const byte Unit = 1;
        private static ushort[] registers;
        private static readonly object Lock = new object();

        private static void Main(string[] args)
        {
            registers = new ushort[args.Length > 1 ? int.Parse(args[1]) : 64];
            using (var pty = new FileStream(args[0], FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1))
            {
                new System.Threading.Thread(ReadConsole) { IsBackground = true }.Start();
                Console.WriteLine($"IO board stand-in: unit {Unit}, {registers.Length} registers on {args[0]}");
                Serve(pty);
            }
        }

        private static void ReadConsole()
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                var parts = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length == 2 && int.TryParse(parts[0], out var index) && ushort.TryParse(parts[1], out var value)
                    && index >= 0 && index < registers.Length)
                {
                    lock (Lock) registers[index] = value;
                    Console.WriteLine($"register {index} = {value}");
                }
                else
                {
                    Console.WriteLine("type: <register> <value>");
                }
            }
        }

        private static void Serve(Stream pty)
        {
            var buffer = new List<byte>();
            var text = new StringBuilder();
            var chunk = new byte[256];
            int read;
            while ((read = pty.Read(chunk, 0, chunk.Length)) > 0)
            {
                for (var i = 0; i < read; i++) buffer.Add(chunk[i]);
                while (buffer.Count > 0)
                {
                    // Only unit 1 with function 3 or 6 is taken as a frame; the bytes of any other
                    // request are dropped with no reply, whereas a Modbus RTU slave answers an
                    // unsupported function code with exception code 1.
                    if (buffer[0] == Unit && (buffer.Count < 2 || buffer[1] == 3 || buffer[1] == 6))
                    {
                        if (buffer.Count < 8) break;
                        var frame = buffer.GetRange(0, 8).ToArray();
                        var crc = ModbusCrc.Crc16(frame, 6);
                        if (frame[6] == (byte)crc && frame[7] == (byte)(crc >> 8))
                        {
                            buffer.RemoveRange(0, 8);
                            var reply = Answer(frame);
                            pty.Write(reply, 0, reply.Length);
                            pty.Flush();
                            continue;
                        }
                    }
                    var b = buffer[0];
                    buffer.RemoveAt(0);
                    if (b == '\n')
                    {
                        Console.WriteLine("received: " + text.ToString().TrimEnd('\r'));
                        text.Clear();
                    }
                    else if (b >= 0x20 || b == '\r')
                    {
                        text.Append((char)b);
                    }
                }
            }
        }

        private static byte[] Answer(byte[] frame)
        {
            var function = frame[1];
            var address = frame[2] << 8 | frame[3];
            var value = frame[4] << 8 | frame[5];
            var reply = new List<byte> { Unit, function };
            lock (Lock)
            {
                if (function == 3 && value >= 1 && value <= 125 && address + value <= registers.Length)
                {
                    reply.Add((byte)(2 * value));
                    for (var i = address; i < address + value; i++)
                    {
                        reply.Add((byte)(registers[i] >> 8));
                        reply.Add((byte)registers[i]);
                    }
                }
                else if (function == 6 && address < registers.Length)
                {
                    registers[address] = (ushort)value;
                    Console.WriteLine($"written: register {address} = {value}");
                    reply.AddRange(new[] { frame[2], frame[3], frame[4], frame[5] });
                }
                else
                {
                    // Exception reply: illegal data address.
                    reply[1] = (byte)(function | 0x80);
                    // Every refusal uses code 2, whereas Modbus RTU gives code 3 for a read count
                    // outside 1 to 125.
                    reply.Add(2);
                }
            }
            var crc = ModbusCrc.Crc16(reply.ToArray(), reply.Count);
            reply.Add((byte)crc);
            reply.Add((byte)(crc >> 8));
            return reply.ToArray();
        }
    }
}
