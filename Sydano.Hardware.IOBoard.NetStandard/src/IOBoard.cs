/*
 * Talks to a Modbus RTU device over a serial port, treating its holding registers as a block of
 * digital inputs followed by a block of digital outputs. Connect opens the port and builds the
 * master, which ReadAll, WriteOne and ToggleOne all use, so it must run first. ReadAll refreshes
 * the local arrays behind Inputs and Outputs, and each write sends one register and then updates
 * the local output copy. Dispose releases the master and closes the port.
 */
using System;
using System.IO.Ports;
using NModbus;
using NModbus.Serial;

namespace Sydano.Hardware.IOBoard.NetStandard {

    public class IOBoard : IDisposable {
        private readonly int m_baud;
        private readonly int m_dataBits;
        private readonly Parity m_parity;
        private readonly StopBits m_stopBits;
        private readonly byte m_slaveId;

        private readonly string m_portName;
        private readonly ushort m_inputsCount;
        private readonly ushort m_outputsCount;

        private readonly ModbusFactory m_factory = new ModbusFactory();

        /// <summary>
        /// Fixed line settings that the public constructor picks up through this(): 19200 baud, 8
        /// data bits, even parity, one stop bit, device address 1.
        /// </summary>
        private IOBoard() {
            m_baud = 19200;
            m_dataBits = 8;
            m_parity = Parity.Even;
            m_stopBits = StopBits.One;
            m_slaveId = 1;
        }

        public IOBoard(string portName, ushort digitalInputsCount, ushort digitalOutputsCount) : this() {
            m_portName = portName;
            m_inputsCount = digitalInputsCount;
            m_outputsCount = digitalOutputsCount;

            _inputs = new ushort[m_inputsCount];
            // The wrapper holds this same array, so values ReadAll stores show through Inputs
            // without copying.
            _inputsWrapper = new InputsCollection(_inputs);

            _outputs = new ushort[m_outputsCount];
        }

        public InputsCollection Inputs => _inputsWrapper;

        /// <summary>
        /// Returns the cached array itself, as the last ReadAll or write left it.
        /// </summary>
        public ushort[] Outputs => _outputs;

        private readonly ushort[] _inputs;
        private readonly InputsCollection _inputsWrapper;
        private readonly ushort[] _outputs;

        public class InputsCollection {
            private readonly ushort[] m_array;

            public InputsCollection(ushort[] array) {
                m_array = array;
            }

            public ushort this[int i] => m_array[i];
        }

        private SerialPort m_port;
        private IModbusMaster m_master;

        public void Connect() {
            // Calling again while the port is open keeps the existing port and master.
            if (m_port != null && m_port.IsOpen) {
                return;
            }

            m_port = new SerialPort(m_portName) {
                BaudRate = m_baud,
                DataBits = m_dataBits,
                Parity = m_parity,
                StopBits = m_stopBits,
                DtrEnable = false
            };

            m_port.Open();

            m_master = m_factory.CreateRtuMaster(m_port);
            m_master.Transport.ReadTimeout = 1000;
            m_master.Transport.WriteTimeout = 1000;
            m_master.Transport.Retries = 3;
            m_master.Transport.WaitToRetryMilliseconds = 250; //give it a quarter second before trying again
        }

        public void ReadAll() {
            // Inputs start at register 0 and outputs follow; with 4 inputs and 2 outputs this
            // reads registers 0 to 5, and register 4 lands in _outputs[0].
            ushort[] allValues = m_master.ReadHoldingRegisters(m_slaveId, 0, (ushort) (m_inputsCount + m_outputsCount));
            for(int i = 0; i < allValues.Length; i++) {
                if(i < _inputs.Length) {
                    _inputs[i] = allValues[i];
                } else {
                    _outputs[i - m_inputsCount] = allValues[i];
                }
            }
        }

        public void WriteOne(ushort outputOffset, bool value) {
            if(outputOffset >= _outputs.Length) {
                throw new ArgumentOutOfRangeException(nameof(outputOffset));
            }

            ushort valueToSet = value ? (ushort) 1 : (ushort) 0;
            // Skips past the input block: with 4 inputs, output 2 is register 6. The cache changes
            // only after this call returns.
            m_master.WriteSingleRegister(m_slaveId, (ushort) (m_inputsCount + outputOffset), valueToSet);
            _outputs[outputOffset] = valueToSet;
        }

        public void ToggleOne(ushort outputOffset) {
            if(outputOffset >= _outputs.Length) {
                throw new ArgumentOutOfRangeException(nameof(outputOffset));
            }

            // Flips the cached value rather than re-reading the device, so it matches the device
            // only if ReadAll or an earlier write kept the cache current.
            ushort currentValue = _outputs[outputOffset];
            ushort valueToSet = (currentValue == 0) ? (ushort) 1 : (ushort) 0;
            m_master.WriteSingleRegister(m_slaveId, (ushort) (m_inputsCount + outputOffset), valueToSet);
            _outputs[outputOffset] = valueToSet;
        }

        public void Dispose() {
            m_master?.Dispose();
            if (m_port != null && m_port.IsOpen) {
                m_port.Close();
            }
        }
    }

}
