using System;

namespace CALRATOR.ModBus.SPISC
{
    /// <summary>
    /// Одна запись архива SPi-Ex (часовая или суточная), 30 байт. The bytes are in memory order,
    /// low byte first, the fields in the order the archive table shows them: date and time
    /// (SPIConvert packed words), normal and working volume, mean temperature and pressure
    /// (IEEE 754 floats), fault flags, fault duration, hour of begin, record duration and a
    /// reserved word.
    /// </summary>
    internal class ArcSPi_SingleRecord
    {
        public ushort DateSPi;
        public ushort TimeSPi;
        public float GasVolumeNormal;
        public float GasVolumeWork;
        public float Tavr;
        public float Pavr;
        public ushort ErrorsFlags;
        public ushort ErrorsDuration;
        public ushort HourOfBegin;
        public ushort RecDuration;
        public ushort ReservedW1;

        /// <summary>
        /// Запись для поиска по дате: only DateSPi is set.
        /// </summary>
        public ArcSPi_SingleRecord(ushort dateSPi)
        {
            this.DateSPi = dateSPi;
        }

        public ArcSPi_SingleRecord(byte[] data)
            : this(data, 0)
        {
        }

        /// <summary>
        /// Reads the 30 bytes that start at offset.
        /// </summary>
        public ArcSPi_SingleRecord(byte[] data, int offset)
        {
            this.DateSPi = BitConverter.ToUInt16(data, offset);
            this.TimeSPi = BitConverter.ToUInt16(data, offset + 2);
            this.GasVolumeNormal = BitConverter.ToSingle(data, offset + 4);
            this.GasVolumeWork = BitConverter.ToSingle(data, offset + 8);
            this.Tavr = BitConverter.ToSingle(data, offset + 12);
            this.Pavr = BitConverter.ToSingle(data, offset + 16);
            this.ErrorsFlags = BitConverter.ToUInt16(data, offset + 20);
            this.ErrorsDuration = BitConverter.ToUInt16(data, offset + 22);
            this.HourOfBegin = BitConverter.ToUInt16(data, offset + 24);
            this.RecDuration = BitConverter.ToUInt16(data, offset + 26);
            this.ReservedW1 = BitConverter.ToUInt16(data, offset + 28);
        }

        /// <summary>
        /// Сравнение по дате.
        /// </summary>
        public static int ArcSPi_SingleRecord_ComparsionDate(ArcSPi_SingleRecord a, ArcSPi_SingleRecord b)
        {
            return a.DateSPi.CompareTo(b.DateSPi);
        }

        /// <summary>
        /// Сравнение по дате, а при равных датах - по времени.
        /// </summary>
        public static int ArcSPi_SingleRecord_ComparsionDateAndTime(ArcSPi_SingleRecord a, ArcSPi_SingleRecord b)
        {
            int res = a.DateSPi.CompareTo(b.DateSPi);
            return (res != 0) ? res : a.TimeSPi.CompareTo(b.TimeSPi);
        }
    }
}
