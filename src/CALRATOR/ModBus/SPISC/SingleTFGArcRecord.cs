using System;
using CALRATOR.ModBusAPI;

namespace CALRATOR.ModBus.SPISC
{
    /// <summary>
    /// Одна запись архива расходомера TFG-S, прочитанная через конвертер (старый протокол
    /// SC_POST), laid out as in ModBusSlaveDeviceTFG_S_Conv: flow, temperature and pressure
    /// (floats, two registers each, in that map's byte order), then for an hour one register with
    /// the fault code in the high byte and the fault time in the low byte; the day record has the
    /// restored flow (float) and then the fault time (one register) instead.
    /// </summary>
    internal class SingleTFGArcRecord
    {
        /// <summary>Час записи (1..24), -1 для суточной записи</summary>
        public int Hour;
        public float Flow;
        public float Temperature;
        public float Pressure;
        public ushort NSCode;
        public ushort NSTime;

        public SingleTFGArcRecord(ushort[] regs, int offset, int hour)
        {
            ModBusBytesOrder order = ModBusBytesOrder.BigEndian;
            Convert8BytesBlock cv = default(Convert8BytesBlock);
            this.Hour = hour;
            cv.LoadDataFromTwoModbusRegs(regs, offset, order);
            this.Flow = cv.Float0;
            cv.LoadDataFromTwoModbusRegs(regs, offset + 2, order);
            this.Temperature = cv.Float0;
            cv.LoadDataFromTwoModbusRegs(regs, offset + 4, order);
            this.Pressure = cv.Float0;
            if (hour < 0)
            {
                this.NSTime = regs[offset + 8];
            }
            else
            {
                this.NSCode = (ushort)(regs[offset + 6] >> 8);
                this.NSTime = (ushort)(regs[offset + 6] & 0xFF);
            }
        }
    }
}
