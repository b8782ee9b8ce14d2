using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace CALRATOR.ModBusAPI
{
    public delegate void ConnectionStateChanged(object sender, StateChangedEventArgs e);

    /// <summary>
    /// Packet counters of a master since it was created.
    /// </summary>
    public class ModBusEventCounters
    {
        /// <summary>Ответы с неверной CRC или не тому запросу</summary>
        public int BadPackets { get; internal set; }
        /// <summary>Запросы без ответа (или с неполным ответом)</summary>
        public int LostPackets { get; internal set; }
        public int SendedPackets { get; internal set; }
        /// <summary>Запросы, которые не удалось отправить</summary>
        public int UnsendedPackets { get; internal set; }

        internal ModBusEventCounters Copy()
        {
            return (ModBusEventCounters)MemberwiseClone();
        }
    }

    public class StateChangedEventArgs : EventArgs
    {
        public StateChangedEventArgs(ModBusMasterState typeOfAction, ModBusEventCounters eventCounters, string message)
        {
            this.TypeOfAction = typeOfAction;
            this.EventCounters = eventCounters;
            this.Message = message;
        }

        public ModBusMasterState TypeOfAction { get; private set; }

        /// <summary>
        /// A copy taken when the event was raised.
        /// </summary>
        public ModBusEventCounters EventCounters { get; private set; }

        public string Message { get; private set; }
    }

    /// <summary>
    /// Modbus master: the slave list and the requests, one at a time. The transport (framing,
    /// checksum, line) is the derived class's.
    /// Result convention of the register-level calls: true - done; false with err = 0 - no reply
    /// or a damaged one; false with err != 0 - the slave's exception code (or InvalidSlave,
    /// DataNotFound). The variable-level calls give the exchange failure itself in err.
    /// </summary>
    public abstract class ModBusMasterDevice
    {
        #region Events (1)

        /// <summary>
        /// Raised from the thread that runs the request.
        /// </summary>
        public event ConnectionStateChanged ConnectionStateChangedEvent;

        #endregion Events

        #region Properties (7)

        public int SlaveDevicesCount
        {
            get { return slaves.Count; }
        }

        /// <summary>
        /// Wake byte sent alone PacketPreambleDelayMS ms before every frame; null - none.
        /// </summary>
        public byte? PacketPreambleS { get; set; }

        public byte PacketPreambleDelayMS { get; set; }

        /// <summary>
        /// Setting it to false stops a reply wait in progress at once (the request fails as
        /// unanswered); requests started later run as usual.
        /// </summary>
        public bool DoWork
        {
            set
            {
                if (!value)
                    stopCount++;
            }
        }

        /// <summary>
        /// Every frame sent and received is reported as PacketSendedSuccessed.
        /// </summary>
        public bool DebugMode { get; set; }

        /// <summary>
        /// Why the last request or Connect failed; null after a good request.
        /// </summary>
        public string ErrorMessage { get; protected set; }

        public abstract bool IsConnected { get; }

        #endregion Properties

        #region Methods

        public abstract bool Connect();

        public abstract void Disconnect();

        /// <summary>
        /// Sends the PDU (function code first) to the slave and returns its reply PDU, or null
        /// with err set: an exception code, DeviceIsNotResponse, Timeout or BadCRC. When
        /// waitAnswer is false the PDU itself is returned once it is sent.
        /// </summary>
        protected abstract byte[] Transaction(ModBusSlaveDevice slave, byte[] pdu, bool waitAnswer, ref ModBusError err);

        /// <summary>
        /// Slave by its place in the list, or null.
        /// </summary>
        public ModBusSlaveDevice GetSlaveDeviceReferenceByNum(int num)
        {
            return (num >= 0 && num < slaves.Count) ? slaves[num] : null;
        }

        public void AddSlaveDevice(ModBusSlaveDevice dev)
        {
            slaves.Add(dev);
        }

        public void RemoveSlaveDeviceByID(int unitId)
        {
            slaves.RemoveAll(s => s.UnitID == unitId);
        }

        /// <summary>
        /// Reads count registers (FC 04 input, FC 03 holding) into buf.
        /// </summary>
        public bool ReadRegVariables(int slaveNum, bool inputRegs, ushort startAddr, ushort count, ref ModBusError err, ushort[] buf)
        {
            byte[] reply = Request(slaveNum, ReadPDU(inputRegs, startAddr, count), 2 + 2 * count, 1, ref err, false);
            for (int i = 0; reply != null && i < count; i++)
            {
                buf[i] = (ushort)((reply[2 + 2 * i] << 8) | reply[3 + 2 * i]);
            }
            return reply != null;
        }

        /// <summary>
        /// The same with out (Form1.PortAndVariables.cs). The optional parameter is never passed: it only makes
        /// this overload legal beside the ref one, as C# cannot overload on ref/out alone.
        /// </summary>
        public bool ReadRegVariables(int slaveNum, bool inputRegs, ushort startAddr, ushort count, out ModBusError err, ushort[] buf, object unused = null)
        {
            err = ModBusError.NoError;
            return ReadRegVariables(slaveNum, inputRegs, startAddr, count, ref err, buf);
        }

        /// <summary>
        /// Writes the first count words of regs: FC 06 for one register, FC 16 for more.
        /// </summary>
        public bool WriteRegVariables(int slaveNum, ushort startAddr, ushort count, ushort[] regs, ref ModBusError err)
        {
            byte[] data = new byte[2 * count];
            for (int i = 0; i < count; i++)
            {
                data[2 * i] = (byte)(regs[i] >> 8);
                data[2 * i + 1] = (byte)regs[i];
            }
            return WriteRegisters(slaveNum, startAddr, count, data, ref err, false);
        }

        /// <summary>
        /// Reads the variable from its segment and keeps the value in it.
        /// </summary>
        public bool ReadVariableValue(int slaveNum, int varIndex, out ModBusError err)
        {
            ModBusVariable v = GetSlaveDeviceReferenceByNum(slaveNum).GetVariableReference(varIndex);
            err = ModBusError.NoError;
            byte[] reply = Request(slaveNum, ReadPDU(v.Segment == ModBusMemSegment.Input, v.MemAddress, v.Quantity), 2 + 2 * v.Quantity, 1, ref err, true);
            if (reply != null)
                v.SetValueFromPDUData(reply, 2);
            return reply != null;
        }

        /// <summary>
        /// Writes the variable's value (as StringValue last set or read) to its registers,
        /// whatever the segment: the slave refuses what it cannot take.
        /// </summary>
        public bool WriteVariableValue(int slaveNum, int varIndex, ref ModBusError err)
        {
            ModBusVariable v = GetSlaveDeviceReferenceByNum(slaveNum).GetVariableReference(varIndex);
            byte[] data = new byte[2 * v.Quantity];
            v.WriteValueToPDUData(data, 0);
            return WriteRegisters(slaveNum, v.MemAddress, v.Quantity, data, ref err, true);
        }

        /// <summary>
        /// The same with out (Form1.PortAndVariables.cs); the optional parameter as for ReadRegVariables.
        /// </summary>
        public bool WriteVariableValue(int slaveNum, int varIndex, out ModBusError err, object unused = null)
        {
            err = ModBusError.NoError;
            return WriteVariableValue(slaveNum, varIndex, ref err);
        }

        /// <summary>
        /// FC 0x11. report is [N, N bytes of the reply].
        /// </summary>
        public bool ReportSlaveID(int slaveNum, out byte[] report, out ModBusError err)
        {
            err = ModBusError.NoError;
            report = Request(slaveNum, new byte[] { 0x11 }, 0, 1, ref err, false);
            if (report != null)
                report = report.Skip(1).ToArray();
            return report != null;
        }

        /// <summary>
        /// The same with ref (Form1.ValuesAndReports.cs); the optional parameter as for ReadRegVariables.
        /// </summary>
        public bool ReportSlaveID(int slaveNum, ref byte[] report, ref ModBusError err, object unused = null)
        {
            return ReportSlaveID(slaveNum, out report, out err);
        }

        /// <summary>
        /// FC 0x15, one record (reference type 6) of length bytes of data from offset; the slave
        /// echoes the request. With waitAnswer false the request is only sent.
        /// </summary>
        public bool WriteFileRecord(int slaveNum, ushort fileNum, ushort recordNum, byte[] data, int offset, int length, ref ModBusError err, bool waitAnswer)
        {
            int words = (length + 1) / 2;
            byte[] pdu = new byte[9 + 2 * words];
            pdu[0] = 0x15;
            pdu[1] = (byte)(7 + 2 * words);
            pdu[2] = 0x06;
            pdu[3] = (byte)(fileNum >> 8);
            pdu[4] = (byte)fileNum;
            pdu[5] = (byte)(recordNum >> 8);
            pdu[6] = (byte)recordNum;
            pdu[7] = (byte)(words >> 8);
            pdu[8] = (byte)words;
            Array.Copy(data, offset, pdu, 9, length);
            return Request(slaveNum, pdu, pdu.Length, pdu.Length, ref err, false, waitAnswer) != null;
        }

        /// <summary>
        /// "4K" write: length bytes of data from offset to the file at a 32-bit address. If the
        /// slave reports them not written, err is DataNotFound.
        /// </summary>
        public bool WriteFileRecord_4K(int slaveNum, int fileNum, uint address, byte[] data, int offset, int length, ref ModBusError err)
        {
            return FileRecord4K(0x07, slaveNum, fileNum, address, data, offset, length, ref err);
        }

        /// <summary>
        /// "4K" check: whether the slave holds the same bytes there; if not, err is DataNotFound.
        /// </summary>
        public bool CheckFileRecordSingleRequest_4K(int slaveNum, int fileNum, uint address, byte[] data, int offset, int length, ref ModBusError err)
        {
            return FileRecord4K(0x08, slaveNum, fileNum, address, data, offset, length, ref err);
        }

        /// <summary>
        /// Request [15 FF sub file:2 address:4 length:2 data], reply [15 FF sub file:2 address:4
        /// length:2 status], status 0 = done / equal.
        /// </summary>
        bool FileRecord4K(byte sub, int slaveNum, int fileNum, uint address, byte[] data, int offset, int length, ref ModBusError err)
        {
            byte[] pdu = new byte[11 + length];
            pdu[0] = 0x15;
            pdu[1] = 0xFF;
            pdu[2] = sub;
            pdu[3] = (byte)(fileNum >> 8);
            pdu[4] = (byte)fileNum;
            for (int i = 0; i < 4; i++)
            {
                pdu[5 + i] = (byte)(address >> (24 - 8 * i));
            }
            pdu[9] = (byte)(length >> 8);
            pdu[10] = (byte)length;
            Array.Copy(data, offset, pdu, 11, length);
            byte[] reply = Request(slaveNum, pdu, 12, 11, ref err, false);
            if (reply != null && reply[11] != 0)
            {
                err = ModBusError.DataNotFound;
                ErrorMessage = (sub == 0x07) ? "Данные не записаны" : "Данные не совпадают";
                return false;
            }
            return reply != null;
        }

        static byte[] ReadPDU(bool inputRegs, ushort startAddr, ushort count)
        {
            return new byte[] { (byte)(inputRegs ? 0x04 : 0x03), (byte)(startAddr >> 8), (byte)startAddr, (byte)(count >> 8), (byte)count };
        }

        bool WriteRegisters(int slaveNum, ushort startAddr, ushort count, byte[] data, ref ModBusError err, bool linkErrors)
        {
            byte[] pdu;
            if (count == 1)
            {
                pdu = new byte[] { 0x06, (byte)(startAddr >> 8), (byte)startAddr, data[0], data[1] };
            }
            else
            {
                pdu = new byte[6 + 2 * count];
                pdu[0] = 0x10;
                pdu[1] = (byte)(startAddr >> 8);
                pdu[2] = (byte)startAddr;
                pdu[3] = (byte)(count >> 8);
                pdu[4] = (byte)count;
                pdu[5] = (byte)(2 * count);
                Array.Copy(data, 0, pdu, 6, 2 * count);
            }
            return Request(slaveNum, pdu, 5, 5, ref err, linkErrors) != null;
        }

        /// <summary>
        /// One request under the lock: the reply PDU if it is replyLength bytes long (any length
        /// if 0) and repeats the first echoLength bytes of the request; else null. err gets the
        /// failure, exchange failures (no reply, damaged reply) only if linkErrors is set, 0
        /// otherwise. A write is followed by the slave's DelayAfterWrite.
        /// </summary>
        byte[] Request(int slaveNum, byte[] pdu, int replyLength, int echoLength, ref ModBusError err, bool linkErrors, bool waitAnswer = true)
        {
            ModBusSlaveDevice slave = GetSlaveDeviceReferenceByNum(slaveNum);
            ModBusError e = ModBusError.NoError;
            byte[] reply = null;
            ErrorMessage = null;
            if (slave == null)
            {
                e = ModBusError.InvalidSlave;
                ErrorMessage = "Нет ведомого устройства номер " + slaveNum;
            }
            else
            {
                lock (ioLock)
                {
                    reply = Transaction(slave, pdu, waitAnswer, ref e);
                    if (reply != null && reply[0] == (pdu[0] | 0x80))
                    {
                        e = (ModBusError)reply[1];
                        ErrorMessage = string.Format("{0} (адрес {1}) ответил исключением {2}", slave.Name, slave.UnitID, e);
                        reply = null;
                    }
                    else if (reply != null && ((replyLength > 0 && reply.Length != replyLength) || !StartsWith(reply, pdu, echoLength)))
                    {
                        e = ModBusError.BadCRC;
                        counters.BadPackets++;
                        ErrorMessage = string.Format("{0} (адрес {1}): ответ не соответствует запросу", slave.Name, slave.UnitID);
                        reply = null;
                    }
                    if (pdu[0] == 0x06 || pdu[0] == 0x10 || pdu[0] == 0x15)
                        Thread.Sleep(slave.DelayAfterWrite);
                }
                OnStateChanged(ModBusMasterState.ScanNotResult, ErrorMessage);
            }
            err = (linkErrors || e < ModBusError.DeviceIsNotResponse || e > ModBusError.BadCRC) ? e : ModBusError.NoError;
            return reply;
        }

        static bool StartsWith(byte[] reply, byte[] pdu, int count)
        {
            for (int i = 0; i < count; i++)
            {
                if (i >= reply.Length || reply[i] != pdu[i])
                    return false;
            }
            return true;
        }

        protected void OnStateChanged(ModBusMasterState state, string message)
        {
            ConnectionStateChanged handler = ConnectionStateChangedEvent;
            if (handler != null)
                handler(this, new StateChangedEventArgs(state, counters.Copy(), message));
        }

        #endregion Methods

        #region Fields (4)

        List<ModBusSlaveDevice> slaves = new List<ModBusSlaveDevice>();

        /// <summary>
        /// Held for a whole request, so requests from several threads go one at a time.
        /// </summary>
        protected readonly object ioLock = new object();

        protected ModBusEventCounters counters = new ModBusEventCounters();

        /// <summary>
        /// Counts DoWork = false; a wait that sees it change stops.
        /// </summary>
        protected volatile int stopCount;

        #endregion Fields
    }
}
