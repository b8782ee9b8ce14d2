/*
 * Builds the list of ModBus variables for one slave flow meter and decodes its archive and event
 * records. The constructor appends typed variables to the inherited variablesList in register
 * order. After each block it passes the index range it just added, a colour from one shared
 * ColorPicker and a caption to MakeNewGroupAndAddToBuf. The static helpers work through a
 * ModBusMasterDevice: the SetTimeOfSearchArcRecord overloads write a time block to a given
 * address, and ReadSingleArcRecord and ReadSingleJournalRecord read a fixed-length run of
 * registers and unpack it into the nested record classes. Multi-register values use the shared
 * static bytesOrder.
 */
using System;
using CALRATOR.ModBusAPI;
using System.Windows.Forms;

namespace CALRATOR.ModBus.SPISC
{
    [Serializable]
    class Device_TFG2S_VRG_01:
        ModBusSlaveDevice
    {
        #region Constructors (1)

        /// <summary>
        /// Every block below follows one pattern. begIndx is the list count before the adds and
        /// endIndx the count after, so the pair spans exactly the variables added in between, with
        /// endIndx one past the last, and that range becomes one group. The address counters grow
        /// by the width of each value, including registers that get no variable, so each variable
        /// lands on its own register.
        /// </summary>
        public Device_TFG2S_VRG_01()
            :base(1, "Расходомер TFG-2S", 30, 1000, 1)
        {
            // One picker per constructed device, so every instance colours its groups in the same
            // order, starting with the first palette entry. Each group call below takes the next
            // colour from it.
            ColorPicker colorPicker = new ColorPicker();
            #region  Мгновенные значения
            // One flag is shared by all float variables in the map, so changing it here changes
            // the argument for every Float32 at once.
            bool Is64BitsPresentation = false;
            int begIndx;
            int endIndx;
            ModBusVariable v;
            // In the input block each 32-bit value spans two 16-bit registers, so the address
            // grows by 2 per variable. Twelve floats and two UInt32 words occupy 0x5000 to 0x501B,
            // which leaves modbusAdr at 0x501C.
            ushort modbusAdr = 0x5000; // 20480
            
            begIndx = variablesList.Count;
            variablesList.Add(new ModBusVariableFloat32("Расход приведенный к стандартным условиям", modbusAdr, ModBusMemSegment.Input, bytesOrder, Is64BitsPresentation, false));
            modbusAdr += 2;
            variablesList.Add(new ModBusVariableFloat32("Номер диапазона", modbusAdr, ModBusMemSegment.Input, bytesOrder, Is64BitsPresentation, false));
            modbusAdr += 2;
            variablesList.Add(new ModBusVariableFloat32("Избыточное давление газа", modbusAdr, ModBusMemSegment.Input, bytesOrder, Is64BitsPresentation, false));
            modbusAdr += 2;
            variablesList.Add(new ModBusVariableFloat32("Абсолютное давление газа", modbusAdr, ModBusMemSegment.Input, bytesOrder, Is64BitsPresentation, false));
            modbusAdr += 2;
            variablesList.Add(new ModBusVariableFloat32("Температура газа", modbusAdr, ModBusMemSegment.Input, bytesOrder, Is64BitsPresentation, false));
            modbusAdr += 2;
            variablesList.Add(new ModBusVariableFloat32("Температура анемометра", modbusAdr, ModBusMemSegment.Input, bytesOrder, Is64BitsPresentation, false));
            modbusAdr += 2;
            variablesList.Add(new ModBusVariableFloat32("Дельта", modbusAdr, ModBusMemSegment.Input, bytesOrder, Is64BitsPresentation, false));
            modbusAdr += 2;
            variablesList.Add(new ModBusVariableFloat32("Число Рейнольдса", modbusAdr, ModBusMemSegment.Input, bytesOrder, Is64BitsPresentation, false));
            modbusAdr += 2;
            variablesList.Add(new ModBusVariableFloat32("MgnModBus.Up", modbusAdr, ModBusMemSegment.Input, bytesOrder, Is64BitsPresentation, false));
            modbusAdr += 2;
            variablesList.Add(new ModBusVariableFloat32("Ток термоанемометра", modbusAdr, ModBusMemSegment.Input, bytesOrder, Is64BitsPresentation, false));
            modbusAdr += 2;
            variablesList.Add(new ModBusVariableFloat32("Сопротивление термометра", modbusAdr, ModBusMemSegment.Input, bytesOrder, Is64BitsPresentation, false));
            modbusAdr += 2;
            variablesList.Add(new ModBusVariableFloat32("Напряжение термоанемометра", modbusAdr, ModBusMemSegment.Input, bytesOrder, Is64BitsPresentation, false));
            modbusAdr += 2;
            // The two status words are marked ShowHex before they are added to the list.
            v = new ModBusVariableUInt32("32-битное слово НС", modbusAdr, ModBusMemSegment.Input, bytesOrder, false, false);
            v.ShowHex = true;
            variablesList.Add(v);
            modbusAdr += 2;
            v = new ModBusVariableUInt32("32-битное слово предупреждений", modbusAdr, ModBusMemSegment.Input, bytesOrder, false, false);
            v.ShowHex = true;
            variablesList.Add(v);
            modbusAdr += 2;
            endIndx = variablesList.Count;
            // This is the first group call, so it gets the first palette colour.
            MakeNewGroupAndAddToBuf(begIndx, endIndx, colorPicker.GetNextColor(), "Мгновенные значения");
            #endregion
            #region Настроечные коэф. с паролем
            // The holding block starts at 0x4000. A UInt16 takes one register, so wBeg++ passes
            // the current address and then steps to the next. The first two values land on 0x4000
            // and 0x4001.
            ushort wBeg = 0x4000; // 16384
            begIndx = variablesList.Count;
            variablesList.Add(new ModBusVariableUInt16("Начало суток (час)", wBeg++, ModBusMemSegment.Holding, false, false));
            variablesList.Add(new ModBusVariableUInt16("Расчётные сутки", wBeg++, ModBusMemSegment.Holding, false, false));
            // Registers 0x4002 and 0x4003 get no variable, so the next three UInt16 values sit at
            // 0x4004, 0x4005 and 0x4006.
            wBeg++;
            wBeg++;
            variablesList.Add(new ModBusVariableUInt16("Количество каналов для архивации", wBeg++, ModBusMemSegment.Holding, false, false));
            variablesList.Add(new ModBusVariableUInt16("Логический номер ВРГ", wBeg++, ModBusMemSegment.Holding, false, false));
            variablesList.Add(new ModBusVariableUInt16("Логический номер ПП", wBeg++, ModBusMemSegment.Holding, false, false));
            // The UInt32 takes wBeg without a post-increment because it needs two registers,
            // 0x4007 and 0x4008. wBeg is moved by 2 afterwards, to 0x4009.
            v = new ModBusVariableUInt32("Управляющий регистр", wBeg, ModBusMemSegment.Holding, bytesOrder, false, false);
            v.ShowHex = true;
            variablesList.Add(v);
            wBeg += 2;
            // The text variable starts at 0x4009 and its width comes from its own Quantity, so
            // every later holding address depends on that class and not on a count written here.
            ModBusVariableTelefonAKO_00 v_txt = new ModBusVariableTelefonAKO_00("Пароль (до 19 символов)", wBeg, ModBusMemSegment.Holding, false);
            variablesList.Add(v_txt);
            wBeg += v_txt.Quantity;
            endIndx = variablesList.Count;
            MakeNewGroupAndAddToBuf(begIndx, endIndx, colorPicker.GetNextColor(), "Настроечные коэф. с паролем");
            #endregion
            #region Настройки 2
            begIndx = variablesList.Count;
            // The date variable is given 7 registers, the same width as the time block that
            // GetDateTimeFrom_TDateTime unpacks.
            variablesList.Add(new ModBusVariableDateAKO_00("Время по прибору", wBeg, ModBusMemSegment.Holding, ModBusDateTimeViewMode.Full, false));
            wBeg += 7;
            variablesList.Add(new ModBusVariableUInt16("Номер архива", wBeg, ModBusMemSegment.Holding, false, false));
            wBeg += 1;
            // Nine registers after the archive number, 7 and then 2, are passed over without
            // variables before the next group starts.
            wBeg += 7;
            wBeg += 2;
            endIndx = variablesList.Count;
            MakeNewGroupAndAddToBuf(begIndx, endIndx, colorPicker.GetNextColor(), "Настройки 2");
            #endregion
            #region Настройки 3
            begIndx = variablesList.Count;
            // From here each Float32 advances wBeg by 2, as in the input block.
            variablesList.Add(new ModBusVariableFloat32("Минимальный расход, м³/ч", wBeg, ModBusMemSegment.Holding, bytesOrder, Is64BitsPresentation, false));
            wBeg += 2;
            variablesList.Add(new ModBusVariableFloat32("Максимальный расход, м³/ч", wBeg, ModBusMemSegment.Holding, bytesOrder, Is64BitsPresentation, false));
            wBeg += 2;
            variablesList.Add(new ModBusVariableFloat32("Порог отсечки по расходу, м³/ч", wBeg, ModBusMemSegment.Holding, bytesOrder, Is64BitsPresentation, false));
            wBeg += 2;
            variablesList.Add(new ModBusVariableFloat32("Договорной расход, м³/ч", wBeg, ModBusMemSegment.Holding, bytesOrder, Is64BitsPresentation, false));
            wBeg += 2;
            variablesList.Add(new ModBusVariableFloat32("Договорной минимальный расход, м³/ч", wBeg, ModBusMemSegment.Holding, bytesOrder, Is64BitsPresentation, false));
            wBeg += 2;
            endIndx = variablesList.Count;
            MakeNewGroupAndAddToBuf(begIndx, endIndx, colorPicker.GetNextColor(), "Настройки 3");
            #endregion
            #region Состав газа
            begIndx = variablesList.Count;
            variablesList.Add(new ModBusVariableFloat32("Метан, %", wBeg, ModBusMemSegment.Holding, bytesOrder, Is64BitsPresentation, false));
            wBeg += 2;
            variablesList.Add(new ModBusVariableFloat32("Этан, %", wBeg, ModBusMemSegment.Holding, bytesOrder, Is64BitsPresentation, false));
            wBeg += 2;
            variablesList.Add(new ModBusVariableFloat32("Пропан, %", wBeg, ModBusMemSegment.Holding, bytesOrder, Is64BitsPresentation, false));
            wBeg += 2;
            variablesList.Add(new ModBusVariableFloat32("н-Бутан, %", wBeg, ModBusMemSegment.Holding, bytesOrder, Is64BitsPresentation, false));
            wBeg += 2;
            variablesList.Add(new ModBusVariableFloat32("2-Метилпропан, %", wBeg, ModBusMemSegment.Holding, bytesOrder, Is64BitsPresentation, false));
            wBeg += 2;
            variablesList.Add(new ModBusVariableFloat32("н-Пентан, %", wBeg, ModBusMemSegment.Holding, bytesOrder, Is64BitsPresentation, false));
            wBeg += 2;
            variablesList.Add(new ModBusVariableFloat32("2-Метилбутан, %", wBeg, ModBusMemSegment.Holding, bytesOrder, Is64BitsPresentation, false));
            wBeg += 2;
            variablesList.Add(new ModBusVariableFloat32("2.2-Диметилпропан, %", wBeg, ModBusMemSegment.Holding, bytesOrder, Is64BitsPresentation, false));
            wBeg += 2;
            variablesList.Add(new ModBusVariableFloat32("н-Гексан, %", wBeg, ModBusMemSegment.Holding, bytesOrder, Is64BitsPresentation, false));
            wBeg += 2;
            variablesList.Add(new ModBusVariableFloat32("н-Гептан, %", wBeg, ModBusMemSegment.Holding, bytesOrder, Is64BitsPresentation, false));
            wBeg += 2;
            variablesList.Add(new ModBusVariableFloat32("Водород, %", wBeg, ModBusMemSegment.Holding, bytesOrder, Is64BitsPresentation, false));
            wBeg += 2;
            variablesList.Add(new ModBusVariableFloat32("Водяной пар, %", wBeg, ModBusMemSegment.Holding, bytesOrder, Is64BitsPresentation, false));
            wBeg += 2;
            variablesList.Add(new ModBusVariableFloat32("Сульфид водорода, %", wBeg, ModBusMemSegment.Holding, bytesOrder, Is64BitsPresentation, false));
            wBeg += 2;
            variablesList.Add(new ModBusVariableFloat32("Гелий, %", wBeg, ModBusMemSegment.Holding, bytesOrder, Is64BitsPresentation, false));
            wBeg += 2;
            variablesList.Add(new ModBusVariableFloat32("Аргон, %", wBeg, ModBusMemSegment.Holding, bytesOrder, Is64BitsPresentation, false));
            wBeg += 2;
            variablesList.Add(new ModBusVariableFloat32("Азот, %", wBeg, ModBusMemSegment.Holding, bytesOrder, Is64BitsPresentation, false));
            wBeg += 2;
            variablesList.Add(new ModBusVariableFloat32("Кислород, %", wBeg, ModBusMemSegment.Holding, bytesOrder, Is64BitsPresentation, false));
            wBeg += 2;
            variablesList.Add(new ModBusVariableFloat32("Диоксид углерода, %", wBeg, ModBusMemSegment.Holding, bytesOrder, Is64BitsPresentation, false));
            wBeg += 2;
            variablesList.Add(new ModBusVariableFloat32("Плотность, кг/м³", wBeg, ModBusMemSegment.Holding, bytesOrder, Is64BitsPresentation, false));
            wBeg += 2;
            variablesList.Add(new ModBusVariableFloat32("Влажность, %", wBeg, ModBusMemSegment.Holding, bytesOrder, Is64BitsPresentation, false));
            wBeg += 2;
            // One more two-register slot after the last composition value is skipped, so the next
            // group begins 2 registers later.
            wBeg += 2;
            endIndx = variablesList.Count;
            MakeNewGroupAndAddToBuf(begIndx, endIndx, colorPicker.GetNextColor(), "Состав газа");
            #endregion
            #region Настроечные коэф. 4
            begIndx = variablesList.Count;
            variablesList.Add(new ModBusVariableFloat32("Диаметр трубы (внутр.), мм", wBeg, ModBusMemSegment.Holding, bytesOrder, Is64BitsPresentation, false));
            wBeg += 2;
            variablesList.Add(new ModBusVariableFloat32("Барометрическое давление, МПа", wBeg, ModBusMemSegment.Holding, bytesOrder, Is64BitsPresentation, false));
            wBeg += 2;
            variablesList.Add(new ModBusVariableFloat32("Договорное давление, МПа", wBeg, ModBusMemSegment.Holding, bytesOrder, Is64BitsPresentation, false));
            wBeg += 2;
            variablesList.Add(new ModBusVariableFloat32("Договорная температура, °С", wBeg, ModBusMemSegment.Holding, bytesOrder, Is64BitsPresentation, false));
            wBeg += 2;
            // Three two-register slots, 6 registers in all, between the fourth and fifth floats
            // get no variable. The last two floats of the group sit after them.
            wBeg += 2;
            wBeg += 2;
            wBeg += 2;
            variablesList.Add(new ModBusVariableFloat32("Максимальная температура, °С", wBeg, ModBusMemSegment.Holding, bytesOrder, Is64BitsPresentation, false));
            wBeg += 2;
            variablesList.Add(new ModBusVariableFloat32("Минимальная температура, °С", wBeg, ModBusMemSegment.Holding, bytesOrder, Is64BitsPresentation, false));
            wBeg += 2;
            endIndx = variablesList.Count;
            MakeNewGroupAndAddToBuf(begIndx, endIndx, colorPicker.GetNextColor(), "Настроечные коэф. 4");
            #endregion
            #region Настройки 5
            begIndx = variablesList.Count;
            variablesList.Add(new ModBusVariableFloat32("Максимальное значение тока ДД, А", wBeg, ModBusMemSegment.Holding, bytesOrder, Is64BitsPresentation, false));
            wBeg += 2;
            variablesList.Add(new ModBusVariableFloat32("Минимальное значение тока ДД, А", wBeg, ModBusMemSegment.Holding, bytesOrder, Is64BitsPresentation, false));
            wBeg += 2;
            variablesList.Add(new ModBusVariableFloat32("Верхний порог срабатывания НС по току ДД, А", wBeg, ModBusMemSegment.Holding, bytesOrder, Is64BitsPresentation, false));
            wBeg += 2;
            variablesList.Add(new ModBusVariableFloat32("Нижний порог срабатывания НС по току ДД, А", wBeg, ModBusMemSegment.Holding, bytesOrder, Is64BitsPresentation, false));
            wBeg += 2;
            variablesList.Add(new ModBusVariableFloat32("Верхний предел измерения давления ДД, МПа", wBeg, ModBusMemSegment.Holding, bytesOrder, Is64BitsPresentation, false));
            wBeg += 2;
            variablesList.Add(new ModBusVariableFloat32("Нижний предел измерения давления ДД, МПа", wBeg, ModBusMemSegment.Holding, bytesOrder, Is64BitsPresentation, false));
            wBeg += 2;
            // Twelve registers after the six current and pressure limits are skipped without
            // variables.
            wBeg += 2;
            wBeg += 2;
            wBeg += 2;
            wBeg += 2;
            wBeg += 2;
            wBeg += 2;
            endIndx = variablesList.Count;
            MakeNewGroupAndAddToBuf(begIndx, endIndx, colorPicker.GetNextColor(), "Настройки 5");
            #endregion
            #region Настройки 6
            begIndx = variablesList.Count;
            wBeg += 2;
            v.ShowHex = true;
            wBeg += 2;
            wBeg += 10;
            wBeg += 2;
            wBeg += 2;
            wBeg += 10;
            wBeg += 10;
            wBeg += 10;
            endIndx = variablesList.Count;
            MakeNewGroupAndAddToBuf(begIndx, endIndx, colorPicker.GetNextColor(), "Настройки 6");
            #endregion
            #region Настройки 7
            begIndx = variablesList.Count;
            wBeg += 2;
            wBeg += 2;
            wBeg += 2;
            wBeg += 2;
            wBeg += 2;
            wBeg += 2;
            wBeg += 2;
            wBeg += 2;
            endIndx = variablesList.Count;
            MakeNewGroupAndAddToBuf(begIndx, endIndx, colorPicker.GetNextColor(), "Настройки 7");
            #endregion
            #region Другие массивы
            ushort wEnd = wBeg;
            ColorPicker cp = colorPicker;
            begIndx = variablesList.Count;
            for (int i = 0; i < 16; i += 2)
            {
            }
            wEnd += 16;
            endIndx = variablesList.Count;
            MakeNewGroupAndAddToBuf(begIndx, endIndx, cp.GetNextColor(), "числа Рейнольдса");
            begIndx = variablesList.Count;
            for (int i = 0; i < 16; i += 2)
            {
            }
            endIndx = variablesList.Count;
            wEnd += 16;
            MakeNewGroupAndAddToBuf(begIndx, endIndx, cp.GetNextColor(), "Коэффициенты А");
            begIndx = variablesList.Count;
            for (int i = 0; i < 16; i += 2)
            {
            }
            wEnd += 16;
            endIndx = variablesList.Count;
            MakeNewGroupAndAddToBuf(begIndx, endIndx, cp.GetNextColor(), "Коэффициенты N");
            begIndx = variablesList.Count;
            for (int i = 0; i < 16; i += 2)
            {
            }
            wEnd += 16;
            endIndx = variablesList.Count;
            MakeNewGroupAndAddToBuf(begIndx, endIndx, cp.GetNextColor(), "Коэффициенты B");
            begIndx = variablesList.Count;
            for (int i = 0; i < 16; i += 2)
            {
            }
            wEnd += 16;
            endIndx = variablesList.Count;
            MakeNewGroupAndAddToBuf(begIndx, endIndx, cp.GetNextColor(), "Коэффициенты M");
            begIndx = variablesList.Count;
            for (int i = 0; i < 16; i += 2)
            {
            }
            wEnd += 16;
            endIndx = variablesList.Count;
            MakeNewGroupAndAddToBuf(begIndx, endIndx, cp.GetNextColor(), "диапазоны по давлению");
            #endregion
            #region Состояние архива событий
            ushort dev_reg_addr = 0x7000; // 28672
            begIndx = variablesList.Count;
            dev_reg_addr += 2;
            dev_reg_addr += 2;  // Длина одной записи в регистрах
            dev_reg_addr += 2; // Версия устройства
            dev_reg_addr += 7;
            dev_reg_addr += 7;
            endIndx = variablesList.Count;
            MakeNewGroupAndAddToBuf(begIndx, endIndx, colorPicker.GetNextColor(), "Состояние архива событий");
            #endregion
            #region Состояние архива суточных отчётов
            dev_reg_addr = 0x8000; // 32768
            begIndx = variablesList.Count;
            dev_reg_addr += 7;
            dev_reg_addr += 2;
            dev_reg_addr += 2;
            dev_reg_addr += 4;
            dev_reg_addr += 4;
            dev_reg_addr += 4;
            dev_reg_addr ++;
            dev_reg_addr ++;
            dev_reg_addr ++;
            dev_reg_addr ++;
            dev_reg_addr ++;
            v = new ModBusVariableUInt16("CRC16", dev_reg_addr, ModBusMemSegment.Holding, false, false);
            v.ShowHex = true;
            dev_reg_addr ++;
            endIndx = variablesList.Count;
            MakeNewGroupAndAddToBuf(begIndx, endIndx, colorPicker.GetNextColor(), "Доп. данные");
            #endregion
        }

        #endregion Constructors
        #region static methods
        /// <summary>
        /// Reads a 7-register time block: offset+0 seconds, +1 minutes, +2 hours, +4 day, +5 month,
        /// +6 years after 2000. Register +3 is ignored. For example, {30, 15, 10, 0, 5, 3, 24}
        /// gives 2024-03-05 10:15:30. An out-of-range field such as month 0, or an offset too close
        /// to the end of the array, throws inside the try. The catch swallows it, so the result is
        /// then DateTime.MinValue.
        /// </summary>
        internal static DateTime GetDateTimeFrom_TDateTime(ushort[] regsBuf, int offset)
        {
            DateTime dt = DateTime.MinValue;
            try
            {
                dt = new DateTime(regsBuf[offset + 6] + 2000, regsBuf[offset + 5], regsBuf[offset + 4], regsBuf[offset + 2], regsBuf[offset + 1], regsBuf[offset + 0]);
            }
            catch
            { }
            return dt;
        }
        /// <summary>
        /// Loads buf[offset+2], +3, +0 and +1 into Byte0..Byte3 of the block and returns its
        /// Float0. The two 2-byte halves are swapped and the order inside each half is kept.
        /// </summary>
        static float GetFloatFromBuf(byte[] buf, int offset)
        {
            Convert8BytesBlock cv = default(Convert8BytesBlock);
            cv.Byte0 = buf[offset + 2];
            cv.Byte1 = buf[offset + 3];
            cv.Byte2 = buf[offset];
            cv.Byte3 = buf[offset + 1];
            return cv.Float0;
        }
        /// <summary>
        /// Same idea for 8 bytes. The 2-byte pairs go in reverse order (bytes 6,7 first, then 4,5,
        /// 2,3, 0,1), with each pair's own byte order kept, and the block's Double0 is returned.
        /// </summary>
        static double GetDoubleFromBuf(byte[] buf, int offset)
        {
            Convert8BytesBlock tmp = default(Convert8BytesBlock);
            tmp.Byte0 = buf[offset + 6];
            tmp.Byte1 = buf[offset + 7];
            tmp.Byte2 = buf[offset + 4];
            tmp.Byte3 = buf[offset + 5];
            tmp.Byte4 = buf[offset + 2];
            tmp.Byte5 = buf[offset + 3];
            tmp.Byte6 = buf[offset + 0];
            tmp.Byte7 = buf[offset + 1];
            return tmp.Double0;
        }

        /// <summary>
        /// Takes four registers. The first register fills Byte6 and Byte7 and the last fills Byte0
        /// and Byte1, each as high byte then low byte. For example, {0x1122, 0x3344, 0x5566,
        /// 0x7788} gives Byte0..Byte7 = 77 88 55 66 33 44 11 22.
        /// </summary>
        static double GetDoubleFromRegs(ushort[] buf, int offset)
        {
            Convert8BytesBlock tmp = default(Convert8BytesBlock);
            tmp.Byte6 = (byte)(buf[offset] >> 8);
            tmp.Byte7 = (byte)(buf[offset] & 0xff);
            offset++;
            tmp.Byte4 = (byte)(buf[offset] >> 8);
            tmp.Byte5 = (byte)(buf[offset] & 0xff);
            offset++;
            tmp.Byte2 = (byte)(buf[offset] >> 8);
            tmp.Byte3 = (byte)(buf[offset] & 0xff);
            offset++;
            tmp.Byte0 = (byte)(buf[offset] >> 8);
            tmp.Byte1 = (byte)(buf[offset] & 0xff);

            return tmp.Double0;
        }

        /// <summary>
        /// Выставить время на расходомере, с которога будет произведён поиск
        /// </summary>
        /// <param name="time">Время с которого будет производиться поиск</param>
        /// <param name="begAddr">Адрес регистра с которого начинается структура поиска</param>
        /// <param name="arcNumber">Номер архива</param>
        /// <returns>null если успешно</returns>
        internal static string SetTimeOfSearchArcRecord(ModBusMasterDevice mdevref, DateTime time, ushort begAddr, ushort arcNumber)
        {
            string error = null;

            // Eight registers: the archive number, then a time block in the same order that
            // GetDateTimeFrom_TDateTime reads. Seconds, minutes and the fourth register are
            // written as 0, so only the hour of the given time is kept. The year is sent as an
            // offset from 2000.
            ushort[] regs = new ushort[] { 
                arcNumber, // Номер архива
                0,
                0,
                (ushort)time.Hour,
                0,
                (ushort)time.Day,
                (ushort)time.Month,
                (ushort)(time.Year - 2000)
            };

            ModBusError to_err = default(ModBusError);
            // The write is tried twice. Only when the second attempt also fails is the ModBusError
            // from that attempt turned into the returned text, so null means one of the two writes
            // succeeded.
            if (!mdevref.WriteRegVariables(0, begAddr, (ushort)regs.Length, regs, ref to_err))
            {
                if (!mdevref.WriteRegVariables(0, begAddr, (ushort)regs.Length, regs, ref to_err))
                {
                    error = to_err.ToString();
                }
            }
            return error;
        }

        /// <summary>
        /// Same as the overload above without the leading archive number: seven registers, a
        /// whole-hour time block starting directly at begAddr, and the same one-retry rule.
        /// </summary>
        internal static string SetTimeOfSearchArcRecord(ModBusMasterDevice mdevref, DateTime time, ushort begAddr)
        {
            string error = null;

            ushort[] regs = new ushort[] { 
                0,
                0,
                (ushort)time.Hour,
                0,
                (ushort)time.Day,
                (ushort)time.Month,
                (ushort)(time.Year - 2000)
            };

            ModBusError to_err = default(ModBusError);
            if (!mdevref.WriteRegVariables(0, begAddr, (ushort)regs.Length, regs, ref to_err))
            {
                if (!mdevref.WriteRegVariables(0, begAddr, (ushort)regs.Length, regs, ref to_err))
                {
                    error = to_err.ToString();
                }
            }
            return error;
        }

        /// <summary>
        /// Reads one archive record as a fixed block of registers, with one retry. On failure it
        /// returns null and sets errorStr. On success it unpacks the fields in register order, and
        /// errorStr stays null.
        /// </summary>
        internal static ArchiveSingleRecord ReadSingleArcRecord(ModBusMasterDevice mdevref, out string errorStr, ushort begAddr)
        {
            ArchiveSingleRecord oneRecord = new ArchiveSingleRecord();
            errorStr = null;
            // 3 address registers + 7 time + three 4-register doubles + two 2-register floats + 1
            // + 1 + 13 time slots + 1 checksum = 42 registers. Changing C_TimeNSQuantity changes
            // both this length and the loop below.
            int recordLength = 3 + 7 + 4 + 4 + 4 + 2 + 2 + 1 + 1 + ArchiveSingleRecord.C_TimeNSQuantity + 1;
            ushort[] buf4Read = new ushort[recordLength];
            ModBusError err = default(ModBusError);
            bool ok = mdevref.ReadRegVariables(0, false, begAddr, (ushort)buf4Read.Length, ref err, buf4Read);
            if (!ok)
            {
                ok = mdevref.ReadRegVariables(0, false, begAddr, (ushort)buf4Read.Length, ref err, buf4Read);
            }
            if (!ok)
            {
                // The record created at the start is dropped, so callers must check for null
                // rather than for empty fields.
                oneRecord = null;
                errorStr = err.ToString();
            }
            else
            {
                // One conversion block is reused for every value. Each Load call overwrites its
                // bytes before the matching Double0 or Float0 is read.
                Convert8BytesBlock cv = default(Convert8BytesBlock);
                int offs = 0;

                // The first register is shifted by 16, the second by 8, and the three are OR-ed
                // together. For example, {0x01, 0x02, 0x03} gives 0x010203.
                oneRecord.Adr = (((uint)buf4Read[offs]) <<  16) | (((uint)buf4Read[offs + 1]) <<  8) | buf4Read[offs + 2];
                offs += 3;

                oneRecord.RecordDate = GetDateTimeFrom_TDateTime(buf4Read, offs);
                offs += 7;

                // Each double spans four registers and each float two, decoded with the shared
                // bytesOrder and not with the private helpers above.
                cv.LoadDataFromFourModbusRegs(buf4Read, offs, bytesOrder);
                oneRecord.Vn = cv.Double0;
                offs += 4;

                cv.LoadDataFromFourModbusRegs(buf4Read, offs, bytesOrder);
                oneRecord.Vvost_n = cv.Double0;
                offs += 4;

                cv.LoadDataFromFourModbusRegs(buf4Read, offs, bytesOrder);
                oneRecord.Vsum_n = cv.Double0;
                offs += 4;

                cv.LoadDataFromTwoModbusRegs(buf4Read, offs, bytesOrder);
                oneRecord.Tsr = cv.Float0;
                offs += 2;

                cv.LoadDataFromTwoModbusRegs(buf4Read, offs, bytesOrder);
                oneRecord.Psr = cv.Float0;
                offs += 2;

                oneRecord.Kod_NS = buf4Read[offs];
                offs++;

                oneRecord.cnt_has = buf4Read[offs];
                offs++;

                // Traced for the 42-register buffer: offs is 28 here, the loop copies 13 slots and
                // leaves offs at 41, and 41 < 42 lets the checksum be read. Both guards only stop
                // early if the buffer is shorter than the record.
                for (int i = 0; (i < ArchiveSingleRecord.C_TimeNSQuantity) && (offs < buf4Read.Length); i++, offs++)
                {
                     oneRecord.timeNS[i] = buf4Read[offs];
                }

                if (offs < buf4Read.Length)
                {
                    oneRecord.CRC16 = buf4Read[offs];
                }
            }
            return oneRecord;
        }

        /// <summary>
        /// Reads one 19-register event record, with one retry. It returns null with errorStr set on
        /// failure, or a filled EventSingleRecord with errorStr null.
        /// </summary>
        internal static EventSingleRecord ReadSingleJournalRecord(ModBusMasterDevice mdevref, out string errorStr, ushort begAddr)
        {
            EventSingleRecord oneRecord = null;
            errorStr = null;
            // Layout: 7 time registers, event id, data type id, parameter id, byte count, 6 data
            // registers (12 bytes), access and checksum, so 7 + 4 + 6 + 2 = 19.
            ushort[] buf4Read = new ushort[19];
            ModBusError err = default(ModBusError);
            // Set only when both reads fail, and it decides whether a record is built.
            int error = 0;
            bool ok = mdevref.ReadRegVariables(0, false, begAddr, 19, ref err, buf4Read);
            if (!ok)
            {
                ok = mdevref.ReadRegVariables(0, false, begAddr, 19, ref err, buf4Read);
                if (!ok)
                {
                    errorStr = err.ToString();
                    error++;
                }
            }
            if (error == 0)
            {
                oneRecord = new EventSingleRecord();
                int offs = 0;
                oneRecord.EventTS = GetDateTimeFrom_TDateTime(buf4Read, offs);
                offs += 7;
                oneRecord.EventID = buf4Read[offs++];
                int typeID = buf4Read[offs++];
                oneRecord.ParamID = buf4Read[offs++];
                int bytesCount = buf4Read[offs++];
                byte[] data = new byte[12];
                // Each data register is split high byte first, so register 0x1234 becomes bytes
                // 0x12, 0x34.
                for (int xj = 0; xj < 6; xj++)
                {
                    data[2 * xj] = (byte)(buf4Read[offs] >> 8);
                    data[2 * xj + 1] = (byte)(buf4Read[offs] & 0xff);
                    offs++;
                }
                // All 12 bytes are passed on. The byte count is only stored and does not trim
                // the data.
                oneRecord.LoadAndConvertData(data, bytesCount, typeID);
                // After the 6 data registers offs is 17, so the access value comes from register
                // 17 and the checksum from register 18, the last one read.
                oneRecord.Access = buf4Read[offs++];
                oneRecord.CRC16 = buf4Read[offs];
            }
            return oneRecord;
        }

        #endregion static methods
        #region Fields (2)

        /// <summary>
        /// Static and shared by every instance, by the constructor's multi-register variables and
        /// by the archive record reader.
        /// </summary>
        internal static ModBusBytesOrder bytesOrder = ModBusBytesOrder.DCBA;

        #endregion Fields

        #region Nested Types (4)


        /// <summary>
        /// Holds one decoded archive record. ReadSingleArcRecord fills the fields in the order they
        /// appear in the register block.
        /// </summary>
        internal class ArchiveSingleRecord
        {
            /// <summary>
            /// Sets both the timeNS array size and the 13-register share of the record length that
            /// ReadSingleArcRecord reads.
            /// </summary>
            public const int C_TimeNSQuantity = 13;

            public bool NoData;
            public DateTime RecordDate;
            public uint Adr;
            public double Vn;
            public double Vvost_n;
            public double Vsum_n;
            public float Tsr;
            public float Psr;
            public ushort cnt_has;
            public ushort Kod_NS;
            public ushort CRC16;
            /// <summary>
            /// Allocated per instance, so the reader can copy straight into it without creating the
            /// array.
            /// </summary>
            public ushort[] timeNS = new ushort[C_TimeNSQuantity];
        }

        /// <summary>
        /// Holds one decoded event-journal record. ReadSingleJournalRecord sets the time, ids,
        /// access and checksum, and passes the data bytes through LoadAndConvertData.
        /// </summary>
        internal class EventSingleRecord
        {
            #region Properties (1)

            /// <summary>
            /// Maps EventID values 1 to 8 to fixed texts. Any other value, including 0, leaves tmp
            /// null, so callers get null for an unknown event.
            /// </summary>
            public string EventTxt
            {
                get
                {
                    string tmp = null;
                    switch (EventID)
                    {
                        case 0x1:
                            tmp = "отключение питания";
                            break;
                        case 0x2:
                            tmp = "включение питания";
                            break;
                        case 0x3:
                            tmp = "изменение коэффициентов через АРМ";
                            break;
                        case 0x4:
                            tmp = "изменение коэффициентов через меню пользователя";
                            break;
                        case 0x5:
                            tmp = "НС ДД";
                            break;
                        case 0x6:
                            tmp = "НС ДТ";
                            break;
                        case 0x7:
                            tmp = "НС Охранная сигнализация";
                            break;
                        case 0x8:
                            tmp = "Инициализация архива";
                            break;
                    }
                    return tmp;
                }
            }
        #endregion Properties
        #region Methods (2)

            #region Public methods (2)

            /// <summary>
            /// Stores the type id and byte count as ushort and keeps the data only as hex text.
            /// typeID is not used to interpret the bytes.
            /// </summary>
            public void LoadAndConvertData(byte[] data, int bytesCount, int typeID)
            {
                ParamDataTypeID = (ushort)typeID;
                BytesCount = (ushort)bytesCount;
                // BitConverter.ToString writes hyphen-separated hex pairs. For 12 bytes that is 12
                // × 2 digits plus 11 hyphens, 35 characters. Data receives the same string.
                DataRAW = BitConverter.ToString(data, 0, data.Length);
                Data = DataRAW;
            }

            #endregion Public methods

            #endregion Methods
            #region Fields (12)

            public DateTime EventTS;
            public uint EventNumber;
            public ushort EventID;
            public ushort ParamDataTypeID;
            public ushort ParamID;
            public ushort BytesCount;
            public string DataRAW;
            public string Data;
            public ushort Access;
            public ushort CRC16;

            #endregion Fields
        }

        #endregion Nested Types
    }
}
