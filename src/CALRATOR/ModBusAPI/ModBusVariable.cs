using System;
using System.Globalization;
using System.Linq;

namespace CALRATOR.ModBusAPI
{
    /// <summary>
    /// One value of a slave's register map. The value is kept as the register bytes last read
    /// (or set through StringValue), high byte of the first register first, and decoded by the
    /// kind in its byte order.
    /// </summary>
    [Serializable]
    public abstract class ModBusVariable
    {
        #region Constructors (1)

        protected ModBusVariable(string name, ushort memAddress, ModBusMemSegment segment, ushort quantity, ModBusBytesOrder bytesOrder, bool showHex, bool readOnly)
        {
            this.Name = name;
            this.MemAddress = memAddress;
            this.Segment = segment;
            this.Quantity = quantity;
            this.bytesOrder = bytesOrder;
            this.ShowHex = showHex;
            this.ReadOnly = readOnly;
            this.pduData = new byte[2 * quantity];
        }

        #endregion Constructors

        #region Properties (8)

        public string Name { get; private set; }

        /// <summary>
        /// Address of the first register.
        /// </summary>
        public ushort MemAddress { get; private set; }

        public ModBusMemSegment Segment { get; private set; }

        /// <summary>
        /// Number of registers the value takes.
        /// </summary>
        public ushort Quantity { get; private set; }

        public bool ReadOnly { get; private set; }

        /// <summary>
        /// Show (and take) the value as hex digits with "0x" in front.
        /// </summary>
        public bool ShowHex { get; set; }

        /// <summary>
        /// The registers hold BCD digits: the value is shown and taken as those decimal digits.
        /// </summary>
        public bool IsBCD { get; set; }

        /// <summary>
        /// The value as text. Setting it parses what the user typed and keeps it for the next
        /// write; text the kind cannot take throws FormatException and leaves the value as it was.
        /// </summary>
        public abstract string StringValue { get; set; }

        #endregion Properties

        #region Methods (5)

        /// <summary>
        /// Takes the value from 2 * Quantity register bytes at data[offset], high byte first.
        /// </summary>
        public virtual void SetValueFromPDUData(byte[] data, int offset)
        {
            Array.Copy(data, offset, pduData, 0, pduData.Length);
        }

        /// <summary>
        /// Puts the value into 2 * Quantity register bytes at data[offset], high byte first.
        /// </summary>
        public virtual void WriteValueToPDUData(byte[] data, int offset)
        {
            Array.Copy(pduData, 0, data, offset, pduData.Length);
        }

        /// <summary>
        /// The register bytes as an unsigned number of pduData.Length bytes in bytesOrder.
        /// </summary>
        protected ulong RawValue
        {
            get
            {
                ulong v = 0;
                for (int i = pduData.Length - 1; i >= 0; i--)
                {
                    v = (v << 8) | pduData[Convert8BytesBlock.PDUByteIndex(i, pduData.Length, bytesOrder)];
                }
                return v;
            }
            set
            {
                for (int i = 0; i < pduData.Length; i++, value >>= 8)
                {
                    pduData[Convert8BytesBlock.PDUByteIndex(i, pduData.Length, bytesOrder)] = (byte)value;
                }
            }
        }

        /// <summary>
        /// Integer of size bytes as text: BCD digits, "0x" hex or decimal (signed if asked).
        /// </summary>
        protected string FormatInteger(ulong v, int size, bool signed)
        {
            if (this.IsBCD)
                return v.ToString("X");
            if (this.ShowHex)
                return "0x" + v.ToString("X" + (2 * size));
            int shift = 64 - 8 * size;
            return signed ? (((long)(v << shift)) >> shift).ToString() : v.ToString();
        }

        /// <summary>
        /// Text to an integer of size bytes in the same form FormatInteger gives; anything else,
        /// or a value that does not fit, throws FormatException.
        /// </summary>
        protected ulong ParseInteger(string s, int size, bool signed)
        {
            s = (s ?? string.Empty).Trim();
            ulong max = ulong.MaxValue >> (64 - 8 * size);
            ulong v = 0;
            long l;
            bool ok;
            if (this.IsBCD || this.ShowHex)
            {
                if (s.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
                    s = s.Substring(2);
                ok = ulong.TryParse(s, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out v) && v <= max
                    && (!this.IsBCD || s.All(c => c >= '0' && c <= '9'));
            }
            else if (signed)
            {
                ok = long.TryParse(s, NumberStyles.AllowLeadingSign, CultureInfo.CurrentCulture, out l)
                    && l <= (long)(max >> 1) && l >= -(long)(max >> 1) - 1;
                v = (ulong)l & max;
            }
            else
            {
                ok = ulong.TryParse(s, NumberStyles.None, CultureInfo.CurrentCulture, out v) && v <= max;
            }
            if (!ok)
                throw new FormatException(string.Format("Недопустимое значение \"{0}\" для переменной \"{1}\"", s, this.Name));
            return v;
        }

        #endregion Methods

        #region Fields (2)

        /// <summary>
        /// Register bytes of the value, 2 * Quantity.
        /// </summary>
        protected byte[] pduData;

        protected internal ModBusBytesOrder bytesOrder;

        #endregion Fields
    }

    /// <summary>
    /// 32-bit IEEE float over two registers.
    /// </summary>
    [Serializable]
    public class ModBusVariableFloat32 : ModBusVariable
    {
        public ModBusVariableFloat32(string name, ushort memAddress, ModBusMemSegment segment, ModBusBytesOrder bytesOrder, bool showHex, bool readOnly = false)
            : base(name, memAddress, segment, 2, bytesOrder, showHex, readOnly)
        {
        }

        /// <summary>
        /// Decimal in the current culture, or the raw 32 bits in hex when ShowHex is set.
        /// </summary>
        public override string StringValue
        {
            get
            {
                if (this.ShowHex)
                    return FormatInteger(RawValue, 4, false);
                return BitConverter.ToSingle(BitConverter.GetBytes((uint)RawValue), 0).ToString();
            }
            set
            {
                float f;
                if (this.ShowHex)
                    RawValue = ParseInteger(value, 4, false);
                else if (float.TryParse(value, NumberStyles.Float, CultureInfo.CurrentCulture, out f))
                    RawValue = BitConverter.ToUInt32(BitConverter.GetBytes(f), 0);
                else
                    throw new FormatException(string.Format("Недопустимое значение \"{0}\" для переменной \"{1}\"", value, this.Name));
            }
        }
    }

    /// <summary>
    /// Unsigned 32-bit integer over two registers.
    /// </summary>
    [Serializable]
    public class ModBusVariableUInt32 : ModBusVariable
    {
        public ModBusVariableUInt32(string name, ushort memAddress, ModBusMemSegment segment, ModBusBytesOrder bytesOrder, bool showHex, bool readOnly = false)
            : base(name, memAddress, segment, 2, bytesOrder, showHex, readOnly)
        {
        }

        public override string StringValue
        {
            get { return FormatInteger(RawValue, 4, false); }
            set { RawValue = ParseInteger(value, 4, false); }
        }
    }

    /// <summary>
    /// Signed 32-bit integer over two registers.
    /// </summary>
    [Serializable]
    public class ModBusVariableInt32 : ModBusVariable
    {
        public ModBusVariableInt32(string name, ushort memAddress, ModBusMemSegment segment, ModBusBytesOrder bytesOrder, bool showHex)
            : base(name, memAddress, segment, 2, bytesOrder, showHex, false)
        {
        }

        public override string StringValue
        {
            get { return FormatInteger(RawValue, 4, true); }
            set { RawValue = ParseInteger(value, 4, true); }
        }
    }

    /// <summary>
    /// Unsigned 64-bit integer over four registers.
    /// </summary>
    [Serializable]
    public class ModBusVariableUInt64 : ModBusVariable
    {
        public ModBusVariableUInt64(string name, ushort memAddress, ModBusMemSegment segment, ModBusBytesOrder bytesOrder, bool showHex)
            : base(name, memAddress, segment, 4, bytesOrder, showHex, false)
        {
        }

        public override string StringValue
        {
            get { return FormatInteger(RawValue, 8, false); }
            set { RawValue = ParseInteger(value, 8, false); }
        }
    }

    /// <summary>
    /// Unsigned 16-bit integer in one register.
    /// </summary>
    [Serializable]
    public class ModBusVariableUInt16 : ModBusVariable
    {
        public ModBusVariableUInt16(string name, ushort memAddress, ModBusMemSegment segment, bool showHex, bool readOnly)
            : base(name, memAddress, segment, 1, ModBusBytesOrder.BigEndian, showHex, readOnly)
        {
        }

        public override string StringValue
        {
            get { return FormatInteger(RawValue, 2, false); }
            set { RawValue = ParseInteger(value, 2, false); }
        }
    }

    /// <summary>
    /// One byte of a register: the high byte or the low one (two such variables may share a
    /// register, ModBusSlaveDeviceTFG_S_Conv.cs).
    /// </summary>
    [Serializable]
    public class ModBusVariableByte : ModBusVariable
    {
        public ModBusVariableByte(string name, ushort memAddress, ModBusMemSegment segment, bool highByte, bool readOnly)
            : base(name, memAddress, segment, 1, ModBusBytesOrder.BigEndian, false, readOnly)
        {
            this.byteIndex = highByte ? 0 : 1;
        }

        public override string StringValue
        {
            get { return FormatInteger(pduData[byteIndex], 1, false); }
            set { pduData[byteIndex] = (byte)ParseInteger(value, 1, false); }
        }

        /// <summary>
        /// Puts only this variable's byte, so the other byte of the register keeps what another
        /// variable put there.
        /// </summary>
        public override void WriteValueToPDUData(byte[] data, int offset)
        {
            data[offset + byteIndex] = pduData[byteIndex];
        }

        /// <summary>
        /// 0 - старший байт регистра, 1 - младший
        /// </summary>
        internal int byteIndex;
    }
}
