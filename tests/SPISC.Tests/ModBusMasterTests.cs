/*
 * Tests the RTU Modbus master and its variable types against an in-process serial device, a
 * StandIn built from the text map Tfg2sData. Each job test opens the master through Open, which
 * connects it and adds one slave device at index 0, then runs reads, writes or slave reports and
 * checks the returned data, error codes, raised state events or the device's register state. The
 * remaining tests need no port: they check CRC, register byte orders, string formatting and
 * parsing, BCD and date decoding, and input rejection that leaves the old value in place.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO.Ports;
using System.Threading;
using CALRATOR.ModBus.SPISC;
using CALRATOR.ModBusAPI;
using Xunit;

namespace SPISC.Tests
{
    /// <summary>
    /// The Modbus library (CALRATOR.ModBusAPI): the RTU master against the device stand-in with
    /// the TFG-2S map, then CRC, byte orders and value parsing.
    /// </summary>
    public class ModBusMasterTests
    {
        /// <summary>
        /// TFG-2S at unit 1: live values (IR 0x5000..) and settings (HR 0x4000..0x4075), values in
        /// the map's byte order (DCBA), and the slave report.
        /// </summary>
        internal const string Tfg2sData = @"
unit = 1
order = DCBA
ir 0x5000..0x501B = 0
ir 0x5000 = f32:12.5 f32:2
ir 0x5018 = u32:0x12345678
hr 0x4000..0x4075 = 0
hr 0x4000 = 10
report = 18 31 00 00 00 01 23 45 FF 54 46 47 2D 32 53 00 24 01 00 02 05 00
";

        /// <summary>
        /// Connects at 9600 baud with no parity and one stop bit, failing the test with the
        /// master's ErrorMessage if Connect does not succeed. The one device added becomes slave
        /// index 0, the first argument of the master calls below. When a list is given, every state
        /// event is appended to it under a lock on that list.
        /// </summary>
        static ModBusMasterDeviceRTU Open(StandIn s, ModBusSlaveDevice dev, List<StateChangedEventArgs> events = null)
        {
            ModBusMasterDeviceRTU m = new ModBusMasterDeviceRTU();
            if (events != null)
                m.ConnectionStateChangedEvent += (o, e) => { lock (events) events.Add(e); };
            m.PortSettings = new SerialPortIOSettings(s.PortName, 9600, Parity.None, StopBits.One);
            Assert.True(m.Connect(), m.ErrorMessage);
            m.AddSlaveDevice(dev);
            return m;
        }

        #region Jobs through the master

        [Fact]
        public void ConnectAndReportSlaveId()
        {
            using (StandIn s = new StandIn(Tfg2sData))
            {
                List<StateChangedEventArgs> events = new List<StateChangedEventArgs>();
                ModBusMasterDeviceRTU m = Open(s, new Device_TFG2S_VRG_01(), events);
                Assert.True(m.IsConnected);
                Assert.Equal(ModBusMasterState.Connected, events[0].TypeOfAction);

                // Form1.ValuesAndReports.cs: ref form, the parser skips the byte count.
                byte[] data = null;
                ModBusError err = ModBusError.NoError;
                Assert.True(m.ReportSlaveID(0, ref data, ref err));
                // The reply starts with its byte count, so the parser is given an offset of 1 and
                // a length one shorter.
                Assert.Equal(0x16, data[0]);
                ModbusCmdx11_Parser p = new ModbusCmdx11_Parser();
                p.LoadAndParseData(data, 1, data.Length - 1);
                Assert.Equal("TFG-2S", p.DeviceIdentificator);
                Assert.Equal("1.0", p.FirmwareVer);
                // Form1.PortAndVariables.cs: out form gives the same bytes.
                byte[] rep;
                Assert.True(m.ReportSlaveID(0, out rep, out err));
                // Both overloads must produce identical bytes, including the leading count.
                Assert.Equal(data, rep);

                m.Disconnect();
                Assert.False(m.IsConnected);
                Assert.Equal(ModBusMasterState.Disconnected, events[events.Count - 1].TypeOfAction);
            }
        }

        [Fact]
        public void WriteVariable()
        {
            using (StandIn s = new StandIn(Tfg2sData))
            {
                Device_TFG2S_VRG_01 dev = new Device_TFG2S_VRG_01();
                ModBusMasterDeviceRTU m = Open(s, dev);
                ModBusError err = ModBusError.NoError;
                // One register (FC 06), as FormWriteVariables does it.
                dev.GetVariableReference(14).StringValue = "17";
                // The map starts hr 0x4000 at 10; "17" is written as decimal 17, which the device
                // state shows as 0x0011.
                Assert.True(m.WriteVariableValue(0, 14, ref err));
                Assert.Contains("hr 0x4000 = 0x0011", s.State());

            }
        }

        [Fact]
        public void NoAnswerAndExceptionReply()
        {
            using (StandIn s = new StandIn(Tfg2sData))
            {
                List<StateChangedEventArgs> events = new List<StateChangedEventArgs>();
                Device_TFG2S_VRG_01 dev = new Device_TFG2S_VRG_01();
                ModBusMasterDeviceRTU m = Open(s, dev, events);
                ushort[] buf = new ushort[10];
                ModBusError err = ModBusError.NoError;
                // An address the slave does not hold: exception 02, retrying is pointless.
                Assert.False(m.ReadRegVariables(0, false, 0x9000, 2, ref err, buf));
                Assert.Equal(ModBusError.ExceptionIllegalDataAddress, err);

                // Nobody at unit 7: register level gives false with 0 ("нет ответа"), the
                // variable level the reason, shown as "НЕТ ОТВЕТА" by Form1.PortAndVariables.cs.
                dev.UnitID = 7;
                dev.ResponseTimeOut = 300;
                // At the register level a missing reply is a false result with err left at
                // NoError; the reason is only in ErrorMessage.
                Assert.False(m.WriteRegVariables(0, 0x4000, 1, buf, ref err));
                Assert.Equal(ModBusError.NoError, err);
                Assert.False(string.IsNullOrEmpty(m.ErrorMessage));
                ModBusError mbError;
                Assert.False(m.ReadVariableValue(0, 14, out mbError));
                Assert.Equal(ModBusError.DeviceIsNotResponse, mbError);
                StateChangedEventArgs last = events[events.Count - 1];
                Assert.Equal(ModBusMasterState.ScanNotResult, last.TypeOfAction);
                // The counters are cumulative: the 0x9000 read got an exception reply, while the
                // write and the variable read at unit 7 got nothing, so 3 were sent and 2 lost.
                Assert.Equal(2, last.EventCounters.LostPackets);
                Assert.Equal(3, last.EventCounters.SendedPackets);
                // Only index 0 was added, so index 1 is rejected as an invalid slave.
                Assert.False(m.ReadRegVariables(1, false, 0x4000, 1, ref err, buf));
                Assert.Equal(ModBusError.InvalidSlave, err);
            }
        }

        [Fact]
        public void DoWorkFalseStopsTheWaitButNotLaterRequests()
        {
            using (StandIn s = new StandIn(Tfg2sData))
            {
                Device_TFG2S_VRG_01 dev = new Device_TFG2S_VRG_01();
                ModBusMasterDeviceRTU m = Open(s, dev);
                dev.UnitID = 7;
                // A 20-second timeout makes the read at the absent unit 7 wait far longer than the
                // test allows unless DoWork cuts it short.
                dev.ResponseTimeOut = 20000;
                bool ok = true;
                Thread t = new Thread(() => { ModBusError e = 0; ok = m.ReadRegVariables(0, false, 0x4000, 1, ref e, new ushort[1]); });
                Stopwatch sw = Stopwatch.StartNew();
                t.Start();
                Thread.Sleep(300);
                // Clearing DoWork while the read is waiting must end it within the 3-second join
                // and the 5-second overall limit, with a false result.
                m.DoWork = false;
                Assert.True(t.Join(3000));
                Assert.False(ok);
                Assert.True(sw.ElapsedMilliseconds < 5000);
                // The archive readers never set DoWork again: their requests still run.
                dev.UnitID = 1;
                ModBusError err = 0;
                // DoWork stays false here, yet this read at unit 1 still succeeds, so the flag
                // only breaks off the wait already in progress.
                Assert.True(m.ReadRegVariables(0, false, 0x4000, 1, ref err, new ushort[1]));
            }
        }

        [Fact]
        public void PreambleAndDebugFrames()
        {
            using (StandIn s = new StandIn(Tfg2sData))
            {
                List<StateChangedEventArgs> events = new List<StateChangedEventArgs>();
                ModBusMasterDeviceRTU m = Open(s, new Device_TFG2S_VRG_01(), events);
                // A preamble byte and delay are set while DebugMode makes each sent and received
                // frame show up as a PacketSendedSuccessed event.
                m.PacketPreambleS = 0x55;
                m.PacketPreambleDelayMS = 10;
                m.DebugMode = true;
                ushort[] buf = new ushort[1];
                ModBusError err = 0;
                Assert.True(m.ReadRegVariables(0, false, 0x4000, 1, ref err, buf));
                Assert.Equal(10, buf[0]);
                List<string> frames = events.FindAll(e => e.TypeOfAction == ModBusMasterState.PacketSendedSuccessed).ConvertAll(e => e.Message);
                // The logged request begins at the unit byte, so the 0x55 preamble is not part of
                // the logged text. The CRC 0xCA91 is sent low byte first as 91-CA, and the reply
                // carries 0x000A, the 10 set for hr 0x4000 in the map.
                Assert.Equal(new[] { "=> 01-03-40-00-00-01-91-CA", "<= 01-03-02-00-0A-38-43" }, frames);
            }
        }

        [Fact]
        public void SettingsStringKeepsTheDevice()
        {
            Device_TFG2S_VRG_01 dev = new Device_TFG2S_VRG_01();
            dev.GetVariableReference(14).StringValue = "5";
            string text;
            ObjToStr.SerializeToString(dev, out text);
            Device_TFG2S_VRG_01 back = ObjToStr.DeserializeFromString(text) as Device_TFG2S_VRG_01;
            Assert.Equal(dev.GetVariablesIList().Count, back.GetVariablesIList().Count);
            Assert.Equal("5", back.GetVariableReference(14).StringValue);
            // Assert.Same checks identity: after deserialization the group's first variable is the
            // same object as variable 14, not an equal copy.
            Assert.Same(back.GetVariableReference(14), back.GetGroupByVariableRef(back.GetVariableReference(14)).Variables[0]);
            // Form1.Startup.cs asks for a name that is no saved device: null, then a new device.
            Assert.Null(ObjToStr.DeserializeFromString("TFG-2S_ВРГ_01"));
        }

        #endregion

        #region CRC, byte orders, values

        [Fact]
        public void Crc16OverCountBytesFromOffset()
        {
            byte[] frame = { 0xAA, 0xBB, 0x01, 0x03, 0x40, 0x00, 0x00, 0x01 };
            // Archive_SPi_EX_full.cs: (buffer, count, offset).
            Assert.Equal(0xCA91, ModBusMasterDeviceRTU.CalculateRxTxBufferCRC16(frame, 6, 2));
        }

        /// <summary>
        /// 1.5f is 0x3FC00000. BigEndian gives registers 3FC0, 0000; CD_AB swaps the two words to
        /// 0000, 3FC0; DCBA reverses all four bytes, 00 00 C0 3F, giving 0000, C03F.
        /// </summary>
        [Theory]
        [InlineData(ModBusBytesOrder.BigEndian, 0x3FC0, 0x0000)]
        [InlineData(ModBusBytesOrder.CD_AB, 0x0000, 0x3FC0)]
        [InlineData(ModBusBytesOrder.DCBA, 0x0000, 0xC03F)]
        public void ByteOrders(ModBusBytesOrder order, int reg0, int reg1)
        {
            Convert8BytesBlock cv = new Convert8BytesBlock();
            // The leading 7 is padding, so the float is read from index 1, which checks that the
            // offset is honoured.
            cv.LoadDataFromTwoModbusRegs(new ushort[] { 7, (ushort)reg0, (ushort)reg1 }, 1, order);
            Assert.Equal(1.5f, cv.Float0);
            // A variable of the same order writes the same registers.
            ModBusVariableFloat32 v = new ModBusVariableFloat32("f", 0, ModBusMemSegment.Holding, order, false);
            v.StringValue = 1.5f.ToString();
            byte[] pdu = new byte[4];
            v.WriteValueToPDUData(pdu, 0);
            // Each register goes into the PDU high byte first, so the expected bytes are built
            // from reg0 and reg1 by shifting.
            Assert.Equal(new byte[] { (byte)(reg0 >> 8), (byte)reg0, (byte)(reg1 >> 8), (byte)reg1 }, pdu);
        }

        [Fact]
        public void StringValueFormatsAndParses()
        {
            ModBusVariableUInt16 u16 = new ModBusVariableUInt16("u", 0, ModBusMemSegment.Holding, false, false);
            u16.StringValue = "65535";
            u16.ShowHex = true;
            Assert.Equal("0xFFFF", u16.StringValue);
            // With ShowHex on, input is read as hex, so "1f" becomes 31, which shows as decimal
            // once ShowHex is turned off.
            u16.StringValue = "1f";
            u16.ShowHex = false;
            Assert.Equal("31", u16.StringValue);
            ModBusVariableInt32 i32 = new ModBusVariableInt32("i", 0, ModBusMemSegment.Holding, ModBusBytesOrder.BigEndian, false);
            i32.StringValue = "-2";
            byte[] pdu = new byte[4];
            i32.WriteValueToPDUData(pdu, 0);
            // -2 as a big-endian 32-bit two's complement value is FF FF FF FE.
            Assert.Equal(new byte[] { 0xFF, 0xFF, 0xFF, 0xFE }, pdu);
            Assert.Equal("-2", i32.StringValue);
            ModBusVariableUInt64 bcd = new ModBusVariableUInt64("b", 0, ModBusMemSegment.Holding, ModBusBytesOrder.CD_AB, true);
            bcd.IsBCD = true;
            bcd.SetValueFromPDUData(new byte[] { 0x56, 0x78, 0x12, 0x34, 0, 0, 0, 0 }, 0);
            // CD_AB swaps the words 5678 and 1234 back to 1234 5678; with IsBCD each nibble is one
            // decimal digit, giving "12345678".
            Assert.Equal("12345678", bcd.StringValue);
            // Two Byte views of one register keep each other's byte in a group write.
            ModBusVariableByte hi = new ModBusVariableByte("h", 0, ModBusMemSegment.Holding, true, false);
            ModBusVariableByte lo = new ModBusVariableByte("l", 0, ModBusMemSegment.Holding, false, false);
            hi.StringValue = "1";
            lo.StringValue = "2";
            byte[] reg = new byte[2];
            // hi writes byte 0 and lo byte 1 of the same register; the second write must not clear
            // the first, so the buffer ends as 1, 2.
            hi.WriteValueToPDUData(reg, 0);
            lo.WriteValueToPDUData(reg, 0);
            Assert.Equal(new byte[] { 1, 2 }, reg);
            ModBusVariableTelefonAKO_00 tel = new ModBusVariableTelefonAKO_00("t", 0, ModBusMemSegment.Holding, false);
            tel.StringValue = "пароль";
            Assert.Equal("пароль", tel.StringValue);
            ModBusVariableDateAKO_00 date = new ModBusVariableDateAKO_00("d", 0, ModBusMemSegment.Holding, ModBusDateTimeViewMode.Full, false);
            date.SetValueFromPDUData(new byte[] { 0, 5, 0, 30, 0, 14, 0, 0, 0, 9, 0, 3, 0, 24 }, 0);
            // The seven registers hold 5, 30, 14, 0, 9, 3, 24; the expected string takes seconds,
            // minutes and hours from the first three, and day, month and a two-digit year from the
            // last three, giving 09.03.2024_14:30:05.
            Assert.Equal("09.03.2024_14:30:05", date.StringValue);
        }

        [Fact]
        public void StringValueRefusesBadInputAndKeepsTheValue()
        {
            ModBusVariableUInt16 u16 = new ModBusVariableUInt16("u", 0, ModBusMemSegment.Holding, false, false);
            u16.StringValue = "7";
            // 70000 exceeds the 16-bit range; both rejected inputs throw FormatException and leave
            // the stored 7 untouched.
            Assert.Throws<FormatException>(() => u16.StringValue = "70000");
            Assert.Throws<FormatException>(() => u16.StringValue = "abc");
            Assert.Equal("7", u16.StringValue);
            ModBusVariableFloat32 f = new ModBusVariableFloat32("f", 0, ModBusMemSegment.Holding, ModBusBytesOrder.BigEndian, false);
            Assert.Throws<FormatException>(() => f.StringValue = "1x");
            ModBusVariableUInt32 bcd = new ModBusVariableUInt32("b", 0, ModBusMemSegment.Holding, ModBusBytesOrder.BigEndian, false);
            bcd.IsBCD = true;
            // A BCD value takes only decimal digits, so "12A4" is refused.
            Assert.Throws<FormatException>(() => bcd.StringValue = "12A4");
            ModBusVariableTelefonAKO_00 tel = new ModBusVariableTelefonAKO_00("t", 0, ModBusMemSegment.Holding, false);
            // A 20-character value is refused for this telephone field.
            Assert.Throws<FormatException>(() => tel.StringValue = new string('1', 20));
            ModBusVariableDateAKO_00 date = new ModBusVariableDateAKO_00("d", 0, ModBusMemSegment.Holding, ModBusDateTimeViewMode.Full, false);
            // February has no 31st day, so the date is refused.
            Assert.Throws<FormatException>(() => date.StringValue = "31.02.2024 10:00:00");
        }

        #endregion
    }
}
