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
            var m = PortNumberRegex.Match(portName);
            if (!m.Success)
            {
                return null;
            }
            return m.Value;
        }

        public static string[] GetSerialPortNames(bool fullFriendName = false)
        {
            List<string> result = new List<string>();
            using (var searcher = new ManagementObjectSearcher("Select * from Win32_PnPEntity"))
            {
                foreach (var biosObject in searcher.Get())
                {

                    if (biosObject.Properties["Name"].Value != null)
                    {
                        string friendlyName = biosObject.Properties["Name"].Value.ToString();

                        if (friendlyName.Contains("COM") && friendlyName.EndsWith(")"))
                        {
                            if (fullFriendName)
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
            result.Reverse();

            return result.ToArray();
        }

        internal static void SendCommand(string port)
        {
            using (var _serialPortLowLevel = new SerialPort(port))
            {
                _serialPortLowLevel.BaudRate = 19200;
                _serialPortLowLevel.Parity = System.IO.Ports.Parity.Even;
                _serialPortLowLevel.StopBits = System.IO.Ports.StopBits.One;
                _serialPortLowLevel.DataBits = 8;
                _serialPortLowLevel.Handshake = System.IO.Ports.Handshake.None;
                _serialPortLowLevel.RtsEnable = true;
                _serialPortLowLevel.DtrEnable = true;
                _serialPortLowLevel.Open();
                _serialPortLowLevel.WriteLine("EnterBootLoader");
                _serialPortLowLevel.Close();
            }
        }
    }
}
