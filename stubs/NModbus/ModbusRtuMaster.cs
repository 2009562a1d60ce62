// Stand-in for NModbus: a Modbus RTU master over a SerialPort with only the members that
// Sydano.Hardware.IOBoard.NetStandard calls (function 3 and function 6).
using System;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Threading;

namespace NModbus
{
    public class ModbusFactory
    {
    }

    public interface IModbusTransport
    {
        int ReadTimeout { get; set; }
        int WriteTimeout { get; set; }
        int Retries { get; set; }
        int WaitToRetryMilliseconds { get; set; }
    }

    public interface IModbusMaster : IDisposable
    {
        IModbusTransport Transport { get; }
        ushort[] ReadHoldingRegisters(byte slaveAddress, ushort startAddress, ushort numberOfPoints);
        void WriteSingleRegister(byte slaveAddress, ushort registerAddress, ushort value);
    }

    public static class ModbusCrc
    {
        // CRC-16/MODBUS: polynomial 0xA001 (reflected 0x8005), start 0xFFFF, low byte sent first.
        public static ushort Crc16(byte[] data, int length)
        {
            ushort crc = 0xFFFF;
            for (var i = 0; i < length; i++)
            {
                crc ^= data[i];
                for (var bit = 0; bit < 8; bit++)
                {
                    crc = (crc & 1) != 0 ? (ushort)(crc >> 1 ^ 0xA001) : (ushort)(crc >> 1);
                }
            }
            return crc;
        }
    }

    internal class ModbusRtuMaster : IModbusMaster, IModbusTransport
    {
        private readonly SerialPort _port;

        public ModbusRtuMaster(SerialPort port)
        {
            _port = port;
        }

        public IModbusTransport Transport => this;
        public int ReadTimeout { get => _port.ReadTimeout; set => _port.ReadTimeout = value; }
        public int WriteTimeout { get => _port.WriteTimeout; set => _port.WriteTimeout = value; }
        public int Retries { get; set; } = 3;
        public int WaitToRetryMilliseconds { get; set; } = 250;

        public ushort[] ReadHoldingRegisters(byte slaveAddress, ushort startAddress, ushort numberOfPoints)
        {
            var reply = Request(slaveAddress, 3, startAddress, numberOfPoints, 5 + 2 * numberOfPoints);
            var values = new ushort[numberOfPoints];
            for (var i = 0; i < values.Length; i++)
            {
                values[i] = (ushort)(reply[3 + 2 * i] << 8 | reply[4 + 2 * i]);
            }
            return values;
        }

        public void WriteSingleRegister(byte slaveAddress, ushort registerAddress, ushort value)
        {
            Request(slaveAddress, 6, registerAddress, value, 8);
        }

        private byte[] Request(byte unit, byte function, ushort address, ushort value, int replyLength)
        {
            var frame = WithCrc(new[] { unit, function, (byte)(address >> 8), (byte)address, (byte)(value >> 8), (byte)value });
            for (var attempt = 0; ; attempt++)
            {
                try
                {
                    _port.DiscardInBuffer();
                    _port.Write(frame, 0, frame.Length);
                    var reply = ReadReply(unit, function, replyLength);
                    if (function == 6 && !reply.SequenceEqual(frame))
                    {
                        throw new IOException("Write echo does not match the request");
                    }
                    if (function == 3 && reply[2] != replyLength - 5)
                    {
                        throw new IOException("Unexpected byte count " + reply[2]);
                    }
                    return reply;
                }
                catch (Exception) when (attempt < Retries)
                {
                    Thread.Sleep(WaitToRetryMilliseconds);
                }
            }
        }

        private byte[] ReadReply(byte unit, byte function, int replyLength)
        {
            var reply = new byte[replyLength];
            ReadExactly(reply, 0, 3);
            if (reply[0] != unit)
            {
                throw new IOException("Reply from unit " + reply[0] + " instead of " + unit);
            }
            if (reply[1] == (function | 0x80))
            {
                ReadExactly(reply, 3, 2);
                CheckCrc(reply, 5);
                // An exception reply here is an IOException that Request retries like any other
                // failure. NModbus raises a SlaveException for such a reply instead.
                throw new IOException("Modbus exception code " + reply[2]);
            }
            if (reply[1] != function)
            {
                throw new IOException("Reply to function " + reply[1] + " instead of " + function);
            }
            ReadExactly(reply, 3, replyLength - 3);
            CheckCrc(reply, replyLength);
            return reply;
        }

        private void ReadExactly(byte[] buffer, int offset, int count)
        {
            while (count > 0)
            {
                var read = _port.Read(buffer, offset, count);
                offset += read;
                count -= read;
            }
        }

        private static void CheckCrc(byte[] reply, int length)
        {
            var crc = ModbusCrc.Crc16(reply, length - 2);
            if (reply[length - 2] != (byte)crc || reply[length - 1] != (byte)(crc >> 8))
            {
                throw new IOException("Bad CRC in reply");
            }
        }

        private static byte[] WithCrc(byte[] data)
        {
            var crc = ModbusCrc.Crc16(data, data.Length);
            var frame = new byte[data.Length + 2];
            data.CopyTo(frame, 0);
            frame[data.Length] = (byte)crc;
            frame[data.Length + 1] = (byte)(crc >> 8);
            return frame;
        }

        /// <summary>
        /// Disposing does nothing here, so the SerialPort stays open. NModbus's master disposes its
        /// transport, and with it the port.
        /// </summary>
        public void Dispose()
        {
        }
    }
}

namespace NModbus.Serial
{
    public static class ModbusFactoryExtensions
    {
        public static IModbusMaster CreateRtuMaster(this ModbusFactory factory, SerialPort port)
        {
            return new ModbusRtuMaster(port);
        }
    }
}
