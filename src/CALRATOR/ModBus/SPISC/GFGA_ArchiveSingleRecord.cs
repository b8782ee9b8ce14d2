using System;

namespace CALRATOR.ModBus.SPISC
{
    /// <summary>
    /// One decoded GFG-A-01 archive record as read by GFG_A_01_VRG.ReadSingleRecord. timeNS
    /// always has C_TimeNSQuantity entries; the last one is the total fault time in seconds.
    /// </summary>
    internal class GFGA_ArchiveSingleRecord
    {
        /// <summary>
        /// 12 fault-time slots and their total, as in the TFG-2S record.
        /// </summary>
        public const int C_TimeNSQuantity = 13;

        public uint Adr;
        public uint TimeWork;
        public uint TimeUnwork;
        public DateTime RecordDate;
        public double Vr;
        public double Vn;
        public double Vvost_r;
        public double Vvost_n;
        public double Vsum_r;
        public double Vsum_n;
        public float Qr_sr;
        public float Qn_sr;
        public float Tsr;
        public float Psr;
        public float SumT;
        public float SumP;
        public float Ksg;
        public float Kper;
        public ushort Kod_NS;
        public ushort cnt_has;
        public ushort cnt_NS;
        public ushort dTimeArchive;
        public ushort lengthRecArchive;
        public ushort CRC16;
        public ushort[] timeNS = new ushort[C_TimeNSQuantity];
    }
}
