/*
 * Converts between DateTime or TimeSpan values and 16-bit forms. A date becomes a day number in
 * which 2000-01-01 packs to 1, and a time of day becomes a count of 1/65536 parts of a day. Each
 * unpack method reverses its pack method, and SPIUnpackDateTime combines both unpack steps into
 * one DateTime.
 */
using System;

namespace SPIAPI
{
    class SPIConvert
    {
        public static ushort SPIPackDate(DateTime date)
        {
            UInt16[] months = new UInt16[] { 0x001, 0x020, 0x03C, 0x05B, 
		            0x079, 0x098, 0x0B6, 0x0D5,
		            0x0F4, 0x112, 0x131, 0x14F };

            int y = date.Year % 100;
            int m = date.Month;
            int d = date.Day;

            // Only Year % 100 is used, so a date in another century packs like its counterpart in
            // 2000–2099. For example, 2001-01-01 gives 365+1+0+1 = 367, and 2024-03-15 gives
            // 8760+15+6+60 = 8841.
            int days = y * 365 + d + (y >> 2) + months[m - 1];

            if (((y & 0x03) == 0) && (m < 3)) days--; // Не учитываем високосность текущего года.
            if (days > 60 && (((date.Year / 100) & 0x03) > 0)) days--; // Исключаем 29е февраля 2100-х годов

            return (UInt16)days;
        }

        public static DateTime SPIUnpackDate(UInt16 packedDate)
        {
            UInt16[] months = new UInt16[] { 1, 32, 60, 91, 121, 152,
                                            182, 213, 244, 274, 305, 335 };
            packedDate--;

            int y;
            int ostatok;
            // After the decrement, the value counts days since 2000-01-01. Dividing by 365 gives a
            // first guess at the year, which the steps below lower by one when leap days exceed
            // the remainder.
            y = Math.DivRem(packedDate, 365, out ostatok);
            ostatok += 1;

            if (y > 0) ostatok--;
            if (ostatok == 0)
            {
                ostatok += 365;
                y--;
                if (y == 0)
                {
                    ostatok++;
                }
            }

            if (y > 0)
            {
                // (y-1)>>2 counts the leap years from 2004 that precede year y. The extra day of
                // 2000 was removed by the decrement for y > 0.
                if ((y - 1) >> 2 >= ostatok)
                {
                    y--;
                    ostatok += 365;
                }
                ostatok -= (y - 1) >> 2;
            }

            int m = 0;
            int days = ostatok;

            // In a leap year, day 60 is February 29: ostatok stays 60, while days moves back one
            // so that March onward fits the non-leap table.
            if (((y & 3) == 0) && ostatok > 59)
            {
                days--;
                if (ostatok > 60)
                {
                    ostatok--;
                }
            }

	    // вычисляем номер текущего месяца 
            while ((m < 11) && (days >= months[m + 1])) m++;
            // For example, 60 unpacks to 2000-02-29, 61 to 2000-03-01, and 8841 to 2024-03-15.
            return new DateTime(2000 + y, m + 1, ostatok - months[m] + 1);
        }

        public static ushort SPIPackTime(TimeSpan time)
        {
            uint _time = (UInt32)((time.Hours * 60 + time.Minutes) * 60 + time.Seconds);
            // Multiplying by 512/675 maps 0–86399 seconds onto 0–65535. For example, 12:00:00,
            // which is 43200 s, gives 32768.
            return (ushort)((_time << 9) / 675);
        }

        public static TimeSpan SPIUnpackTime(ushort packedTime)
        {
            // Gives the latest second that packs to the value, so unpacking 2730 gives 01:00:00
            // and 65535 gives 23:59:59.
            int hours = ((packedTime + 1) * 675 - 1) >> 9;
            int seconds;
            // The value first holds seconds of the day. DivRem turns it into whole minutes plus
            // leftover seconds, and the minutes are then split into hours and minutes.
            hours = Math.DivRem(hours, 60, out seconds);
            return new TimeSpan(hours / 60, hours % 60, seconds);
        }

        /// <summary>
        /// Applies the date steps of SPIUnpackDate and the time steps of SPIUnpackTime unchanged to
        /// build one DateTime.
        /// </summary>
        public static DateTime SPIUnpackDateTime(ushort packedDate, ushort packedTime)
        {
            UInt16[] months = new UInt16[] { 1, 32, 60, 91, 121, 152,
                                            182, 213, 244, 274, 305, 335 };
            packedDate--;

            int y;
            int ostatok;
            y = Math.DivRem(packedDate, 365, out ostatok);
            ostatok += 1;

            if (y > 0) ostatok--;
            if (ostatok == 0)
            {
                ostatok += 365;
                y--;
                if (y == 0)
                {
                    ostatok++;
                }
            }

            if (y > 0)
            {
                if ((y - 1) >> 2 >= ostatok)
                {
                    y--;
                    ostatok += 365;
                }
                ostatok -= (y - 1) >> 2;
            }
            
	    int m = 0;
            int days = ostatok;

            if (((y & 3) == 0) && ostatok > 59)
            {
                days--;
                if (ostatok > 60)
                {
                    ostatok--;
                }
            }

// Вычисляем номер текущего месяца 
            while ((m < 11) && (days >= months[m + 1])) m++;

            int hours = ((packedTime + 1) * 675 - 1) >> 9;
            int seconds;
            hours = Math.DivRem(hours, 60, out seconds);
            return new DateTime(2000 + y, m + 1, ostatok - months[m] + 1, (hours / 60), (hours % 60), seconds);
        }
    }
}
