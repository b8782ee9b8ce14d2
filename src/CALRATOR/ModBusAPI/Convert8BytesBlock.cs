using System;
using System.Runtime.InteropServices;

namespace CALRATOR.ModBusAPI
{
    /// <summary>
    /// Eight bytes seen as bytes, words, a double word, a quad word, two floats or a double (a
    /// union in the host's little-endian layout): Byte0 is the least significant byte of Word0,
    /// DWord0, QWord0, Float0 and Double0; Float1 takes Byte4..Byte7.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct Convert8BytesBlock
    {
        #region Fields (17)

        [FieldOffset(0)] public byte Byte0;
        [FieldOffset(1)] public byte Byte1;
        [FieldOffset(2)] public byte Byte2;
        [FieldOffset(3)] public byte Byte3;
        [FieldOffset(4)] public byte Byte4;
        [FieldOffset(5)] public byte Byte5;
        [FieldOffset(6)] public byte Byte6;
        [FieldOffset(7)] public byte Byte7;
        [FieldOffset(0)] public ushort Word0;
        [FieldOffset(2)] public ushort Word1;
        [FieldOffset(4)] public ushort Word2;
        [FieldOffset(6)] public ushort Word3;
        [FieldOffset(0)] public uint DWord0;
        [FieldOffset(0)] public ulong QWord0;
        [FieldOffset(0)] public float Float0;
        [FieldOffset(4)] public float Float1;
        [FieldOffset(0)] public double Double0;

        #endregion Fields

        #region Methods (4)

        /// <summary>
        /// Loads Byte0..Byte3 (Float0, DWord0) from regs[offset], regs[offset + 1] in the given
        /// order; Byte4..Byte7 are kept.
        /// </summary>
        public void LoadDataFromTwoModbusRegs(ushort[] regs, int offset, ModBusBytesOrder order)
        {
            DWord0 = (uint)LoadValue(regs, offset, 4, order);
        }

        /// <summary>
        /// Loads all eight bytes (Double0, QWord0) from regs[offset]..regs[offset + 3] in the given
        /// order.
        /// </summary>
        public void LoadDataFromFourModbusRegs(ushort[] regs, int offset, ModBusBytesOrder order)
        {
            QWord0 = LoadValue(regs, offset, 8, order);
        }

        static ulong LoadValue(ushort[] regs, int offset, int size, ModBusBytesOrder order)
        {
            ulong v = 0;
            for (int i = size - 1; i >= 0; i--)
            {
                // Byte p of the registers, high byte of each register first.
                int p = PDUByteIndex(i, size, order);
                v = (v << 8) | (byte)(regs[offset + p / 2] >> ((p % 2 == 0) ? 8 : 0));
            }
            return v;
        }

        /// <summary>
        /// Position in the register bytes (high byte of the first register = 0) of byte memIndex
        /// (0 = least significant) of a value of size bytes. Registers of one-register values are
        /// always high byte first.
        /// </summary>
        internal static int PDUByteIndex(int memIndex, int size, ModBusBytesOrder order)
        {
            switch (size == 2 ? ModBusBytesOrder.BigEndian : order)
            {
                case ModBusBytesOrder.CD_AB:
                    // Words from the least significant, each high byte first.
                    return memIndex ^ 1;
                case ModBusBytesOrder.DCBA:
                    return memIndex;
                default:
                    return size - 1 - memIndex;
            }
        }

        #endregion Methods
    }

    /// <summary>
    /// Binary-coded decimal conversions.
    /// </summary>
    public static class BCDConverter
    {
        /// <summary>
        /// 0..99 to two BCD digits: 15 gives 0x15.
        /// </summary>
        public static byte ByteToBCD8(byte b)
        {
            return (byte)(((b / 10) << 4) | (b % 10));
        }
    }
}
