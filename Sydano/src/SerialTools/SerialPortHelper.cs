/*
 * Lists serial ports by asking WMI for all Plug and Play devices and keeping names that mention
 * COM and end in a bracket, such as "USB Serial Device (COM3)", either whole or cut to COM3. It
 * also sends one text command to a port.
 */
using System.Text.RegularExpressions;
using System.Management;
using System.Collections.Generic;
using System.IO.Ports;

namespace SerialTools
{
    class SerialPortHelper
    {
        private static readonly Regex PortNumberRegex = new Regex(@"COM(?<Num>\d+)");
        public static string ExtractPortName(string portName)
        {
            // Gives the first COM followed by digits, so "USB Serial Device (COM12)" gives COM12,
            // and gives null when there is none.
            var m = PortNumberRegex.Match(portName);
            if (!m.Success)
            {
                return null;
            }
            return m.Value;
        }

        public static string[] GetSerialPortNames(bool fullFriendlyName = false)
        {
            List<string> result = new List<string>();
            using (var searcher = new ManagementObjectSearcher("Select * from Win32_PnPEntity"))
            {
                foreach (var entity in searcher.Get())
                {

                    if (entity.Properties["Name"].Value != null)
                    {
                        string friendlyName = entity.Properties["Name"].Value.ToString();

                        // Both tests must pass, so a name with COM but no closing bracket is
                        // skipped.
                        if (friendlyName.Contains("COM") && friendlyName.EndsWith(")"))
                        {
                            if (fullFriendlyName)
                            {
                                result.Add(friendlyName);
                            }
                            else
                            {
                                Match m = PortNumberRegex.Match(friendlyName);
                                if (m.Success)
                                {
                                    result.Add(m.Value);
                                }
                            }
                        }
                    }
                }
            }
            // The list is WMI's enumeration order reversed, not sorted by port number.
            result.Reverse();

            return result.ToArray();
        }

        internal static void SendCommand(string port)
        {
            // Opens at 19200 baud, 8 data bits, even parity and one stop bit with RTS and DTR
            // raised, writes the text with SerialPort.NewLine after it and closes; Open throws if
            // the port is missing or in use.
            using (var serialPort = new SerialPort(port))
            {
                serialPort.BaudRate = 19200;
                serialPort.Parity = System.IO.Ports.Parity.Even;
                serialPort.StopBits = System.IO.Ports.StopBits.One;
                serialPort.DataBits = 8;
                serialPort.Handshake = System.IO.Ports.Handshake.None;
                serialPort.RtsEnable = true;
                serialPort.DtrEnable = true;
                serialPort.Open();
                serialPort.WriteLine("EnterBootLoader");
                serialPort.Close();
            }
        }
    }
}
