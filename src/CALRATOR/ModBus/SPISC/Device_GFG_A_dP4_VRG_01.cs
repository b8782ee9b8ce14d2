using System;
using CALRATOR.ModBusAPI;

namespace CALRATOR.ModBus.SPISC
{
    /// <summary>
    /// GFG-A dP4 flowmeter with a VRG. It has no register map, so it holds no
    /// variables; Form1 reaches it through the static archive and journal readers below, which
    /// follow the TFG-2S scheme (Device_TFG2S_VRG_01): a search block written at the request
    /// register, then one record read from the window 0x1000 / 0x2000 / 0x3000, and journal
    /// events read one by one from 0x6000. GFG_A_03_VRG and the SPI-Grand 102 are read through
    /// ReadSingleArcRecord as well.
    /// </summary>
    [Serializable]
    class Device_GFG_A_dP4_VRG_01 : ModBusSlaveDevice
    {
        #region Constructors (1)

        public Device_GFG_A_dP4_VRG_01()
            : base(1, "Расходомер GFG-A dP4", 30, 1000, 1)
        {
        }

        #endregion Constructors

        #region static methods

        /// <summary>
        /// Выставить время на расходомере, с которого будет произведён поиск (блок поиска
        /// предваряется номером архива). Same block as Device_TFG2S_VRG_01.
        /// </summary>
        /// <returns>null если успешно</returns>
        internal static string SetTimeOfSearchArcRecord(ModBusMasterDevice mdevref, DateTime time, ushort begAddr, ushort arcNumber)
        {
            return Device_TFG2S_VRG_01.SetTimeOfSearchArcRecord(mdevref, time, begAddr, arcNumber);
        }

        /// <summary>
        /// Выставить время поиска без номера архива. Same block as Device_TFG2S_VRG_01.
        /// </summary>
        /// <returns>null если успешно</returns>
        internal static string SetTimeOfSearchArcRecord(ModBusMasterDevice mdevref, DateTime time, ushort begAddr)
        {
            return Device_TFG2S_VRG_01.SetTimeOfSearchArcRecord(mdevref, time, begAddr);
        }

        /// <summary>
        /// Reads the archive record found by the last search from the window at begAddr. The
        /// record is the TFG-2S one with the working-condition volumes, Ksg and Kper added, in the
        /// order Form1 shows the fields: address (3 registers), date (7), Vr, Vn, Vvost_r,
        /// Vvost_n, Vsum_r, Vsum_n (doubles, 4 each), Tsr, Psr, Ksg, Kper (floats, 2 each),
        /// fault code, counter, 13 time slots and a CRC: 58 registers. Retried once; null with
        /// errorStr set when both reads fail.
        /// </summary>
        internal static ArchiveSingleRecord ReadSingleArcRecord(ModBusMasterDevice mdevref, out string errorStr, ushort begAddr)
        {
            ArchiveSingleRecord oneRecord = new ArchiveSingleRecord();
            errorStr = null;
            int recordLength = 3 + 7 + 6 * 4 + 4 * 2 + 1 + 1 + ArchiveSingleRecord.C_TimeNSQuantity + 1;
            ushort[] buf4Read = new ushort[recordLength];
            ModBusError err = default(ModBusError);
            bool ok = mdevref.ReadRegVariables(0, false, begAddr, (ushort)buf4Read.Length, ref err, buf4Read);
            if (!ok)
            {
                ok = mdevref.ReadRegVariables(0, false, begAddr, (ushort)buf4Read.Length, ref err, buf4Read);
            }
            if (!ok)
            {
                oneRecord = null;
                errorStr = err.ToString();
            }
            else
            {
                // Doubles and floats in the VRG family's byte order, as in the TFG-2S reader.
                ModBusBytesOrder bytesOrder = Device_TFG2S_VRG_01.bytesOrder;
                Convert8BytesBlock cv = default(Convert8BytesBlock);
                int offs = 0;

                oneRecord.Adr = (((uint)buf4Read[offs]) << 16) | (((uint)buf4Read[offs + 1]) << 8) | buf4Read[offs + 2];
                offs += 3;

                oneRecord.RecordDate = Device_TFG2S_VRG_01.GetDateTimeFrom_TDateTime(buf4Read, offs);
                offs += 7;

                cv.LoadDataFromFourModbusRegs(buf4Read, offs, bytesOrder);
                oneRecord.Vr = cv.Double0;
                offs += 4;
                cv.LoadDataFromFourModbusRegs(buf4Read, offs, bytesOrder);
                oneRecord.Vn = cv.Double0;
                offs += 4;
                cv.LoadDataFromFourModbusRegs(buf4Read, offs, bytesOrder);
                oneRecord.Vvost_r = cv.Double0;
                offs += 4;
                cv.LoadDataFromFourModbusRegs(buf4Read, offs, bytesOrder);
                oneRecord.Vvost_n = cv.Double0;
                offs += 4;
                cv.LoadDataFromFourModbusRegs(buf4Read, offs, bytesOrder);
                oneRecord.Vsum_r = cv.Double0;
                offs += 4;
                cv.LoadDataFromFourModbusRegs(buf4Read, offs, bytesOrder);
                oneRecord.Vsum_n = cv.Double0;
                offs += 4;

                cv.LoadDataFromTwoModbusRegs(buf4Read, offs, bytesOrder);
                oneRecord.Tsr = cv.Float0;
                offs += 2;
                cv.LoadDataFromTwoModbusRegs(buf4Read, offs, bytesOrder);
                oneRecord.Psr = cv.Float0;
                offs += 2;
                cv.LoadDataFromTwoModbusRegs(buf4Read, offs, bytesOrder);
                oneRecord.Ksg = cv.Float0;
                offs += 2;
                cv.LoadDataFromTwoModbusRegs(buf4Read, offs, bytesOrder);
                oneRecord.Kper = cv.Float0;
                offs += 2;

                oneRecord.Kod_NS = buf4Read[offs++];
                oneRecord.cnt_has = buf4Read[offs++];

                for (int i = 0; i < ArchiveSingleRecord.C_TimeNSQuantity; i++, offs++)
                {
                    oneRecord.timeNS[i] = buf4Read[offs];
                }
                oneRecord.CRC16 = buf4Read[offs];
            }
            return oneRecord;
        }

        /// <summary>
        /// Reads the next journal event from the window at begAddr (0x6000). The event record has
        /// the TFG-2S layout of 19 registers, so it is read by Device_TFG2S_VRG_01 and handed on as
        /// this device's record type; null with errorStr set after two failed reads.
        /// </summary>
        internal static EventSingleRecord ReadSingleJournalRecord(ModBusMasterDevice mdevref, out string errorStr, ushort begAddr)
        {
            Device_TFG2S_VRG_01.EventSingleRecord read = Device_TFG2S_VRG_01.ReadSingleJournalRecord(mdevref, out errorStr, begAddr);
            if (read == null)
            {
                return null;
            }
            EventSingleRecord oneRecord = new EventSingleRecord();
            oneRecord.EventTS = read.EventTS;
            oneRecord.EventNumber = read.EventNumber;
            oneRecord.EventID = read.EventID;
            oneRecord.ParamDataTypeID = read.ParamDataTypeID;
            oneRecord.ParamID = read.ParamID;
            oneRecord.BytesCount = read.BytesCount;
            oneRecord.DataRAW = read.DataRAW;
            oneRecord.Data = read.Data;
            oneRecord.Access = read.Access;
            oneRecord.CRC16 = read.CRC16;
            return oneRecord;
        }

        #endregion static methods

        #region Nested Types (2)

        /// <summary>
        /// One decoded archive record as read by ReadSingleArcRecord: the TFG-2S record plus the
        /// volumes at working conditions and the two coefficients.
        /// </summary>
        internal class ArchiveSingleRecord : Device_TFG2S_VRG_01.ArchiveSingleRecord
        {
            public double Vr;
            public double Vvost_r;
            public double Vsum_r;
            public float Ksg;
            public float Kper;
        }

        /// <summary>
        /// One decoded event-journal record as read by ReadSingleJournalRecord; the fields are the
        /// TFG-2S ones.
        /// </summary>
        internal class EventSingleRecord : Device_TFG2S_VRG_01.EventSingleRecord
        {
        }

        #endregion Nested Types
    }
}
