/*
 * Settings object: port name, single-instance flag, and eight input and output channels by
 * default.
 */
namespace Sydano.Hardware.IOBoard.GUI
{
    public class AppConfig
    {
        public ushort InputChannels { get; set; } = 8;
        public ushort OutputChannels { get; set; } = 8;

        public string PortName { get; set; }

        public bool SingleInstance { get; set; }
    }
}
