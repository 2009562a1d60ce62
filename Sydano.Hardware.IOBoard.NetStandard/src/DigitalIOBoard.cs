/*
 * Talks to a digital I/O board over Modbus RTU on a serial port, with inputs and then outputs laid
 * out as consecutive holding registers from address 0. Connect must run first, because every
 * register call goes through the master it creates. ReadAll fills local copies of both register
 * blocks in a single request. Output writes go to the device and then to the local copy, so later
 * reads of Outputs and later toggles use that copy.
 */
using System;
using System.IO.Ports;
using NModbus;
using NModbus.Serial;

namespace Sydano.Hardware.IOBoard.NetStandard {
    public class DigitalIOBoard : IDisposable {
        private readonly int BaudRate;
        private readonly int DataBits;
        private readonly Parity Parity;
        private readonly StopBits StopBits;
        private readonly byte UnitNumber;

        private SerialPort modbusPort;
        private IModbusMaster modbusMaster;
        private readonly string portName;
        private readonly ModbusFactory modbusFactory = new ModbusFactory();

        private readonly ushort inputRegisterCount;
        private readonly ushort outputRegisterCount;

        private readonly ushort[] inputsRegisters;
        private readonly InputsCollection inputsCollection;

        private readonly ushort[] outputsRegisters;

        /// <summary>
        /// Fixed line settings of 19200 baud, 8 data bits, even parity, one stop bit and unit 1;
        /// the public constructor chains here to get them.
        /// </summary>
        private DigitalIOBoard() {
            BaudRate = 19200;
            DataBits = 8;
            Parity = Parity.Even;
            StopBits = StopBits.One;

            UnitNumber = 1;
        }

        public DigitalIOBoard(string portName, ushort digitalInputsCount, ushort digitalOutputsCount) : this() {
            this.portName = portName;
            inputRegisterCount = digitalInputsCount;
            outputRegisterCount = digitalOutputsCount;

            inputsRegisters = new ushort[inputRegisterCount];
            // The collection wraps this same array, so values stored by ReadAll show through
            // Inputs without copying.
            inputsCollection = new InputsCollection(inputsRegisters);
            outputsRegisters = new ushort[outputRegisterCount];
        }

        public InputsCollection Inputs => inputsCollection;

        /// <summary>
        /// Returns the cached array itself, holding values from the last ReadAll or write rather
        /// than live device state.
        /// </summary>
        public ushort[] Outputs => outputsRegisters;

        // Connect to device
        public void Connect() {
            // An open port is kept, while a closed one is replaced by a new port and master.
            if (modbusPort != null && modbusPort.IsOpen) { return; }

            modbusPort = new SerialPort(portName) {
                BaudRate = BaudRate,
                DataBits = DataBits,
                Parity = Parity,
                StopBits = StopBits,
                DtrEnable = false
            };
            modbusPort.Open();

            modbusMaster = modbusFactory.CreateRtuMaster(modbusPort);
            // Timeouts are in milliseconds, and a failed request is retried up to 3 times with 250
            // ms between attempts.
            modbusMaster.Transport.ReadTimeout = 1000;
            modbusMaster.Transport.WriteTimeout = 1000;
            modbusMaster.Transport.Retries = 3;
            modbusMaster.Transport.WaitToRetryMilliseconds = 250;
        }

        // read all input and output registers
        public void ReadAll() {
            // With 4 inputs and 4 outputs this reads 8 registers; data[5] lands in
            // outputsRegisters[1].
            var data = modbusMaster.ReadHoldingRegisters(UnitNumber, 0x0000, (ushort)(inputRegisterCount + outputRegisterCount));
            for (var i = 0; i < data.Length; i++) {
                if (i < inputsRegisters.Length) {
                    inputsRegisters[i] = data[i];
                }
                else {
                    outputsRegisters[i - inputRegisterCount] = data[i];
                }
            }
        }

        public void WriteOne(ushort outputOffset, bool value) {
            if (outputOffset >= outputsRegisters.Length) {
                throw new ArgumentOutOfRangeException("Property outputOffset is out of range");
            }

            var writeValue = (ushort)(value ? 0x01 : 0x00);
            modbusMaster.WriteSingleRegister(UnitNumber, (ushort)(inputRegisterCount + outputOffset), writeValue);
            // The cache changes only after the write call returns, so a throwing write leaves it
            // as it was.
            outputsRegisters[outputOffset] = writeValue;
        }

        public void ToggleOne(ushort outputOffset) {
            if (outputOffset >= outputsRegisters.Length) {
                throw new ArgumentOutOfRangeException("Property outputOffset is out of range");
            }

            // Any nonzero cached value becomes 0 and zero becomes 1, based on the cache, so call
            // ReadAll first if the device may have changed.
            var writeValue = (ushort)(outputsRegisters[outputOffset] != 0x00 ? 0x00 : 0x01);
            modbusMaster.WriteSingleRegister(UnitNumber, (ushort)(inputRegisterCount + outputOffset), writeValue);
            outputsRegisters[outputOffset] = writeValue;
        }

        // when disposing close the connection to device
        public void Dispose() {
            // The master is disposed before the port is closed.
            modbusMaster?.Dispose();
            if (modbusPort != null && modbusPort.IsOpen) {
                modbusPort.Close();
            }
        }

        public class InputsCollection {
            private readonly ushort[] data;

            public InputsCollection(ushort[] array) {
                data = array;
            }

            public ushort this[int i] => data[i];

            public int Count => data.Length;
        }
    }
}
