/*
 * Decodes the answer to ModBus function 0x11 into text fields. Manufacturer and device come from
 * the high nibbles of the first two bytes, followed by a 48-bit big-endian serial number and a
 * zero-terminated Windows-1251 model name. When a 0xFF marker follows the serial number, tagged
 * items after the name may supply the extended manufacturer and two firmware versions. Fields are
 * set only when their data is found, and any exception ends parsing with the fields decoded so far
 * kept.
 */
using System;
using System.Text;

namespace CALRATOR.ModBus.SPISC
{
    class ModbusCmdx11_Parser
    {
        #region Provides common manufacturers names for Cmd 0x11 answer
        /// <summary>
        /// Indexed by the high nibble of the first byte; a code past the end leaves Manufacturer
        /// unchanged.
        /// </summary>
        private static string[] S_CommonBuilders = new string[]
        {   
            "Неизв. производитель",
            "Альфа-Прибор",
        };

        /// <summary>
        /// Indexed by the first payload byte of the 0x18 item.
        /// </summary>
        private static string[] S_ExBuilders = new string[]
        {
            S_CommonBuilders[0],
            S_CommonBuilders[1],
        };
        #endregion

        #region Provides common devices names for Cmd 0x11 answer
        /// <summary>
        /// Indexed by the high nibble of the second byte, e.g. 0x25 gives 2 and the third entry.
        /// </summary>
        private static string[] S_CommonDevices = new string[]
        {   
            "Неизв. устройство",
            "SPi",
            "GFG",
            "TFG",
            "RS",
            "Вычислитель расхода",
            "Контроллер объекта",
        };
        #endregion

        #region Common information
        /// <summary>
        /// These fields stay null until decoded; a call overwrites only the ones it finds.
        /// </summary>
        public string Manufacturer;
        public string Device;
        public string DeviceIdentificator;
        public string FirmwareVer;
        public string FirmwareVerM;
        public string SerialNumber;
        #endregion

        /// <summary>
        /// Parses 0x11 command answer
        /// </summary>
        /// <param name="data">Data array</param>
        /// <param name="offset">Offset in the buffer</param>
        /// <param name="length">Length of the block in the buffer</param>
        /// <returns>Returns FALSE</returns>
        public bool LoadAndParseData(byte[] data, int offset, int length)
        {            
            bool ErrCode = false;
            // End of the block in the buffer
            int blockEnd = offset + length;
            // An index past the array throws, and the empty catch keeps whatever was decoded
            // before that point.
            try
            {
                #region Decode common information

                // Only the high nibble counts, e.g. 0x1F gives 1.
                int CB = (data[offset] >> 4) & 0x0F; // Builder identificator

                ++offset;

                int Dev = (data[offset] >> 4) & 0x0F; // Device identificator

                ++offset;

                // Serial number representation
                UInt64 SN = (((UInt64)data[offset]) << 40) |
                    (((UInt64)data[offset + 1]) << 32) |
                    (((UInt64)data[offset + 2]) << 24) |
                    (((UInt64)data[offset + 3]) << 16) |
                    (((UInt64)data[offset + 4]) << 8) |
                    ((UInt64)data[offset + 5]);

                // The six bytes are one big-endian value; for bytes 00 00 00 00 00 01 the text
                // is "1".
                SerialNumber = SN.ToString();

                offset += 6;

                // The byte after the serial number is a marker only; the model name starts at the
                // byte after it either way.
                bool ExtData = data[offset] == 0xFF;

                // Декодируем производителя
                if (CB < S_CommonBuilders.Length)
                {
                     Manufacturer = S_CommonBuilders[CB];
                }

                // Декодируем тип прибора
                if (Dev < S_CommonDevices.Length)
                {
                    Device = S_CommonDevices[Dev];
                } 
                
                // Seek end of the model name
                int endOff = Array.IndexOf<byte>(data, 0, ++offset);
                // A zero right at the start or no terminator leaves DeviceIdentificator unset.
                if (endOff> offset)
                {
                    DeviceIdentificator = Encoding.GetEncoding(1251).GetString(data, offset, endOff - offset);
                }



                if (ExtData && endOff >= 0)
                {
                    // Tagged items start right after the name's terminating zero.
                    int offExt = endOff + 1;

                    do
                    {
                        // The whole byte is the tag and its low nibble is the payload length, e.g.
                        // 0x24 carries 4 payload bytes and 0x18 carries 8.
                        int itemLen = data[offExt] & 0x0F;

                        // Stops the walk when the payload would pass the end of the buffer.
                        if ((offExt + itemLen + 1) <= data.Length)
                        {
                            // The tag byte is consumed here, so offExt now points at the payload.
                            switch (data[offExt++])
                            {
                                case 0x18: // Extended manufacturer
                                    // Applies only while Device is still empty, which happens only
                                    // when the device nibble was past S_CommonDevices.
                                    if (String.IsNullOrEmpty(Device) && (data[offExt] < S_ExBuilders.Length))
                                    {
                                        Manufacturer = S_ExBuilders[data[offExt]];
                                    }
                                    break;

                                case 0x24:
                                    // Two bytes form "major.minor", e.g. 3 and 12 give "3.12"; a
                                    // value that is already set is kept.
                                    if (String.IsNullOrEmpty(FirmwareVer))
                                    {
                                        FirmwareVer = String.Format("{0}.{1}", data[offExt], data[offExt + 1]);
                                    }

                                    if (String.IsNullOrEmpty(FirmwareVerM))
                                    {
                                        FirmwareVerM = String.Format("{0}.{1}", data[offExt + 2], data[offExt + 3]);
                                    }
                                    break;                                
                            }

                            // The payload is skipped the same way for known and unknown tags.
                            offExt += itemLen;
                        } 
                        else
                        {
                            // Jumping to the end of the array ends the walk.
                            offExt = data.Length;
                        }
                        
                    } while ((offExt < data.Length) && offExt < blockEnd);                    
                }

                #endregion
            }
            catch
            {

            }

            return ErrCode;
        }
    }
}
