using System;
using System.Globalization;
using System.Text;

namespace CALRATOR.ModBusAPI
{
    /// <summary>
    /// Text of up to 19 characters (code page 1251) in 10 registers, first character in the high
    /// byte of the first register, ended by a zero byte: a telephone number, password or name.
    /// </summary>
    [Serializable]
    public class ModBusVariableTelefonAKO_00 : ModBusVariable
    {
        public ModBusVariableTelefonAKO_00(string name, ushort memAddress, ModBusMemSegment segment, bool readOnly)
            : base(name, memAddress, segment, 10, ModBusBytesOrder.BigEndian, false, readOnly)
        {
        }

        public override string StringValue
        {
            get
            {
                int len = Array.IndexOf(pduData, (byte)0);
                return Encoding.GetEncoding(1251).GetString(pduData, 0, len < 0 ? pduData.Length : len);
            }
            set
            {
                byte[] text = Encoding.GetEncoding(1251).GetBytes(value ?? string.Empty);
                // One byte is left for the closing zero.
                if (text.Length >= pduData.Length)
                    throw new FormatException(string.Format("Строка \"{0}\" длиннее {1} символов", value, pduData.Length - 1));
                Array.Clear(pduData, 0, pduData.Length);
                Array.Copy(text, pduData, text.Length);
            }
        }
    }

    /// <summary>
    /// Date and time in 7 registers: seconds, minutes, hours, an unused register, day, month,
    /// year minus 2000 (the layout Device_TFG2S_VRG_01 reads archive dates with).
    /// </summary>
    [Serializable]
    public class ModBusVariableDateAKO_00 : ModBusVariable
    {
        /// <param name="viewMode">Full, the only view the maps use: date and time to the second</param>
        public ModBusVariableDateAKO_00(string name, ushort memAddress, ModBusMemSegment segment, ModBusDateTimeViewMode viewMode, bool readOnly)
            : base(name, memAddress, segment, 7, ModBusBytesOrder.BigEndian, false, readOnly)
        {
        }

        /// <summary>
        /// "dd.MM.yyyy_HH:mm:ss", shown as the registers hold it even if it is no valid date; no
        /// blank in it, since the saved-values file ends a value at a blank.
        /// </summary>
        public override string StringValue
        {
            get
            {
                return string.Format("{0:D2}.{1:D2}.{2:D4}_{3:D2}:{4:D2}:{5:D2}", Reg(4), Reg(5), Reg(6) + 2000, Reg(2), Reg(1), Reg(0));
            }
            set
            {
                DateTime dt;
                if (!DateTime.TryParseExact((value ?? string.Empty).Trim(), new string[] { "dd.MM.yyyy_HH:mm:ss", "dd.MM.yyyy HH:mm:ss", "d.M.yyyy H:mm:ss", "d.M.yyyy H:mm" },
                    CultureInfo.InvariantCulture, DateTimeStyles.None, out dt) || dt.Year < 2000)
                    throw new FormatException(string.Format("Недопустимая дата \"{0}\", нужно ДД.ММ.ГГГГ ЧЧ:ММ:СС", value));
                int[] regs = { dt.Second, dt.Minute, dt.Hour, 0, dt.Day, dt.Month, dt.Year - 2000 };
                for (int i = 0; i < regs.Length; i++)
                {
                    pduData[2 * i] = (byte)(regs[i] >> 8);
                    pduData[2 * i + 1] = (byte)regs[i];
                }
            }
        }

        int Reg(int i)
        {
            return (pduData[2 * i] << 8) | pduData[2 * i + 1];
        }
    }
}
