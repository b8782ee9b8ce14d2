/*
 * Uploads a firmware image to a device through ModBus file-record requests, verifies it, and sends
 * start or delete commands. MakeHeader builds a 512-byte header holding the firmware length and
 * two CRC-32 values. WriteFirmware and CheckFirmware_4K lay out the same image (0xFF fill, header
 * ending at 0x4000, firmware from 0x4000) and walk it block by block from a caller-supplied
 * address. mdev must be set before any transfer, and mbError holds the error the latest device
 * call reported. DoWork is volatile so another thread can clear it to stop a loop after the
 * current block.
 */
using System;
using System.Linq;
using CALRATOR.ModBusAPI;
using System.Threading;

namespace CALRATOR.ModBus.SPISC
{
    internal delegate void FWUniReflasherProgressChangedDlg(object sender, int progress, string info);

    internal class FWUniReflasher
    {
        /// <summary>
        /// Every operation resets this to NoError before starting, and each mdev call writes it by
        /// reference.
        /// </summary>
        public ModBusError mbError;
        public ModBusMasterDevice mdev;

        /// <summary>
        /// Every public operation sets this to true before its work, so clearing it only stops an
        /// operation that is already running.
        /// </summary>
        public volatile bool DoWork;

        public event FWUniReflasherProgressChangedDlg ProgressChanged;

        /// <summary>
        /// Handlers run synchronously on the thread doing the transfer, so a slow handler delays
        /// every block.
        /// </summary>
        protected void OnProgressChanged(int progress, string info)
        {
            if (ProgressChanged != null)
            {
                ProgressChanged(this, progress, info);
            }
        }

        /// <summary>
        /// Алгоритм вычисления контрольной суммы по стандарту CRC-32/ADCCP
        /// http://en.wikipedia.org/wiki/Cyclic_redundancy_check#Standards_and_common_use
        /// width=32 poly=0x04c11db7 init=0xffffffff refin=true refout=true xorout=0xffffffff check=0xcbf43926
        /// </summary>
        /// <param name="OldCRC32"></param>
        /// <param name="Byte"></param>
        /// <returns></returns>
        private static uint AddByteToCRC32(uint OldCRC32, byte Byte)
        {
            // The running value is kept already complemented. By linearity of the CRC,
            // complementing a standard step's input and output only adds a fixed XOR, Sum, which
            // is the table entry for 0xFF with its top byte inverted. So starting from 0 acts like
            // the standard initial value, and no final XOR is needed.
            const uint Reflected_POLY = 0xEDB88320;
            const uint Sum = 0xD202EF8D;

            uint TempLong;
            // Mixing the low byte with the input byte and shifting eight rounds yields the entry a
            // table lookup would give.
            TempLong = (OldCRC32 & 0xFF)
                     ^ Byte;
            for (int i = 0; i < 8; i++)
            {
                TempLong = (TempLong & 0x01) != 0
                         ? (TempLong >> 1) ^ Reflected_POLY
                         : (TempLong >> 1);
            }

            return TempLong
                 ^ (OldCRC32 >> 8)
                 ^ Sum;
        }

        /// <summary>
        /// Вычисление контрольной суммы по стандарту CRC-32/ADCCP
        /// http://en.wikipedia.org/wiki/Cyclic_redundancy_check#Standards_and_common_use
        /// width=32 poly=0x04c11db7 init=0xffffffff refin=true refout=true xorout=0xffffffff check=0xcbf43926
        /// </summary>
        /// <param name="MainSum"></param>
        /// <param name="buf"></param>
        /// <param name="offset"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        internal static uint S_CalculateCRC32(uint MainSum, byte[] buf, int offset, int length)
        {
            // Because no final XOR is needed, a result can be passed back as MainSum to continue
            // over more data. A length of 0 returns MainSum unchanged.
            while (length-- > 0)
            {
                MainSum = AddByteToCRC32(MainSum, buf[offset++]);
            }

            return MainSum;
        }

        /// <summary>
        /// Each word is fed low byte first, the layout Buffer.BlockCopy produces on a little-endian
        /// machine. The CRC therefore matches the header bytes as they lie in the image.
        /// </summary>
        internal static uint S_CalculateCRC32(uint MainSum, uint[] buf32, int offset, int length)
        {
            while (length-- > 0)
            {
                MainSum = AddByteToCRC32(MainSum, (byte)((buf32[offset] >> 0) & 0xFF));
                MainSum = AddByteToCRC32(MainSum, (byte)((buf32[offset] >> 8) & 0xFF));
                MainSum = AddByteToCRC32(MainSum, (byte)((buf32[offset] >> 16) & 0xFF));
                MainSum = AddByteToCRC32(MainSum, (byte)((buf32[offset++] >> 24) & 0xFF));
            }

            return MainSum;
        }

        public uint[] MakeHeader(byte[] FWData, int recordLength, out int bytesToSend, out uint crc32_FWFile, out uint crc32_Header)
        {
            // The header is 128 words, 512 bytes. Words not set below stay 0xFFFFFFFF, like the
            // image fill.
            uint[] header = new uint[128];

            for (int i = 0; i < header.Length; i++)
            {
                header[i] = 0xFFFFFFFF;
            }

            header[2] = (uint)FWData.Length;
            // This is the same value as the image offset at which WriteFirmware places the
            // firmware.
            header[3] = 0x00004000;
            header[4] = 0x01030004;
            header[32] = 0xAA55CC33;
            // Word 1 must be set before word 0, because word 0 covers words 1 to 127, including
            // this CRC and the length. Changing any word after this point makes word 0 stale.
            header[1] = S_CalculateCRC32(0, FWData, 0, FWData.Length);
            header[0] = S_CalculateCRC32(0, header, 1, header.Length - 1);

            crc32_FWFile = header[1];
            crc32_Header = header[0];

            // The total is rounded up to whole records. For example, 10000 bytes of firmware plus
            // 512 of header is 10512, which becomes 10648 (44 records) with recordLength 242. A
            // recordLength of 0 throws at the modulo.
            bytesToSend = FWData.Length + 4 * header.Length;

            if (bytesToSend % recordLength != 0)
            {
                bytesToSend += recordLength - (bytesToSend % recordLength);
            }

            return header;
        }

        public bool WriteFirmware(int FWNumber, int recordLength, uint[] fwHeader, byte[] FWData, ref int lastAddress)
        {
            // Records over 242 bytes use the 4K request addressed by byte offset. Smaller records
            // use the plain request addressed by record number, lastAddress / recordLength.
            bool supportsLargeBlocks = recordLength > 242;


            mbError = ModBusError.NoError;
            DoWork = true;
            if (FWData == null)
            {
                return false;
            }

            int fileLength = FWData.Length;

            if (fileLength % recordLength != 0) // если длина не кратна, то добавляем байты для выравнивания
            {
                fileLength += recordLength - (fileLength % recordLength);
            }

            // The image is a 0x4000-byte prefix plus the firmware padded to whole records. It is
            // filled with 0xFF first, so gaps and padding read as 0xFF.
            byte[] fileData = new byte[0x4000 + fileLength];

            int i;

            for (i = 0; i < fileData.Length; i++)
            {
                fileData[i] = 0xFF;
            }

            // The header ends exactly at 0x4000, starting at 0x3E00 for 128 words, immediately
            // before the firmware.
            System.Buffer.BlockCopy(fwHeader, 0, fileData, 0x4000 - (4 * fwHeader.Length), 4 * fwHeader.Length);
            System.Buffer.BlockCopy(FWData, 0, fileData, 0x4000, FWData.Length);

            bool tmpSucc = false;

            int actualAddress;

            int recordLengthIncrement = recordLength;

            do
            {
                actualAddress = lastAddress;

                // BitConverter.ToString writes three characters per byte, as in AB-, so 192
                // characters cover 64 bytes. Taking 191 drops the trailing dash. Each line is
                // labelled with its first and last address, for example 03E00-03E3F.
                string stmp = BitConverter.ToString(fileData, actualAddress, recordLengthIncrement);
                string hexDump = string.Empty;

                int charsToAdd = 64 * 3;

                for (int j = 0; j < stmp.Length; j += charsToAdd)
                {
                    hexDump += "\r\n" + string.Format("{0:X5}-{1:X5}: ", actualAddress + (j / 3), actualAddress + (j / 3) + 63);
                    hexDump += stmp.Substring(j, Math.Min(charsToAdd - 1, stmp.Length - j));
                }

                hexDump += "\r\n";

                // The percentage uses the block's start address before sending, so the last block
                // reports below 100.
                OnProgressChanged(actualAddress * 100 / (fileData.Length), string.Format("{0}-> Отправка данных: Адрес {1:X}: {2}...", DateTime.Now.ToLongTimeString(), actualAddress, hexDump));

                if (supportsLargeBlocks)
                {
                    tmpSucc = mdev.WriteFileRecord_4K(0, 0, (uint)(actualAddress), fileData, actualAddress, recordLengthIncrement, ref mbError);
                }
                else
                {
                    tmpSucc = mdev.WriteFileRecord(0, 0xAA, (ushort)(lastAddress / recordLengthIncrement), fileData, actualAddress, recordLengthIncrement, ref mbError, true);
                }


                // A confirmed block advances lastAddress and pauses 100 ms. After a failure,
                // lastAddress therefore still points at the unconfirmed block.
                if (tmpSucc)
                {
                    OnProgressChanged(actualAddress * 100 / (fileData.Length), "УСПЕШНО\r\n");
                    lastAddress += recordLengthIncrement;

                    Thread.Sleep(100);
                }
                else if (mbError == ModBusError.NoError)
                {
                    // A false result with no error code is reported as no answer and ends the
                    // loop, because tmpSucc stays false.
                    OnProgressChanged(actualAddress * 100 / (fileData.Length), "НЕ ВЫПОЛНЕНА (нет ответа или данные повреждены)\r\n");
                }
                else if (mbError == ModBusError.DataNotFound)
                {
                    // tmpSucc is forced true and the loop condition admits this error, so the loop
                    // continues. Since lastAddress did not move, the same block is sent again.
                    OnProgressChanged(actualAddress * 100 / (fileData.Length), string.Format("ВЫПОЛНЕНА С ОШИБКАМИ ЗАПИСИ ({0})\r\n", mbError));
                    tmpSucc = true;
                }
                else
                {
                    // Any other error ends the loop.
                    OnProgressChanged(actualAddress * 100 / (fileData.Length), string.Format("НЕ ВЫПОЛНЕНА ({0})\r\n", mbError));
                }
            }
            while (DoWork && tmpSucc && (actualAddress + recordLengthIncrement < fileData.Length) && (mbError == ModBusError.NoError || mbError == ModBusError.DataNotFound));

            // Success only when the last block was confirmed, so lastAddress reached the image
            // end; a stop through DoWork gives false.
            return DoWork && (lastAddress == fileData.Length);
        }

        public bool RunReflash(byte fwNumber)
        {
            DoWork = true;
            mbError = ModBusError.NoError;
            // Sends a two-byte record, fwNumber then 0x01; DeleteFirmware sends 0x02 instead.
            // Success requires the call to return true and mbError to remain NoError.
            return ((mdev.WriteFileRecord(0, 0x01, 0x0000, new byte[] { fwNumber, 0x01 }, 0, 2, ref mbError, true))
                                                                                                                          && (mbError == ModBusError.NoError));
        }

        public bool DeleteFirmware(byte fwNumber)
        {
            DoWork = true;
            mbError = ModBusError.NoError;
            return ((mdev.WriteFileRecord(0, 0x01, 0x0000, new byte[] { fwNumber, 0x02 }, 0, 2, ref mbError, true))
                                                                                                                          && (mbError == ModBusError.NoError));
        }

        /// <summary>
        /// Compares device contents against the image WriteFirmware builds, using only the 4K check
        /// request. lastAddress is passed by value, so the caller's position is not changed.
        /// </summary>
        public bool CheckFirmware_4K(int recordLength, uint[] fwHeader, byte[] FWData, int lastAddress)
        {
            bool supportsLargeBlocks = recordLength > 242;

            if (!supportsLargeBlocks)
            {
                OnProgressChanged(0, "Функция не поддерживается для блоков размером менее 243 байт\r\n");
                return false;
            }

            mbError = ModBusError.NoError;
            DoWork = true;
            if (FWData == null)
            {
                return false;
            }

            int fileLength = FWData.Length;

            if (fileLength % recordLength != 0) // если длина не кратна, то добавляем байты для выравнивания
            {
                fileLength += recordLength - (fileLength % recordLength);
            }

            // The image is built exactly as in WriteFirmware, so each compared block holds the
            // bytes that were written.
            byte[] fileData = new byte[0x4000 + fileLength];

            int i;

            for (i = 0; i < fileData.Length; i++)
            {
                fileData[i] = 0xFF;
            }

            System.Buffer.BlockCopy(fwHeader, 0, fileData, 0x4000 - (4 * fwHeader.Length), 4 * fwHeader.Length);
            System.Buffer.BlockCopy(FWData, 0, fileData, 0x4000, FWData.Length);

            bool tmpSucc = false;

            int actualAddress;

            int recordLengthIncrement = recordLength;

            do
            {
                actualAddress = lastAddress;

                string stmp = BitConverter.ToString(fileData, actualAddress, recordLengthIncrement);
                string hexDump = string.Empty;

                int charsToAdd = 64 * 3;

                for (int j = 0; j < stmp.Length; j += charsToAdd)
                {
                    hexDump += "\r\n" + string.Format("{0:X5}-{1:X5}: ", actualAddress + (j / 3), actualAddress + (j / 3) + 63);
                    hexDump += stmp.Substring(j, Math.Min(charsToAdd - 1, stmp.Length - j));
                }

                hexDump += "\r\n";

                OnProgressChanged(actualAddress * 100 / (fileData.Length), string.Format("{0}-> Проверка данных: Адрес {1:X}: {2}...", DateTime.Now.ToLongTimeString(), actualAddress, hexDump));

                tmpSucc = mdev.CheckFileRecordSingleRequest_4K(0, 0, (uint)(actualAddress), fileData, actualAddress, recordLengthIncrement, ref mbError);

                if (tmpSucc)
                {
                    OnProgressChanged(actualAddress * 100 / (fileData.Length), "ДАННЫЕ СОВПАДАЮТ\r\n");
                    lastAddress += recordLengthIncrement;

                    Thread.Sleep(100);
                }
                else if (mbError == ModBusError.NoError)
                {
                    OnProgressChanged(actualAddress * 100 / (fileData.Length), "НЕ ВЫПОЛНЕНА (нет ответа или ошибка связи)\r\n");
                }
                else if (mbError == ModBusError.DataNotFound)
                {
                    // Unlike in WriteFirmware, DataNotFound here ends the loop, since the
                    // condition below requires NoError. The result is then false, because
                    // lastAddress did not reach the end.
                    OnProgressChanged(actualAddress * 100 / (fileData.Length), string.Format("ОБНАРУЖЕНЫ ОШИБКИ ЗАПИСИ ({0})\r\n", mbError));
                    tmpSucc = true;
                }
                else
                {
                    OnProgressChanged(actualAddress * 100 / (fileData.Length), string.Format("НЕ ВЫПОЛНЕНА ({0})\r\n", mbError));
                }

            }
            while (DoWork && tmpSucc && actualAddress + recordLengthIncrement < fileData.Length && mbError == ModBusError.NoError);

            // Returns true only when every block from the start address to the image end matched
            // and no stop was requested.
            return DoWork && (lastAddress == fileData.Length);
        }
    }

    internal enum HexTypeRec : int
    {
        NoneRec = 0,
        BadRec = 1,
        DataRec = 2,
        EndFileRec = 3,
        USBA = 4,
        ULBA = 5,
    }
}
