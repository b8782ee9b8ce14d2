/*
 * Describes the register map of a TFG-S gas flow meter with converter as a Modbus slave. The
 * constructor appends typed variables in address order, and after each run it calls
 * MakeNewGroupAndAddToBuf with the index range just added, a colour and a caption. Float32 and
 * UInt32 values span two registers, UInt16 one, and each hour's two byte variables share one
 * register. The day-archive addresses here (68 for the date, 70 for daily data, 80 onward for
 * hourly data) are the ones FormReadSPiArchieves writes and reads in TFG mode.
 */
using System;
using CALRATOR.ModBusAPI;
using System.Drawing;

namespace CALRATOR.ModBus.SPISC
{
    /// <summary>
    /// Marked serializable, so any field added to this class must also be serializable for the
    /// object to serialize.
    /// </summary>
    [Serializable]
    public class ModBusSlaveDeviceTFG_S_Conv : ModBusSlaveDevice
    {
        /// <summary>
        /// Groups follow one pattern: i1 is the list count before a group is added and i2 the count
        /// after, so each group covers indices i1 up to but not including i2. i1 starts at whatever
        /// count the base constructor left.
        /// </summary>
        public ModBusSlaveDeviceTFG_S_Conv()
            : base(1, "Расходомер газа TFG-S + конвертер", 400, 1000, 2)
        {
            ModBusBytesOrder curBytesOrder = ModBusBytesOrder.BigEndian;
            bool noSigned = false;
            int i1 = variablesList.Count;
            // Current values take registers 0–17: seven Float32 pairs at 0–13, a byte at 14, a
            // UInt32 at 15–16 and a UInt16 at 17.
            variablesList.Add(new ModBusVariableFloat32("Расход, м³/ч", 0, ModBusMemSegment.Holding, curBytesOrder, noSigned, false));
            variablesList.Add(new ModBusVariableFloat32("Температура, °C", 2, ModBusMemSegment.Holding, curBytesOrder, noSigned, false));
            variablesList.Add(new ModBusVariableFloat32("Давление, МПа", 4, ModBusMemSegment.Holding, curBytesOrder, noSigned, false));
            variablesList.Add(new ModBusVariableFloat32("Термоанемометр", 6, ModBusMemSegment.Holding, curBytesOrder, noSigned, false));
            variablesList.Add(new ModBusVariableFloat32("Термометр", 8, ModBusMemSegment.Holding, curBytesOrder, noSigned, false));
            variablesList.Add(new ModBusVariableFloat32("Ток ДД, мА", 10, ModBusMemSegment.Holding, curBytesOrder, noSigned, false));
            variablesList.Add(new ModBusVariableFloat32("Число Рейнольдса", 12, ModBusMemSegment.Holding, curBytesOrder, noSigned, false));
            variablesList.Add(new ModBusVariableByte("Номер диапазона", 14, ModBusMemSegment.Holding, false, false));
            variablesList.Add(new ModBusVariableUInt32("Дата + час", 15, ModBusMemSegment.Holding, curBytesOrder, false, false));
            variablesList.Add(new ModBusVariableUInt16("Мин. и сек.", 17, ModBusMemSegment.Holding, false, false));
            int i2 = variablesList.Count;
            MakeNewGroupAndAddToBuf(i1, i2, Color.LightGreen, "Текущие значения");
            //////////////////
            i1 = i2;
            // Pressure settings continue from 18 in steps of 2, ending with registers 26–27.
            variablesList.Add(new ModBusVariableFloat32("Iмин, мА", 18, ModBusMemSegment.Holding, curBytesOrder, noSigned, false));
            variablesList.Add(new ModBusVariableFloat32("Iмакс, мА", 20, ModBusMemSegment.Holding, curBytesOrder, noSigned, false));
            variablesList.Add(new ModBusVariableFloat32("Рмакс, МПа", 22, ModBusMemSegment.Holding, curBytesOrder, noSigned, false));
            variablesList.Add(new ModBusVariableFloat32("Ротс, МПа", 24, ModBusMemSegment.Holding, curBytesOrder, noSigned, false));
            variablesList.Add(new ModBusVariableFloat32("Рраб, МПа", 26, ModBusMemSegment.Holding, curBytesOrder, noSigned, false));
            i2 = variablesList.Count;
            MakeNewGroupAndAddToBuf(i1, i2, Color.MistyRose, "Давление");
            //////////////////
            i1 = i2;
            // Flow ranges take registers 28 to 39, two per value.
            variablesList.Add(new ModBusVariableFloat32("Qmin, м³/ч", 28, ModBusMemSegment.Holding, curBytesOrder, noSigned, false));
            variablesList.Add(new ModBusVariableFloat32("Qmax, м³/ч", 30, ModBusMemSegment.Holding, curBytesOrder, noSigned, false));
            variablesList.Add(new ModBusVariableFloat32("Qотс, м³/ч", 32, ModBusMemSegment.Holding, curBytesOrder, noSigned, false));
            variablesList.Add(new ModBusVariableFloat32("Qдог(НС ДР), м³/ч", 34, ModBusMemSegment.Holding, curBytesOrder, noSigned, false));
            variablesList.Add(new ModBusVariableFloat32("Qдог(Q < Qmin), м³/ч", 36, ModBusMemSegment.Holding, curBytesOrder, noSigned, false));
            variablesList.Add(new ModBusVariableFloat32("Qдог(P < Pотс), м³/ч", 38, ModBusMemSegment.Holding, curBytesOrder, noSigned, false));
            i2 = variablesList.Count;
            MakeNewGroupAndAddToBuf(i1, i2, Color.PeachPuff, "Диапазоны");

            /////////////////////
            i1 = i2;
            // Gas composition (40–57) and pipe diameter (58–59) are declared in the Input segment,
            // unlike the Holding values around them.
            variablesList.Add(new ModBusVariableFloat32("Метан", 40, ModBusMemSegment.Input, curBytesOrder, noSigned, false));
            variablesList.Add(new ModBusVariableFloat32("Этан", 42, ModBusMemSegment.Input, curBytesOrder, noSigned, false));
            variablesList.Add(new ModBusVariableFloat32("Пропан", 44, ModBusMemSegment.Input, curBytesOrder, noSigned, false));
            variablesList.Add(new ModBusVariableFloat32("Бутан", 46, ModBusMemSegment.Input, curBytesOrder, noSigned, false));
            variablesList.Add(new ModBusVariableFloat32("Пентан", 48, ModBusMemSegment.Input, curBytesOrder, noSigned, false));
            variablesList.Add(new ModBusVariableFloat32("Азот", 50, ModBusMemSegment.Input, curBytesOrder, noSigned, false));
            variablesList.Add(new ModBusVariableFloat32("СО2", 52, ModBusMemSegment.Input, curBytesOrder, noSigned, false));
            variablesList.Add(new ModBusVariableFloat32("Кислород", 54, ModBusMemSegment.Input, curBytesOrder, noSigned, false));
            variablesList.Add(new ModBusVariableFloat32("Плотность", 56, ModBusMemSegment.Input, curBytesOrder, noSigned, false));
            i2 = variablesList.Count;
            MakeNewGroupAndAddToBuf(i1, i2, Color.LightYellow, "Состав газа");
            ////////////////
            i1 = i2;
            variablesList.Add(new ModBusVariableFloat32("Диаметр трубы", 58, ModBusMemSegment.Input, curBytesOrder, noSigned, false));
            i2 = variablesList.Count;
            MakeNewGroupAndAddToBuf(i1, i2, Color.White, "Диаметр трубы");

            ////////////////
            i1 = i2;
            // Registers 60–67: a Float32 total, two UInt32 counters and two single-register UInt16
            // words.
            variablesList.Add(new ModBusVariableFloat32("Суммарный расход", 60, ModBusMemSegment.Holding, curBytesOrder, noSigned, false));
            variablesList.Add(new ModBusVariableUInt32("Время работы", 62, ModBusMemSegment.Holding, curBytesOrder, false, false));
            variablesList.Add(new ModBusVariableUInt32("Время простоя", 64, ModBusMemSegment.Holding, curBytesOrder, false, false));
            variablesList.Add(new ModBusVariableUInt16("Сер. № ВРГ", 66, ModBusMemSegment.Holding, true, false));
            variablesList.Add(new ModBusVariableUInt16("Сер. № ИСП", 67, ModBusMemSegment.Holding, true, false));

            i2 = variablesList.Count;
            MakeNewGroupAndAddToBuf(i1, i2, Color.LightSkyBlue, "Текущие значения 2");



            //////////////////

            i1 = i2;

            // This entry spans 68–69, matching the two date words ReadTfg_Rec writes. Registers
            // 70–79 form one day's block: a UInt16 at 70, four Float32 values at 71–78 and a
            // UInt16 at 79.
            variablesList.Add(new ModBusVariableUInt32("Выбрать день", 68, ModBusMemSegment.Input, curBytesOrder, false, false));
            variablesList.Add(new ModBusVariableUInt16("Начало суток", 70, ModBusMemSegment.Holding, false, false));
            variablesList.Add(new ModBusVariableFloat32("Расход за день", 71, ModBusMemSegment.Holding, curBytesOrder, noSigned, false));
            variablesList.Add(new ModBusVariableFloat32("Температура за день", 73, ModBusMemSegment.Holding, curBytesOrder, noSigned, false));
            variablesList.Add(new ModBusVariableFloat32("Давление за день", 75, ModBusMemSegment.Holding, curBytesOrder, noSigned, false));
            variablesList.Add(new ModBusVariableFloat32("Восстан. расход", 77, ModBusMemSegment.Holding, curBytesOrder, noSigned, false));
            variablesList.Add(new ModBusVariableUInt16("Время НС", 79, ModBusMemSegment.Holding, false, false));

            i2 = variablesList.Count;
            MakeNewGroupAndAddToBuf(i1, i2, Color.Aquamarine, "Данные за день");

            //////////////////
            i1 = i2;
            // Hourly block: register 80, then 24 entries of 7 registers each from 81. Hour n
            // therefore starts at 81 + 7·(n−1), so hour 13 starts at 165 and the last entry ends
            // at 248.
            variablesList.Add(new ModBusVariableUInt16("Начало суток", 80, ModBusMemSegment.Holding, false, false));
            ushort tempAdr = 81;

            for (int i = 1; i <= 24; i++)
            {
                variablesList.Add(new ModBusVariableFloat32(string.Format("{0:D2}:Расход", i), tempAdr, ModBusMemSegment.Holding, curBytesOrder, noSigned, false));
                tempAdr += 2;
                variablesList.Add(new ModBusVariableFloat32(string.Format("{0:D2}:Температура", i), tempAdr, ModBusMemSegment.Holding, curBytesOrder, noSigned, false));
                tempAdr += 2;
                variablesList.Add(new ModBusVariableFloat32(string.Format("{0:D2}:Давление", i), tempAdr, ModBusMemSegment.Holding, curBytesOrder, noSigned, false));
                tempAdr += 2;
                // Both byte variables point at the same register and differ only in their fourth
                // argument, so tempAdr then advances by a single register.
                variablesList.Add(new ModBusVariableByte(string.Format("{0:D2}:Код НС", i), tempAdr, ModBusMemSegment.Holding, true, false));
                variablesList.Add(new ModBusVariableByte(string.Format("{0:D2}:Время НС", i), tempAdr, ModBusMemSegment.Holding, false, false));
                tempAdr += 1;
                // Splitting after hour 12 gives two groups: the first holds register 80 plus 60
                // hourly variables (12 × 5), the second the remaining 60.
                if (i == 12)
                {
                    i2 = variablesList.Count;
                    MakeNewGroupAndAddToBuf(i1, i2, Color.Wheat, "Данные за день");
                    i1 = i2;
                }
            }
            // Closes the group for hours 13–24 with the variables added since the split.
            i2 = variablesList.Count;
            MakeNewGroupAndAddToBuf(i1, i2, Color.LightGoldenrodYellow, "Данные за день");
        }       
    }
}
