using System;

namespace CALRATOR.ModBus.SPISC
{
    /// <summary>
    /// Заголовок секции ПЗУ SPi-Ex: the 8 bytes that follow the 2-byte CRC of a section. Byte 0
    /// is the section type, byte 1 is not used, then three 16-bit values, low byte first (as the
    /// section address table): the number of records written, the number of the first record
    /// and the size of one record in bytes.
    /// </summary>
    internal class ArcSPi_SectionHeader
    {
        public SectionTypes SectionType;
        public int WritePointer;
        public int BeginRecordNumber;
        public int SingleRecordSize;

        public void LoadFromBytes(byte[] data, int offset)
        {
            this.SectionType = (SectionTypes)data[offset];
            this.WritePointer = BitConverter.ToUInt16(data, offset + 2);
            this.BeginRecordNumber = BitConverter.ToUInt16(data, offset + 4);
            this.SingleRecordSize = BitConverter.ToUInt16(data, offset + 6);
        }
    }
}
