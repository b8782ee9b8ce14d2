using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using CALRATOR.ModBusAPI;
using SPIAPI;

namespace CALRATOR.ModBus.SPISC
{
    /// <summary>
    /// SPI-Grand 102, revisions 7 to 10 (the constructor argument). There is no register map
    /// for it, so it holds no variables. Form1 reads its archive with the GFG-A dP4 readers
    /// (request register 0x401C), runs the secure balance session at 0xB000 with the static
    /// helpers below and, from revision 10, writes the holiday table.
    /// </summary>
    [Serializable]
    class Device_SPI_Grand_102_7_8_9_10 : ModBusSlaveDevice
    {
        #region Constructors (1)

        public Device_SPI_Grand_102_7_8_9_10(int revNum)
            : base(1, "SPI-Grand 102", 30, 1000, 1)
        {
            this.revNum = revNum;
        }

        #endregion Constructors

        #region Properties (1)

        /// <summary>
        /// Номер ревизии прибора (7, 8, 9 или 10).
        /// </summary>
        public int M_RevNum
        {
            get { return this.revNum; }
        }

        #endregion Properties

        #region Fields (5)

        private int revNum;

        /// <summary>
        /// Мастер-ключ Km, 16 байт. It starts as zeros
        /// and the balance tab shows it in textBoxKm, where the user types the real one for the
        /// offline calculation.
        /// </summary>
        internal static byte[] BAL_Km = new byte[16];

        /// <summary>
        /// Ключ устройства Kd, 16 байт. Like Km: zeros, shown in textBoxKd.
        /// </summary>
        internal static byte[] BAL_Kd = new byte[16];

        /// <summary>
        /// Currency codes in the order of the currency box items: one entry, code 0.
        /// </summary>
        internal static int[] CurrencyCodes = new int[] { 0 };

        #endregion Fields

        #region Secure session

        // The session exchanges 8-byte messages (four registers) and uses 16-byte keys, which is
        // the shape of two-key Triple DES (8-byte block, 16-byte key). The session
        // key is Km ^ Kd ^ (RND_S followed by RND_D), after the offline step's formula
        // "Ks = Q ^ Km ^ KdS ^ KdD" (Form1.ReportPages.cs);
        // the second part of the pair is the initialisation vector RND_S ^ RND_D; messages are
        // enciphered in CBC mode with no padding.

        /// <summary>
        /// Контрольное сообщение: 8 случайных байт.
        /// </summary>
        internal static byte[] BAL_MakeControlMessage()
        {
            byte[] msg = new byte[8];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(msg);
            }
            return msg;
        }

        /// <summary>
        /// Bytes to registers, two bytes per register, the first byte in the high half (as the
        /// event data of the VRG journal). An odd last byte fills the high half of the last
        /// register.
        /// </summary>
        internal static ushort[] MakeSPiRegsArrayFromBytes(byte[] data)
        {
            ushort[] regs = new ushort[(data.Length + 1) / 2];
            for (int i = 0; i < data.Length; i++)
            {
                regs[i / 2] |= (ushort)(data[i] << ((i % 2 == 0) ? 8 : 0));
            }
            return regs;
        }

        /// <summary>
        /// Registers to bytes, the reverse of MakeSPiRegsArrayFromBytes: high half first.
        /// </summary>
        internal static byte[] MakeBytesArrayFromSPiRegs(ushort[] regs)
        {
            byte[] data = new byte[regs.Length * 2];
            for (int i = 0; i < regs.Length; i++)
            {
                data[2 * i] = (byte)(regs[i] >> 8);
                data[2 * i + 1] = (byte)(regs[i] & 0xFF);
            }
            return data;
        }

        /// <summary>
        /// Сеансовый ключ из двух контрольных сообщений (по 8 байт) и ключей Km, Kd (по 16 байт).
        /// Key is the 16-byte session key, Value the 8-byte initialisation vector. Missing bytes
        /// of a short argument count as zero.
        /// </summary>
        internal static KeyValuePair<byte[], byte[]> MakeSessionKey(byte[] rndS, byte[] rndD, byte[] km, byte[] kd)
        {
            byte[] key = new byte[16];
            byte[] iv = new byte[8];
            for (int i = 0; i < key.Length; i++)
            {
                byte rnd = (i < 8) ? ByteAt(rndS, i) : ByteAt(rndD, i - 8);
                key[i] = (byte)(ByteAt(km, i) ^ ByteAt(kd, i) ^ rnd);
            }
            for (int i = 0; i < iv.Length; i++)
            {
                iv[i] = (byte)(ByteAt(rndS, i) ^ ByteAt(rndD, i));
            }
            return new KeyValuePair<byte[], byte[]>(key, iv);
        }

        /// <summary>
        /// Шифрование сообщения сеансовым ключом (key1 - ключ, key2 - вектор инициализации).
        /// The data length must be a multiple of 8.
        /// </summary>
        internal static byte[] EncryptData(byte[] data, byte[] key1, byte[] key2)
        {
            using (TripleDES des = TripleDES.Create())
            {
                des.Mode = CipherMode.CBC;
                des.Padding = PaddingMode.None;
                using (ICryptoTransform transform = des.CreateEncryptor(key1, key2))
                {
                    return transform.TransformFinalBlock(data, 0, data.Length);
                }
            }
        }

        /// <summary>
        /// Расшифровка сообщения сеансовым ключом, обратная EncryptData.
        /// </summary>
        internal static byte[] DecryptData(byte[] data, byte[] key1, byte[] key2)
        {
            using (TripleDES des = TripleDES.Create())
            {
                des.Mode = CipherMode.CBC;
                des.Padding = PaddingMode.None;
                using (ICryptoTransform transform = des.CreateDecryptor(key1, key2))
                {
                    return transform.TransformFinalBlock(data, 0, data.Length);
                }
            }
        }

        static byte ByteAt(byte[] data, int index)
        {
            return (data != null && index < data.Length) ? data[index] : (byte)0;
        }

        #endregion Secure session

        #region Holidays

        /// <summary>
        /// Записать таблицу праздничных и рабочих выходных дней. The table is written from register
        /// address 0. Layout, in SPI words (SPIConvert): the
        /// mask, the packed begin and end time of the no-closing window and the 61 packed holidays
        /// (64 registers), then the 61 packed working days off in the next 61 registers; an empty
        /// day is written as 0. Two writes, since the table is longer than one request carries.
        /// </summary>
        /// <param name="resultMsg">текст ошибки, null если успешно</param>
        internal static bool WriteHoliHappyDays(ModBusMasterDevice mdev, HoliHappyDays hh, out string resultMsg, int slaveNum)
        {
            ushort begAddr = 0;
            resultMsg = null;

            ushort[] regs = new ushort[3 + HoliHappyDays.C_DaysQuantity];
            regs[0] = hh.HolidaysMask;
            regs[1] = SPIConvert.SPIPackTime(hh.NoClosingBeginTime);
            regs[2] = SPIConvert.SPIPackTime(hh.NoClosingEndTime);
            for (int i = 0; i < HoliHappyDays.C_DaysQuantity; i++)
            {
                regs[3 + i] = HoliHappyDays.PackDay(hh.happyDays[i]);
            }
            ushort[] regs2 = new ushort[HoliHappyDays.C_DaysQuantity];
            for (int i = 0; i < HoliHappyDays.C_DaysQuantity; i++)
            {
                regs2[i] = HoliHappyDays.PackDay(hh.workHoliDays[i]);
            }

            ModBusError err = ModBusError.NoError;
            bool ok = mdev.WriteRegVariables(slaveNum, begAddr, (ushort)regs.Length, regs, ref err) && err == ModBusError.NoError;
            if (ok)
            {
                ok = mdev.WriteRegVariables(slaveNum, (ushort)(begAddr + regs.Length), (ushort)regs2.Length, regs2, ref err) && err == ModBusError.NoError;
            }
            if (!ok)
            {
                resultMsg = (err == ModBusError.NoError) ? "Нет ответа или данные повреждены" : ("Исключение " + err.ToString());
            }
            return ok;
        }

        #endregion Holidays

        #region Nested Types (1)

        /// <summary>
        /// Праздничные дни и рабочие выходные для записи в прибор.
        /// </summary>
        internal class HoliHappyDays
        {
            /// <summary>
            /// Days of each kind the table holds: the 61 rows the holiday tab fills. Days set at a
            /// larger index are not kept.
            /// </summary>
            public const int C_DaysQuantity = 61;

            public byte HolidaysMask;
            public TimeSpan NoClosingBeginTime;
            public TimeSpan NoClosingEndTime;
            internal DateTime[] happyDays = new DateTime[C_DaysQuantity];
            internal DateTime[] workHoliDays = new DateTime[C_DaysQuantity];

            public void SetHappyDay(int index, DateTime day)
            {
                if (index < C_DaysQuantity)
                {
                    happyDays[index] = day;
                }
            }

            public void SetWorkHoliDay(int index, DateTime day)
            {
                if (index < C_DaysQuantity)
                {
                    workHoliDays[index] = day;
                }
            }

            /// <summary>
            /// SPI packed date; an unset day (MinValue) or an empty cell (MaxValue) gives 0.
            /// </summary>
            internal static ushort PackDay(DateTime day)
            {
                return (day == DateTime.MinValue || day == DateTime.MaxValue) ? (ushort)0 : SPIConvert.SPIPackDate(day);
            }
        }

        #endregion Nested Types
    }
}
