using System;
using System.IO.Ports;

namespace CALRATOR.ModBusAPI
{
    /// <summary>
    /// Serial line settings of the RTU master; 8 data bits.
    /// </summary>
    [Serializable]
    public class SerialPortIOSettings
    {
        public SerialPortIOSettings(string portName, int baudRate, Parity parity, StopBits stopBits)
        {
            this.SerialPortName = portName;
            this.SerialPortBaudRate = baudRate;
            this.SerialPortParity = parity;
            this.SerialPortStopBits = stopBits;
        }

        public string SerialPortName { get; private set; }

        public int SerialPortBaudRate { get; private set; }

        public Parity SerialPortParity { get; private set; }

        public StopBits SerialPortStopBits { get; private set; }
    }

    /// <summary>
    /// A control that edits serial port settings.
    /// </summary>
    public interface ISerialPortSettings
    {
        /// <summary>
        /// Shows the given settings in the control. Form1.Startup.cs passes false for flag.
        /// </summary>
        void LoadSerialPortIOSettings(SerialPortIOSettings settings, bool flag);
    }
}
