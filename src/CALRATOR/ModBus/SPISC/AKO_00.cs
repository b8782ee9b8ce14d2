using System;
using CALRATOR.ModBusAPI;

namespace CALRATOR.ModBus.SPISC
{
    /// <summary>
    /// КО (AKO-00). Its only registers are the device clock: Form1 writes
    /// seven registers at 0x4159 (seconds, minutes, hours, 0, day, month, year minus 2000) and
    /// looks the same seven up in the variable list, so the map holds just those. Its static
    /// journal helpers serve the whole VRG family (TFG-2S, GFG-A dP4): the event pointer is
    /// written with SetNumberOfEventRecord and the summary block at 0x7000 is read with
    /// ReadSummaryJournalInfo.
    /// </summary>
    [Serializable]
    class AKO_00 : ModBusSlaveDevice
    {
        #region Constructors (1)

        public AKO_00()
            : base(1, "КО AKO-00", 30, 1000, 1)
        {
            ColorPicker colorPicker = new ColorPicker();
            #region Время по прибору
            // Seven UInt16 holding registers in the order button12 writes them.
            ushort wBeg = 0x4159;
            int begIndx = variablesList.Count;
            variablesList.Add(new ModBusVariableUInt16("Время: секунды", wBeg++, ModBusMemSegment.Holding, false, false));
            variablesList.Add(new ModBusVariableUInt16("Время: минуты", wBeg++, ModBusMemSegment.Holding, false, false));
            variablesList.Add(new ModBusVariableUInt16("Время: часы", wBeg++, ModBusMemSegment.Holding, false, false));
            variablesList.Add(new ModBusVariableUInt16("Время: не используется", wBeg++, ModBusMemSegment.Holding, false, false));
            variablesList.Add(new ModBusVariableUInt16("Дата: день", wBeg++, ModBusMemSegment.Holding, false, false));
            variablesList.Add(new ModBusVariableUInt16("Дата: месяц", wBeg++, ModBusMemSegment.Holding, false, false));
            variablesList.Add(new ModBusVariableUInt16("Дата: год - 2000", wBeg++, ModBusMemSegment.Holding, false, false));
            int endIndx = variablesList.Count;
            MakeNewGroupAndAddToBuf(begIndx, endIndx, colorPicker.GetNextColor(), "Время по прибору");
            #endregion
        }

        #endregion Constructors

        #region static methods

        /// <summary>
        /// Выставить номер события, с которого будет читаться журнал. The number is written to
        /// two registers at begAddr as the family's UInt32 variables hold it (byte order of
        /// Device_TFG2S_VRG_01), and the device then serves that event and the following ones at
        /// 0x6000. A failed write is retried once.
        /// </summary>
        /// <returns>null если успешно</returns>
        internal static string SetNumberOfEventRecord(ModBusMasterDevice mdevref, uint eventNumber, ushort begAddr)
        {
            string error = null;
            ModBusVariable number = new ModBusVariableUInt32("Номер события", begAddr, ModBusMemSegment.Holding, Device_TFG2S_VRG_01.bytesOrder, false, false);
            number.StringValue = eventNumber.ToString();
            byte[] pdu = new byte[4];
            number.WriteValueToPDUData(pdu, 0);
            ushort[] regs = new ushort[] {
                (ushort)((pdu[0] << 8) | pdu[1]),
                (ushort)((pdu[2] << 8) | pdu[3])
            };
            ModBusError to_err = default(ModBusError);
            if (!mdevref.WriteRegVariables(0, begAddr, (ushort)regs.Length, regs, ref to_err))
            {
                if (!mdevref.WriteRegVariables(0, begAddr, (ushort)regs.Length, regs, ref to_err))
                {
                    error = to_err.ToString();
                }
            }
            return error;
        }

        /// <summary>
        /// Reads the "Состояние архива событий" block at begAddr (0x7000). The TFG-2S map gives
        /// the block as three two-register values and two seven-register dates (its notes call the
        /// second and third values the record length and the device version); they are taken here
        /// in the order the journal tab shows them: first address, last address, number of events
        /// (UInt32 in the family's byte order), date of the first and of the last event. 20 registers, retried once;
        /// null with errorStr set when both reads fail.
        /// </summary>
        internal static SummaryJournalInfo ReadSummaryJournalInfo(ModBusMasterDevice mdevref, out string errorStr, ushort begAddr)
        {
            SummaryJournalInfo info = null;
            errorStr = null;
            ushort[] buf4Read = new ushort[2 + 2 + 2 + 7 + 7];
            ModBusError err = default(ModBusError);
            bool ok = mdevref.ReadRegVariables(0, false, begAddr, (ushort)buf4Read.Length, ref err, buf4Read);
            if (!ok)
            {
                ok = mdevref.ReadRegVariables(0, false, begAddr, (ushort)buf4Read.Length, ref err, buf4Read);
            }
            if (!ok)
            {
                errorStr = err.ToString();
            }
            else
            {
                Convert8BytesBlock cv = default(Convert8BytesBlock);
                info = new SummaryJournalInfo();
                cv.LoadDataFromTwoModbusRegs(buf4Read, 0, Device_TFG2S_VRG_01.bytesOrder);
                info.BeginAddress = cv.DWord0;
                cv.LoadDataFromTwoModbusRegs(buf4Read, 2, Device_TFG2S_VRG_01.bytesOrder);
                info.EndAddress = cv.DWord0;
                cv.LoadDataFromTwoModbusRegs(buf4Read, 4, Device_TFG2S_VRG_01.bytesOrder);
                info.EventsQuantity = cv.DWord0;
                info.BeginTDT = Device_TFG2S_VRG_01.GetDateTimeFrom_TDateTime(buf4Read, 6);
                info.EndTDT = Device_TFG2S_VRG_01.GetDateTimeFrom_TDateTime(buf4Read, 13);
            }
            return info;
        }

        #endregion static methods

        #region Nested Types (1)

        /// <summary>
        /// Состояние архива событий. A date that does not decode is DateTime.MinValue.
        /// </summary>
        internal class SummaryJournalInfo
        {
            public uint BeginAddress;
            public uint EndAddress;
            public uint EventsQuantity;
            public DateTime BeginTDT;
            public DateTime EndTDT;
        }

        #endregion Nested Types
    }
}
