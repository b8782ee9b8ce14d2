/*
 * Modbus RTU master over a serial port: each request is framed with unit id and CRC, written out,
 * and its reply read back by polling the port in the same call. SerialPortIO opens the port on
 * construction; Connect replaces it and Disconnect closes it, both under ioLock, then raise
 * OnStateChanged. Transaction sends, then gathers bytes until ReplyLength can tell the full frame
 * size from the first three bytes. It checks unit id and CRC and returns the PDU without them. On
 * failure it returns null, sets err and ErrorMessage, and bumps one of the counters.
 */
using System;
using System.IO.Ports;
using System.Threading;

namespace CALRATOR.ModBusAPI
{
    /// <summary>
    /// The serial port the RTU master opened; the modem and the raw probe of Form1 use the same
    /// port directly.
    /// </summary>
    public class SerialPortIO
    {
        public SerialPortIO(SerialPortIOSettings settings)
        {
            // Data bits are fixed at 8; the constructor opens the port, so it throws when the port
            // cannot be opened.
            this.SerialPort = new SerialPort(settings.SerialPortName, settings.SerialPortBaudRate, settings.SerialPortParity, 8, settings.SerialPortStopBits);
            this.SerialPort.Open();
        }

        public SerialPort SerialPort { get; private set; }
    }

    /// <summary>
    /// Modbus RTU master on a serial line: frame [unit][PDU][CRC-16, low byte first]. The reply is
    /// read inside the request (Mono raises no DataReceived); its length follows from the function
    /// code and byte count, the wait is the slave's ResponseTimeOut from the end of sending.
    /// </summary>
    public class ModBusMasterDeviceRTU : ModBusMasterDevice
    {
        #region Properties (4)

        public SerialPortIOSettings PortSettings { get; set; }

        public string PortName
        {
            get { return (PortSettings != null) ? PortSettings.SerialPortName : null; }
        }

        public SerialPortIO SerialPortIOInstance { get; private set; }

        public override bool IsConnected
        {
            get { return (SerialPortIOInstance != null) && SerialPortIOInstance.SerialPort.IsOpen; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Opens the port of PortSettings (closing one open before); on failure ErrorMessage says
        /// why.
        /// </summary>
        public override bool Connect()
        {
            lock (ioLock)
            {
                ErrorMessage = null;
                try
                {
                    if (SerialPortIOInstance != null)
                        SerialPortIOInstance.SerialPort.Close();
                    // Cleared before the new open so that, if that open throws, no reference to
                    // the old closed port remains.
                    SerialPortIOInstance = null;
                    SerialPortIOInstance = new SerialPortIO(PortSettings);
                }
                catch (Exception ex)
                {
                    ErrorMessage = ex.Message;
                }
            }
            // Raised after leaving the lock; the state and text both follow from IsConnected, with
            // ErrorMessage filled only by a failed open.
            OnStateChanged(IsConnected ? ModBusMasterState.Connected : ModBusMasterState.Error,
                IsConnected ? "Порт " + PortName + " открыт" : "Не могу открыть порт " + PortName + ": " + ErrorMessage);
            return IsConnected;
        }

        public override void Disconnect()
        {
            lock (ioLock)
            {
                if (SerialPortIOInstance != null)
                    SerialPortIOInstance.SerialPort.Close();
            }
            OnStateChanged(ModBusMasterState.Disconnected, "Порт " + PortName + " закрыт");
        }

        /// <summary>
        /// CRC-16 of Modbus RTU (polynomial 0xA001, start 0xFFFF) over count bytes of buf from
        /// offset; it goes on the wire low byte first.
        /// </summary>
        public static ushort CalculateRxTxBufferCRC16(byte[] buf, int count, int offset)
        {
            ushort crc = 0xFFFF;
            for (int i = offset; i < offset + count; i++)
            {
                crc ^= buf[i];
                for (int b = 0; b < 8; b++)
                {
                    crc = (ushort)(((crc & 1) != 0) ? ((crc >> 1) ^ 0xA001) : (crc >> 1));
                }
            }
            return crc;
        }

        protected override byte[] Transaction(ModBusSlaveDevice slave, byte[] pdu, bool waitAnswer, ref ModBusError err)
        {
            // Unit byte, PDU, then two CRC bytes; a 5-byte PDU gives an 8-byte frame whose CRC
            // covers its first 6 bytes.
            byte[] frame = new byte[pdu.Length + 3];
            frame[0] = slave.UnitID;
            Array.Copy(pdu, 0, frame, 1, pdu.Length);
            ushort crc = CalculateRxTxBufferCRC16(frame, pdu.Length + 1, 0);
            frame[frame.Length - 2] = (byte)crc;
            frame[frame.Length - 1] = (byte)(crc >> 8);
            byte[] rx = new byte[512];
            int got = 0, need = 0;
            bool sent = false;
            // Snapshot of stopCount: if it changes while waiting for the reply, the wait ends as a
            // lost packet.
            int stop = stopCount;
            try
            {
                if (!IsConnected)
                    throw new InvalidOperationException("порт не открыт");
                SerialPort port = SerialPortIOInstance.SerialPort;
                // Drops leftover input so stale bytes are not taken as the start of this reply.
                port.DiscardInBuffer();
                if (PacketPreambleS.HasValue)
                {
                    port.Write(new byte[] { PacketPreambleS.Value }, 0, 1);
                    Thread.Sleep(PacketPreambleDelayMS);
                }
                port.Write(frame, 0, frame.Length);
                sent = true;
                counters.SendedPackets++;
                if (DebugMode)
                    OnStateChanged(ModBusMasterState.PacketSendedSuccessed, "=> " + BitConverter.ToString(frame));
                // With no reply expected, the request PDU itself is handed back.
                if (!waitAnswer)
                    return pdu;
                int start = Environment.TickCount;
                // Loops until the length is known and that many bytes have arrived. The timeout
                // counts from the end of sending and is checked only while no bytes are pending.
                while (need == 0 || got < need)
                {
                    if (port.BytesToRead > 0)
                    {
                        // Reads only what fits in the 512-byte buffer; the length is recomputed
                        // after every read.
                        got += port.Read(rx, got, Math.Min(port.BytesToRead, rx.Length - got));
                        need = ReplyLength(rx, got);
                    }
                    else if (stop != stopCount || Environment.TickCount - start > slave.ResponseTimeOut)
                    {
                        counters.LostPackets++;
                        // Nothing received means the slave is silent; some bytes mean the reply
                        // was cut short.
                        err = (got == 0) ? ModBusError.DeviceIsNotResponse : ModBusError.Timeout;
                        ErrorMessage = (stop != stopCount) ? "Ожидание ответа прервано"
                            : string.Format((got == 0) ? "{0} (адрес {1}) не отвечает ({2} мс)" : "{0} (адрес {1}): ответ не получен полностью за {2} мс", slave.Name, slave.UnitID, slave.ResponseTimeOut);
                        return null;
                    }
                    else
                    {
                        Thread.Sleep(5);
                    }
                }
            }
            catch (Exception ex)
            {
                if (sent)
                    counters.LostPackets++;
                else
                    counters.UnsendedPackets++;
                err = ModBusError.DeviceIsNotResponse;
                ErrorMessage = (sent ? "Ошибка приёма: " : "Запрос не отправлен: ") + ex.Message;
                return null;
            }
            if (DebugMode)
                OnStateChanged(ModBusMasterState.PacketSendedSuccessed, "<= " + BitConverter.ToString(rx, 0, got));
            // CRC is recomputed over unit and PDU (need - 2 bytes); bytes past need are ignored.
            crc = CalculateRxTxBufferCRC16(rx, need - 2, 0);
            if (rx[0] != slave.UnitID || rx[need - 2] != (byte)crc || rx[need - 1] != (byte)(crc >> 8))
            {
                counters.BadPackets++;
                err = ModBusError.BadCRC;
                ErrorMessage = string.Format("{0} (адрес {1}): ответ повреждён (адрес или CRC)", slave.Name, slave.UnitID);
                return null;
            }
            // The PDU without unit byte and CRC: a 9-byte reply yields 6 bytes.
            byte[] reply = new byte[need - 3];
            Array.Copy(rx, 1, reply, 0, reply.Length);
            return reply;
        }

        /// <summary>
        /// Length of the reply frame from its first bytes, 0 while unknown.
        /// </summary>
        static int ReplyLength(byte[] rx, int got)
        {
            // Unit, function and byte count must all be in before any length can be known.
            if (got < 3)
                return 0;
            // Exception reply: unit, function with the top bit set, exception code, two CRC bytes.
            if ((rx[1] & 0x80) != 0)
                return 5;
            switch (rx[1])
            {
                case 0x03:
                case 0x04:
                case 0x11:
                    // Byte count plus unit, function, count and CRC; a count of 4 gives a 9-byte
                    // frame.
                    return 5 + rx[2];
                case 0x15:
                    // 0xFF in place of the byte count marks the "4K" reply.
                    return (rx[2] == 0xFF) ? 15 : 5 + rx[2];
                default:
                    // Any other function is taken as a fixed 8-byte reply: unit, function, four
                    // data bytes, CRC.
                    return 8;
            }
        }

        #endregion Methods
    }
}
