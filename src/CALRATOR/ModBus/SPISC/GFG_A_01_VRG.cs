using System;
using CALRATOR.ModBusAPI;

namespace CALRATOR.ModBus.SPISC
{
    /// <summary>
    /// GFG-A-01 flowmeter with a VRG. It has no register map, so it holds no
    /// variables; Form1 reads its archive through the two static methods below (request register
    /// 0x4035, windows 0x1000 / 0x2000 / 0x3000), on the TFG-2S scheme.
    /// </summary>
    [Serializable]
    class GFG_A_01_VRG : ModBusSlaveDevice
    {
        #region Constructors (1)

        public GFG_A_01_VRG()
            : base(1, "Расходомер GFG-A-01", 30, 1000, 1)
        {
        }

        #endregion Constructors

        #region static methods

        /// <summary>
        /// Выставить время на расходомере, с которого будет произведён поиск. The search block is
        /// the TFG-2S one without an archive number.
        /// </summary>
        /// <returns>null если успешно</returns>
        internal static string SetTimeOfSearchRecord(ModBusMasterDevice mdevref, DateTime time, ushort begAddr)
        {
            return Device_TFG2S_VRG_01.SetTimeOfSearchArcRecord(mdevref, time, begAddr);
        }

        /// <summary>
        /// Reads the archive record found by the last search from the window at begAddr. The
        /// fields follow the TFG-2S record layout, in the order Form1 shows them: address (3
        /// registers), working time and idle time (UInt32, 2 each), date (7), Vr, Vn, Vvost_r,
        /// Vvost_n, Vsum_r, Vsum_n (doubles, 4 each), Qr_sr, Qn_sr, Tsr, Psr, SumT, SumP, Ksg,
        /// Kper (floats, 2 each), fault code, cnt_has, cnt_NS, archive interval, record length,
        /// 13 time slots and a CRC: 73 registers. Retried once; null with errorStr set when both
        /// reads fail.
        /// </summary>
        internal static GFGA_ArchiveSingleRecord ReadSingleRecord(ModBusMasterDevice mdevref, out string errorStr, ushort begAddr)
        {
            GFGA_ArchiveSingleRecord oneRecord = new GFGA_ArchiveSingleRecord();
            errorStr = null;
            int recordLength = 3 + 2 + 2 + 7 + 6 * 4 + 8 * 2 + 5 + GFGA_ArchiveSingleRecord.C_TimeNSQuantity + 1;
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
                // Numbers over two or four registers in the VRG family's byte order, as in the
                // TFG-2S reader.
                ModBusBytesOrder bytesOrder = Device_TFG2S_VRG_01.bytesOrder;
                Convert8BytesBlock cv = default(Convert8BytesBlock);
                int offs = 0;

                oneRecord.Adr = (((uint)buf4Read[offs]) << 16) | (((uint)buf4Read[offs + 1]) << 8) | buf4Read[offs + 2];
                offs += 3;

                cv.LoadDataFromTwoModbusRegs(buf4Read, offs, bytesOrder);
                oneRecord.TimeWork = cv.DWord0;
                offs += 2;
                cv.LoadDataFromTwoModbusRegs(buf4Read, offs, bytesOrder);
                oneRecord.TimeUnwork = cv.DWord0;
                offs += 2;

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
                oneRecord.Qr_sr = cv.Float0;
                offs += 2;
                cv.LoadDataFromTwoModbusRegs(buf4Read, offs, bytesOrder);
                oneRecord.Qn_sr = cv.Float0;
                offs += 2;
                cv.LoadDataFromTwoModbusRegs(buf4Read, offs, bytesOrder);
                oneRecord.Tsr = cv.Float0;
                offs += 2;
                cv.LoadDataFromTwoModbusRegs(buf4Read, offs, bytesOrder);
                oneRecord.Psr = cv.Float0;
                offs += 2;
                cv.LoadDataFromTwoModbusRegs(buf4Read, offs, bytesOrder);
                oneRecord.SumT = cv.Float0;
                offs += 2;
                cv.LoadDataFromTwoModbusRegs(buf4Read, offs, bytesOrder);
                oneRecord.SumP = cv.Float0;
                offs += 2;
                cv.LoadDataFromTwoModbusRegs(buf4Read, offs, bytesOrder);
                oneRecord.Ksg = cv.Float0;
                offs += 2;
                cv.LoadDataFromTwoModbusRegs(buf4Read, offs, bytesOrder);
                oneRecord.Kper = cv.Float0;
                offs += 2;

                oneRecord.Kod_NS = buf4Read[offs++];
                oneRecord.cnt_has = buf4Read[offs++];
                oneRecord.cnt_NS = buf4Read[offs++];
                oneRecord.dTimeArchive = buf4Read[offs++];
                oneRecord.lengthRecArchive = buf4Read[offs++];

                for (int i = 0; i < GFGA_ArchiveSingleRecord.C_TimeNSQuantity; i++, offs++)
                {
                    oneRecord.timeNS[i] = buf4Read[offs];
                }
                oneRecord.CRC16 = buf4Read[offs];
            }
            return oneRecord;
        }

        #endregion static methods
    }
}
