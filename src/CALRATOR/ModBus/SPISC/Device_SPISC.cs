/*
 * Declares the variables a ModBus device definition exposes and decodes a binary identification
 * report held in a byte array. The Device_SPISC constructor passes fixed settings to the
 * ModBusSlaveDevice base, appends nine input-segment variables and wraps them into one display
 * group. SolveNoModBusDeviceReportParser is separate from that class. Its constructor reads fixed
 * byte positions from a caller-given offset: a flags byte, a type/version byte, a six-byte serial
 * number, a run flag and a code-page 1251 name. Its properties then turn the numeric codes into
 * text through two lookup tables.
 */
using System;
using System.Drawing;

using CALRATOR.ModBusAPI;

namespace CALRATOR.ModBus.SPISC
{
    [Serializable]
    class Device_SPISC : ModBusSlaveDevice
    {
        public Device_SPISC() : base(0x01, "Корректор расхода газа SPI-SC", 20, 1000, 4)
        {
            int startVarInGroupIndex;
            int endVarInGroupIndex;

            ModBusBytesOrder floatBytesOrder = ModBusBytesOrder.BigEndian;
            bool floatHasLastReservedWord = false;

            // Counting before and after the additions makes the group span exactly the variables
            // appended below, whatever the list held beforehand.
            startVarInGroupIndex = variablesList.Count;

            // Each Float32 occupies two 16-bit registers, so float addresses step by 2. Registers
            // 2–5, 16–19 and 21–23 are not mapped.
            variablesList.Add(new ModBusVariableFloat32("Время работы устройства, ч", 0, ModBusMemSegment.Input, floatBytesOrder, floatHasLastReservedWord, true));
            variablesList.Add(new ModBusVariableFloat32("Объём за прошлый месяц, нм³", 6, ModBusMemSegment.Input, floatBytesOrder, floatHasLastReservedWord, true));
            variablesList.Add(new ModBusVariableFloat32("Объём за текущий месяц, нм³", 8, ModBusMemSegment.Input, floatBytesOrder, floatHasLastReservedWord, true));
            variablesList.Add(new ModBusVariableFloat32("Объём за текущий час, нм³", 10, ModBusMemSegment.Input, floatBytesOrder, floatHasLastReservedWord, true));
            variablesList.Add(new ModBusVariableFloat32("Температура газа, °С", 12, ModBusMemSegment.Input, floatBytesOrder, floatHasLastReservedWord, true));
            variablesList.Add(new ModBusVariableFloat32("Давление газа, МПа", 14, ModBusMemSegment.Input, floatBytesOrder, floatHasLastReservedWord, true));
            variablesList.Add(new ModBusVariableUInt16("Текущие флаги ошибок", 20, ModBusMemSegment.Input, false, false));
            variablesList.Add(new ModBusVariableUInt16("Расчётный час", 24, ModBusMemSegment.Input, false, false));
            // This float directly follows the 16-bit value at 24, so it occupies registers 25 and
            // 26.
            variablesList.Add(new ModBusVariableFloat32("Коэффициент сжимаемости", 25, ModBusMemSegment.Input, floatBytesOrder, floatHasLastReservedWord, true));

            endVarInGroupIndex = variablesList.Count;

            // endVarInGroupIndex is one past the last added index, because it is the list count
            // after the additions.
            MakeNewGroupAndAddToBuf(startVarInGroupIndex, endVarInGroupIndex, Color.GreenYellow, "Параметры 1");
        }
    }

    /// <summary>
    /// Decodes one length-prefixed report. Every field is assigned only in the constructor and is
    /// read-only afterwards.
    /// </summary>
    public class SolveNoModBusDeviceReportParser
    {
        /// <summary>
        /// The last entry of each table is the fallback the properties return for codes at or past
        /// the end.
        /// </summary>
        private string[] producerStrings = { "ИП \"Сделай сам\"", "Альфа-Прибор", "Неизвестный" };
        private string[] nameStrings = { "Самоделка", "SPi-Ex", "GFG", "TFG", "RS", "WR", "Неизвестный прибор" };

        public readonly int DeviceProducerCode;
        public readonly bool WithBootLoader;
        public readonly bool SerialModel;
        public readonly bool Modification;
        public readonly bool Autonomous;
        public readonly bool SpecialModel;

        public readonly int DeviceTypeCode;
        public readonly int DeviceVersion;

        public readonly UInt64 DeviceSerialNumber;

        public readonly bool DeviceRunStatus;

        /// <summary>
        /// Имя устройства
        /// </summary>
        public readonly string DeviceName;

        public string DeviceManufacturer
        {
            get
            {
                // The producer code has three bits, so it ranges from 0 to 7, and only codes 0 and
                // 1 select their own entries. For example, code 5 returns the last entry.
                if (DeviceProducerCode >= producerStrings.Length - 1)
                {
                    return producerStrings[producerStrings.Length - 1];
                }
                else
                {
                    return producerStrings[DeviceProducerCode];
                }
            }
        }

        public bool PilotModel
        {
            // True exactly when bit 3 of the flags byte is clear.
            get { return !SerialModel; }
        }

        /// <summary>
        /// Тип устройства
        /// </summary>
        public string DeviceType
        {
            get
            {
                // The type code is a four-bit nibble from 0 to 15. Codes 6 and above all give the
                // last entry.
                if (DeviceTypeCode >= nameStrings.Length - 1)
                {
                    return nameStrings[nameStrings.Length - 1];
                }
                else
                {
                    return nameStrings[DeviceTypeCode];
                }
            }
        }

        public SolveNoModBusDeviceReportParser(byte[] reportData, int offset)
        {
            // The first byte is the report length. Every other field sits at a fixed position
            // relative to offset.
            int reportLength = reportData[offset];

            // With a length under 10, the producer code keeps its default of 0, while the other
            // bits of the same byte are still decoded.
            if (reportLength >= 0x0A)
            {
                // Takes bits 4–6 of byte 1. Bit 7 of that byte is the boot-loader flag read below.
                DeviceProducerCode = ((reportData[offset + 1] >> 4) & 0x07);
            }

            WithBootLoader = ((reportData[offset + 1] & (0x80)) != 0);
            SerialModel = ((reportData[offset + 1] & (0x08)) != 0);
            Modification = ((reportData[offset + 1] & (0x04)) != 0);
            Autonomous = ((reportData[offset + 1] & (0x02)) != 0);
            SpecialModel = ((reportData[offset + 1] & (0x01)) != 0);

            // The high nibble is the type and the low nibble the version. For example, 0x23 gives
            // type 2, version 3.
            DeviceTypeCode = ((reportData[offset + 2] >> 4) & 0x0F);
            DeviceVersion = (reportData[offset + 2] & 0x0F);

            DeviceSerialNumber = 0;

            // Bytes 3–8 are combined most-significant first into a 48-bit value. For example, 00
            // 00 00 01 02 03 gives 0x010203.
            for (int i = 0; i < 6; i++)
            {
                DeviceSerialNumber = (DeviceSerialNumber << 8) | reportData[offset + 3 + i];
            }
            // Only 0xFF counts as running; any other value gives false.
            DeviceRunStatus = (reportData[offset + 9] == 0xFF);

            // Search for the name terminator runs from byte 10 to the end of this report.
            int nameTerminatorIndex = Array.IndexOf(reportData, (byte)0, offset + 10, reportLength - 9);

            // IndexOf returns an absolute array index, or -1 when no zero byte is found. With no
            // terminator, the name length is taken as reportLength - 10.
            if (nameTerminatorIndex < 0)
            {
                nameTerminatorIndex = reportLength - 10;
            }
            else
            {
                // Converts the index into a length counted from byte 10. For example, offset 0,
                // reportLength 20 and a zero at index 14 give a 4-byte name.
                nameTerminatorIndex -= offset + 10;
            }

            // A zero byte right at position 10, or a reportLength of 9 or 10, leaves DeviceName
            // null. Below 9, the count passed to Array.IndexOf is negative and it throws.
            if (nameTerminatorIndex > 0)
            {
                // The name bytes are decoded with code page 1251.
                DeviceName = System.Text.Encoding.GetEncoding(1251).GetString(reportData, offset + 10, nameTerminatorIndex);
            }

        }
    }
}
