/*
 * Builds the register map of one Modbus slave device. The constructor fills the inherited
 * variablesList with typed variables and splits that list into coloured, named groups through
 * MakeNewGroupAndAddToBuf. A running counter assigns the addresses and grows by each entry's
 * width: two registers for a 32-bit integer or float, ten for a ModBusVariableTelefonAKO_00. As a
 * result, the order of the Add calls alone fixes every address. Input registers are laid out
 * first, from 0 to 249. The counter then restarts at 0 for the holding registers, which hold
 * identifiers, settings, two parameter sets and shared tables.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using CALRATOR.ModBusAPI;
using CALRATOR.ModBusAPI.Forms;

namespace CALRATOR.ModBus.SPISC
{
    /// <summary>
    /// The class adds no members of its own. All its work is done in the constructor, which relies
    /// on variablesList and MakeNewGroupAndAddToBuf from ModBusSlaveDevice.
    /// </summary>
    [Serializable]
    class GFG_A_04_back : ModBusSlaveDevice
    {
        /// <summary>
        /// Base class initialisation finishes before this body runs, so variablesList and the
        /// grouping helper are ready before the first Add. The base arguments are passed as they
        /// stand.
        /// </summary>
        public GFG_A_04_back() : base(1, "Расходомер GFG-A (ПП 4.37)", 50, 1000, 1)
        {
            // Holds a variable that needs ShowHex set before it is added. Variables that need no
            // extra setting are created inline inside Add.
            ModBusVariable mbv;

            // Each GetNextColor call yields the next colour, so the number and order of these
            // calls decide which colour each group gets.
            ColorPicker colPic = new ColorPicker();

            // Every Float32 and UInt32 entry in both segments is built with this one byte order.
            // The ModBusVariableTelefonAKO_00 entries are built without a byte order.
            ModBusBytesOrder bo = ModBusBytesOrder.DCBA;

            // Start index of the current group in variablesList. It is set to Count before a
            // group's first Add and passed together with Count after its last Add, so each pair
            // bounds exactly the entries added in between.
            int last;
            // Every entry gets this segment until it is switched to Holding, so an entry moved
            // across that switch also changes segment.
            ModBusMemSegment ms = ModBusMemSegment.Input;
            // Running register address. Each entry takes the current value, and the step after it
            // reserves the entry's width. The map stays far below UInt16.MaxValue, the address
            // given to the separators inside the parameter sets.
            UInt16 a = 0;

            #region Input Registers
            // OPROS PARAMETERS //
            last = variablesList.Count;                     // начальный индекс 

            // First input variable at address 0. A 32-bit value spans two 16-bit registers, so it
            // occupies 0 and 1.
            variablesList.Add(
                new ModBusVariableFloat32("Сопротивление датчика температуры газа",
                    a, ms, bo, false  // number
                ));
            // This step of two after every 32-bit entry keeps neighbours from overlapping.
            // Removing or doubling one step shifts every later address in the segment.
            a += 2;
            variablesList.Add(
                new ModBusVariableFloat32("Температура газа",
                    a, ms, bo, false  // number
                ));
            a += 2;
            variablesList.Add(
                new ModBusVariableFloat32("Температура газа усреднённая",
                    a, ms, bo, false  // number
                ));
            a += 2;

            // First group. last is 0 and Count is 3, so the group holds the three floats at
            // addresses 0, 2 and 4, and a is now 6.
            base.MakeNewGroupAndAddToBuf(last, variablesList.Count, colPic.GetNextColor(), "Параметры термометра");
            
            // Reset for the next group, so it starts right after the entries just grouped.
            last = variablesList.Count;                     // начальный индекс 

            variablesList.Add(
                new ModBusVariableFloat32("Частота",
                    a, ms, bo, false  // number
                ));
            a += 2;
            variablesList.Add(
                new ModBusVariableFloat32("Частота усреднённая",
                    a, ms, bo, false  // number
                ));
            a += 2;
            variablesList.Add(
                new ModBusVariableFloat32("Процент периодов",
                    a, ms, bo, false  // number
                ));
            a += 2;

            // Group of three floats at addresses 6, 8 and 10. The counter moves on to 12.
            base.MakeNewGroupAndAddToBuf(last, variablesList.Count, colPic.GetNextColor(), "Параметры САГ");
            
            last = variablesList.Count;                     // начальный индекс 

            variablesList.Add(
                new ModBusVariableFloat32("Частота доп. процессора",
                    a, ms, bo, false  // number
                ));
            a += 2;
            // UInt32 entries take two flags after the byte order, where Float32 entries take one.
            // Both flags are false for every UInt32 in this file.
            variablesList.Add(
                new ModBusVariableUInt32("Процент периодов доп. процессора",
                    a, ms, bo, false, false  // number
                ));
            a += 2;
            // Status word at address 16, shown in hexadecimal through ShowHex. The other two
            // entries of this group, at 12 and 14, keep the default display.
            mbv = new ModBusVariableUInt32("Статус доп. процессора",
                    a, ms, bo, false, false  // number
                );
            mbv.ShowHex = true;
            variablesList.Add(mbv);
            a += 2;

            // Closes the group at addresses 12 to 16. The counter is now 18.
            base.MakeNewGroupAndAddToBuf(last, variablesList.Count, colPic.GetNextColor(), "Анализатора колебаний");

            last = variablesList.Count;

            // From here the step shares a line with the Add call. The address is still read before
            // it is advanced.
            variablesList.Add(
                new ModBusVariableFloat32("Напряжение ДД",
                    a, ms, bo, false)
                ); a += 2;
            variablesList.Add(
                new ModBusVariableFloat32("Избыточное давление газа",
                    a, ms, bo, false)
                ); a += 2;
            variablesList.Add(
                new ModBusVariableFloat32("Абсолютное давление газа",
                    a, ms, bo, false)
                ); a += 2;

            // Group at addresses 18 to 22.
            base.MakeNewGroupAndAddToBuf(last, variablesList.Count, colPic.GetNextColor(), "Параметры ДД");

            last = variablesList.Count;

            // Averaged counterparts of the previous three values, in the same order, at addresses
            // 24 to 28.
            variablesList.Add(
                new ModBusVariableFloat32("Напряжение ДД усреднённое",
                    a, ms, bo, false)
                ); a += 2;
            variablesList.Add(
                new ModBusVariableFloat32("Избыточное давление газа усреднённое",
                    a, ms, bo, false)
                ); a += 2;
            variablesList.Add(
                new ModBusVariableFloat32("Абсолютное давление газа усреднённое",
                    a, ms, bo, false)
                ); a += 2;

            base.MakeNewGroupAndAddToBuf(last, variablesList.Count, colPic.GetNextColor(), "Параметры ДД усреднённые");

            last = variablesList.Count;

            // Three floats at addresses 30, 32 and 34.
            variablesList.Add(
                new ModBusVariableFloat32("Температура газа  - первичный параметр (при  тесте - TemperC_test)",
                    a, ms, bo, false)
                ); a += 2;
            variablesList.Add(
                new ModBusVariableFloat32("Абс. давление газа  - первичный параметр (при  тесте - Pabs_test)",
                    a, ms, bo, false)
                ); a += 2;
            variablesList.Add(
                new ModBusVariableFloat32("Частота - перв. параметр (при  тесте - Freq_test)",
                    a, ms, bo, false)
                ); a += 2;

            base.MakeNewGroupAndAddToBuf(last, variablesList.Count, colPic.GetNextColor(), "Первичные параметры");

            last = variablesList.Count;

            // Four floats at addresses 36 to 42. The counter ends at 44.
            variablesList.Add(
                new ModBusVariableFloat32("Промежуточные данные Ksg (Bm_out)",
                    a, ms, bo, false)
                ); a += 2;
            variablesList.Add(
                new ModBusVariableFloat32("Промежуточные данные Ksg (Cm_out)",
                    a, ms, bo, false)
                ); a += 2;
            variablesList.Add(
                new ModBusVariableFloat32("Коэффициент сжатия ",
                    a, ms, bo, false)
                ); a += 2;
            variablesList.Add(
                new ModBusVariableFloat32("Плотность газа - расчётная",
                    a, ms, bo, false)
                ); a += 2;

            base.MakeNewGroupAndAddToBuf(last, variablesList.Count, colPic.GetNextColor(), "Расчёт Ksg");

            last = variablesList.Count;

            // Three floats at addresses 44 to 48.
            variablesList.Add(
                new ModBusVariableFloat32("Диапазон",
                    a, ms, bo, false)
                ); a += 2;
            variablesList.Add(
                new ModBusVariableFloat32("Рабочий расход газа",
                    a, ms, bo, false)
                ); a += 2;
            variablesList.Add(
                new ModBusVariableFloat32("Расход, приведённый к стандартным условиям",
                    a, ms, bo, false)
                ); a += 2;

            base.MakeNewGroupAndAddToBuf(last, variablesList.Count, colPic.GetNextColor(), "Расчёт расхода");

            last = variablesList.Count;

            // Five floats at addresses 50 to 58. The reserve entry at 58 still takes two
            // registers, so the diagnostics block begins at 60.
            variablesList.Add(
                new ModBusVariableFloat32("(UdPf) Напряжение датчика перепада на фильтре (кубик)",
                    a, ms, bo, false)
                ); a += 2;
            variablesList.Add(
                new ModBusVariableFloat32("(dPf) Перепад на фильтре (кубик)",
                    a, ms, bo, false)
                ); a += 2;
            variablesList.Add(
                new ModBusVariableFloat32("(Diap_Tf) Диапазон по температуре фильтра (1-3) (кубик)",
                    a, ms, bo, false)
                ); a += 2;
            variablesList.Add(
                new ModBusVariableFloat32("(Diap_dPf) Диапазон по перепаду фильтра (1-31) (кубик)",
                    a, ms, bo, false)
                ); a += 2;
            variablesList.Add(
                new ModBusVariableFloat32("(Резерв) Резерв F32",
                    a, ms, bo, false)
                ); a += 2;

            base.MakeNewGroupAndAddToBuf(last, variablesList.Count, colPic.GetNextColor(), "Фильтр (кубик)");

            last = variablesList.Count;

            // The diagnostics group at addresses 60 to 72 mixes types. Two bit words at 60 and 62
            // are shown in hex, a plain counter sits at 64, and four floats run from 66 to 72.
            mbv = new ModBusVariableUInt32("Нештатные ситуации",
                    a, ms, bo, false, false  // number
                );
            mbv.ShowHex = true;
            variablesList.Add(mbv);
            a += 2;
            mbv = new ModBusVariableUInt32("Предупреждения",
                    a, ms, bo, false, false  // number
                );
            mbv.ShowHex = true;
            variablesList.Add(mbv);
            a += 2;
            variablesList.Add(
                new ModBusVariableUInt32("Номер текущего измерения",
                    a, ms, bo, false, false  // number
                ));
            a += 2;
            variablesList.Add(
                new ModBusVariableFloat32("Температура кристалла АЦП0",
                    a, ms, bo, false)
                ); a += 2;
            variablesList.Add(
                new ModBusVariableFloat32("Напряжение питания АЦП0",
                    a, ms, bo, false)
                ); a += 2;
            variablesList.Add(
                new ModBusVariableFloat32("Температура кристалла АЦП1",
                    a, ms, bo, false)
                ); a += 2;
            variablesList.Add(
                new ModBusVariableFloat32("Напряжение питания АЦП1",
                    a, ms, bo, false)
                ); a += 2;

            base.MakeNewGroupAndAddToBuf(last, variablesList.Count, colPic.GetNextColor(), "Диагностика");

            last = variablesList.Count;

            // Four floats at addresses 74 to 80.
            variablesList.Add(
                new ModBusVariableFloat32("Vadc_intDD",
                    a, ms, bo, false)
                ); a += 2;
            variablesList.Add(
                new ModBusVariableFloat32("Vadc_intT",
                    a, ms, bo, false)
                ); a += 2;
            variablesList.Add(
                new ModBusVariableFloat32("Vadc_extDD1",
                    a, ms, bo, false)
                ); a += 2;
            variablesList.Add(
                new ModBusVariableFloat32("Vadc_extDD2",
                    a, ms, bo, false)
                ); a += 2;

            base.MakeNewGroupAndAddToBuf(last, variablesList.Count, colPic.GetNextColor(), "Напряжения на входах АЦП");

            last = variablesList.Count;

            // Eight raw codes at addresses 82 to 96, each set to hex display one by one through
            // mbv.
            mbv = new ModBusVariableUInt32("Kod_intDD",
                    a, ms, bo, false, false  // number
                );
            mbv.ShowHex = true;
            variablesList.Add(mbv);
            a += 2;
            mbv = new ModBusVariableUInt32("Kod_intT",
                    a, ms, bo, false, false  // number
                );
            mbv.ShowHex = true;
            variablesList.Add(mbv);
            a += 2;
            mbv = new ModBusVariableUInt32("Kod_intCT0",
                    a, ms, bo, false, false  // number
                );
            mbv.ShowHex = true;
            variablesList.Add(mbv);
            a += 2;
            mbv = new ModBusVariableUInt32("Kod_intVdd0",
                    a, ms, bo, false, false  // number
                );
            mbv.ShowHex = true;
            variablesList.Add(mbv);
            a += 2;


            mbv = new ModBusVariableUInt32("Kod_extDD1",
                    a, ms, bo, false, false  // number
                );
            mbv.ShowHex = true;
            variablesList.Add(mbv);
            a += 2;
            mbv = new ModBusVariableUInt32("Kod_extDD2",
                    a, ms, bo, false, false  // number
                );
            mbv.ShowHex = true;
            variablesList.Add(mbv);
            a += 2;
            mbv = new ModBusVariableUInt32("Kod_extCT0",
                    a, ms, bo, false, false  // number
                );
            mbv.ShowHex = true;
            variablesList.Add(mbv);
            a += 2;
            mbv = new ModBusVariableUInt32("Kod_extVdd0",
                    a, ms, bo, false, false  // number
                );
            mbv.ShowHex = true;
            variablesList.Add(mbv);
            a += 2;

            base.MakeNewGroupAndAddToBuf(last, variablesList.Count, colPic.GetNextColor(), "Hex-коды АЦП");

            last = variablesList.Count;

            // Eight counters at addresses 98 to 112. They are shown in decimal because ShowHex is
            // left unset.
            variablesList.Add(
                new ModBusVariableUInt32("Error_intDD",
                    a, ms, bo, false, false  // number
                ));
            a += 2;
            variablesList.Add(
                new ModBusVariableUInt32("Error_intT",
                    a, ms, bo, false, false  // number
                ));
            a += 2;
            variablesList.Add(
                new ModBusVariableUInt32("Error_intCT0",
                    a, ms, bo, false, false  // number
                ));
            a += 2;
            variablesList.Add(
                new ModBusVariableUInt32("Error_intVdd0",
                    a, ms, bo, false, false  // number
                ));
            a += 2;
            variablesList.Add(
                new ModBusVariableUInt32("Error_extDD1",
                    a, ms, bo, false, false  // number
                ));
            a += 2;
            variablesList.Add(
                new ModBusVariableUInt32("Error_extDD2",
                    a, ms, bo, false, false  // number
                ));
            a += 2;
            variablesList.Add(
                new ModBusVariableUInt32("Error_extCT0",
                    a, ms, bo, false, false  // number
                ));
            a += 2;
            variablesList.Add(
                new ModBusVariableUInt32("Error_extVdd0",
                    a, ms, bo, false, false  // number
                ));
            a += 2;

            base.MakeNewGroupAndAddToBuf(last, variablesList.Count, colPic.GetNextColor(), "Счётчики ошибок АЦП");

            last = variablesList.Count;
            // Fourteen entries at addresses 114 to 140: twelve floats, then two UInt32 words at
            // 136 and 138 shown in decimal.
            variablesList.Add(
                new ModBusVariableFloat32("Расход приведенный к стандартным условиям (st_Qc)",
                    a, ms, bo, false)
                ); a += 2;
            variablesList.Add(
                new ModBusVariableFloat32("Температура газа (st_TemperC)",
                    a, ms, bo, false)
                ); a += 2;
            variablesList.Add(
                new ModBusVariableFloat32("Абсолютное давление газа (st_Pabs)",
                    a, ms, bo, false)
                ); a += 2;
            variablesList.Add(
                new ModBusVariableFloat32("Частота (st_Frequency)",
                    a, ms, bo, false)
                ); a += 2;
            variablesList.Add(
                new ModBusVariableFloat32("Напряжение ДД (st_Vdd)",
                    a, ms, bo, false)
                ); a += 2;
            variablesList.Add(
                new ModBusVariableFloat32("Рабочий расход газа (st_Qrab)",
                    a, ms, bo, false)
                ); a += 2;
            variablesList.Add(
                new ModBusVariableFloat32("Избыточное давление газа (st_Pizb)",
                    a, ms, bo, false)
                ); a += 2;
            variablesList.Add(
                new ModBusVariableFloat32("Коэффициент сжатия (st_Ksg)",
                    a, ms, bo, false)
                ); a += 2;
            variablesList.Add(
                new ModBusVariableFloat32("Перепад на фильтре (st_dPf)",
                    a, ms, bo, false)
                ); a += 2;
            variablesList.Add(
                new ModBusVariableFloat32("Перепад на САГ (st_dPd)",
                    a, ms, bo, false)
                ); a += 2;
            variablesList.Add(
                new ModBusVariableFloat32("Ошибка в % между расходом по F и по dPd (st_Qerr)",
                    a, ms, bo, false)
                ); a += 2;
            variablesList.Add(
                new ModBusVariableFloat32("Диапазон (st_Diap)",
                    a, ms, bo, false)
                ); a += 2;
            variablesList.Add(
                new ModBusVariableUInt32("32-битное слово НС (st_Alarm)",
                    a, ms, bo, false, false  // number
                ));
            a += 2;
            variablesList.Add(
                new ModBusVariableUInt32("32-битное слово предупреждений (st_Warning)",
                    a, ms, bo, false, false  // number
                ));
            a += 2;
            // This group and the next one get the same name, "Input Register's". They still
            // receive different colours.
            base.MakeNewGroupAndAddToBuf(last, variablesList.Count, colPic.GetNextColor(), "Input Register's");

            last = variablesList.Count;

            // Four floats at addresses 142 to 148. The counter ends at 150.
            variablesList.Add(
                new ModBusVariableFloat32("Частота, восстановленная из перепада (Frv)",
                    a, ms, bo, false)
                ); a += 2;
            variablesList.Add(
                new ModBusVariableFloat32("Расход, восстановленный из перепада (Qrabv)",
                    a, ms, bo, false)
                ); a += 2;
            variablesList.Add(
                new ModBusVariableFloat32("Ошибка в % между расходом по F и по dPf (Qerr)",
                    a, ms, bo, false)
                ); a += 2;
            variablesList.Add(
                new ModBusVariableFloat32("Номер диапазона по восстановленному расходу (SAG_diap)",
                    a, ms, bo, false)
                ); a += 2;

            base.MakeNewGroupAndAddToBuf(last, variablesList.Count, colPic.GetNextColor(), "Input Register's");
            #endregion

            #region DEBUG_PARAMS
            // Start of the last input group. It follows directly after the groups above, so its
            // first entry sits at address 150.
            last = variablesList.Count;

            // Fifty floats named DebugParam_0 to DebugParam_49, at addresses 150 to 248. They are
            // the only entries here built with true as the last flag. The final input register
            // used is 249.
            for (int i = 0; i < 50; i++)
            {
                variablesList.Add(
                    new ModBusVariableFloat32("DebugParam_" + i,
                        a, ms, bo, false, true)
                    ); a += 2;
            }

            base.MakeNewGroupAndAddToBuf(last, variablesList.Count, colPic.GetNextColor(), "Отладка алгоритмов");
            #endregion

            #region Holding Registers
            // Holding registers form a separate address space. Every entry created after this line
            // is placed there.
            ms = ModBusMemSegment.Holding;
            // Restarting at 0 gives the holding map its own numbering. Without this reset, the
            // first holding entry would land at 250.
            a = 0;
            // WRITE PARAMETERS //
            last = variablesList.Count;                     // нациальный индекс 

            // Device address at 0, control word at 2 (hex), then two version floats at 4 and 6.
            variablesList.Add(
                new ModBusVariableUInt32("Сетевой адрес прибора",
                    a, ms, bo, false, false  // number
                ));
            a += 2;
            mbv = new ModBusVariableUInt32("Регистр управления (32 бита)",
                    a, ms, bo, false, false  // number
                );
            mbv.ShowHex = true;
            variablesList.Add(mbv);
            a += 2;

            variablesList.Add(
                new ModBusVariableFloat32("Версия метролог. значимого ПО",
                    a, ms, bo, false)
                ); a += 2;
            variablesList.Add(
                new ModBusVariableFloat32("Версия метролог. незначимого ПО",
                    a, ms, bo, false)
                ); a += 2;
            // Each ModBusVariableTelefonAKO_00 takes ten registers, so these four entries start at
            // 8, 18, 28 and 38, and the counter ends at 48.
            variablesList.Add(
                new ModBusVariableTelefonAKO_00("Серийный номер",
                    a, ms, true)
                ); a += 10;
            variablesList.Add(
                new ModBusVariableTelefonAKO_00("Название прибора",
                    a, ms, true)
                ); a += 10;
            variablesList.Add(
                new ModBusVariableTelefonAKO_00("Дата производства",
                    a, ms, true)
                ); a += 10;
            variablesList.Add(
                new ModBusVariableTelefonAKO_00("Производитель",
                    a, ms, true)
                ); a += 10;

            // Closes the identifier group at holding addresses 0 to 47.
            base.MakeNewGroupAndAddToBuf(last, variablesList.Count, colPic.GetNextColor(), "Идентификаторы");

            last = variablesList.Count;                     // нациальный индекс 

            // Five floats at addresses 48 to 56. The numbers in parentheses are label text only,
            // and nothing here writes them to the device.
            variablesList.Add(
                new ModBusVariableFloat32("[Patm] Атмосферное давление при н.у. (0.101325)",
                    a, ms, bo, false)
                ); a += 2;
            variablesList.Add(
                new ModBusVariableFloat32("[Fmax] Верхний предел частоты САГ	 (2400)",
                    a, ms, bo, false)
                ); a += 2;
            variablesList.Add(
                new ModBusVariableFloat32("[Fmin] Нижний предел частоты САГ (ограничение по низу) (9.9)",
                    a, ms, bo, false)
                ); a += 2;
            variablesList.Add(
                new ModBusVariableFloat32("[Pabs_dog] Договорное абсолютное давление (3)",
                    a, ms, bo, false)
                ); a += 2;
            variablesList.Add(
                new ModBusVariableFloat32("[TemperC_dog] Договорное значение температуры (21)",
                    a, ms, bo, false)
                ); a += 2;

            // Closes the group at addresses 48 to 56. The counter is now 58.
            base.MakeNewGroupAndAddToBuf(last, variablesList.Count, colPic.GetNextColor(), "Настр. Параметры");

            last = variablesList.Count;                     // нациальный индекс 

            // Addresses 58 to 80: twelve entries, all UInt32 except the Float32 limit at address
            // 74. The ranges in the labels are not enforced here.
            variablesList.Add(
                new ModBusVariableUInt32("Кол-во усредняемых отсчётов частоты (1-10) (N_Freq)",
                    a, ms, bo, false, false  // number
                ));
            a += 2;
            variablesList.Add(
                new ModBusVariableUInt32("Период измерения давления, (х10 сек, 3-...)",
                    a, ms, bo, false, false  // number
                ));
            a += 2;
            variablesList.Add(
                new ModBusVariableUInt32("Период измерения перепадов на фильтре или САГ (x Period_DD х 10)",
                    a, ms, bo, false, false  // number
                ));
            a += 2;
            variablesList.Add(
                new ModBusVariableUInt32("Период вычисления Ksg (x Period_DD х 10 сек)",
                    a, ms, bo, false, false  // number
                ));
            a += 2;
            variablesList.Add(
                new ModBusVariableUInt32("[Period_Sp] Период измерения внутр. температуры и питания АЦП (x Period_DD х 10 сек.)",
                    a, ms, bo, false, false  // number
                ));
            a += 2;
            variablesList.Add(
                new ModBusVariableUInt32("[Num_diap] Кол-во диапазонов ЛКА (4-64)",
                    a, ms, bo, false, false  // number
                ));
            a += 2;
            variablesList.Add(
                new ModBusVariableUInt32("[Percent_min] Порог шума процедуры анализа (1-99%, default 25%)",
                    a, ms, bo, false, false  // number
                ));
            a += 2;
            variablesList.Add(
                new ModBusVariableUInt32("[Deviation] Допустимое отклонение периодов (степень двойки, 2-64, default 16)",
                    a, ms, bo, false, false  // number
                ));
            a += 2;
            variablesList.Add(
                new ModBusVariableFloat32("[F1837_max] Верхний предел частоты для доп.процессора",
                    a, ms, bo, false)
                ); a += 2;
            variablesList.Add(
                new ModBusVariableUInt32("Текущий экран ЖКИ ( default 0 )",
                    a, ms, bo, false, false  // number
                ));
            a += 2;
            variablesList.Add(
                new ModBusVariableUInt32("Яркость подсветки ЖКИ (0 - 65535)",
                    a, ms, bo, false, false  // number
                ));
            a += 2;
            variablesList.Add(
                new ModBusVariableUInt32("Контрастность ЖКИ ( default 154 )",
                    a, ms, bo, false, false  // number
                ));
            a += 2;

            // Closes the twelve-entry group. The counter is now 82.
            base.MakeNewGroupAndAddToBuf(last, variablesList.Count, colPic.GetNextColor(), "Параметры прибора");

            last = variablesList.Count;

            // Four floats at addresses 82 to 88, in pairs of multiplier and addend for temperature
            // and then pressure.
            variablesList.Add(
                new ModBusVariableFloat32("Множитель поправки по температуре",
                    a, ms, bo, false)
                ); a += 2;
            variablesList.Add(
                new ModBusVariableFloat32("Слагаемое поправки по температуре",
                    a, ms, bo, false)
                ); a += 2;
            variablesList.Add(
                new ModBusVariableFloat32("Множитель поправки по давлению",
                    a, ms, bo, false)
                ); a += 2;
            variablesList.Add(
                new ModBusVariableFloat32("Слагаемое поправки по давлению",
                    a, ms, bo, false)
                ); a += 2;

            base.MakeNewGroupAndAddToBuf(last, variablesList.Count, colPic.GetNextColor(), "Поправки");

            last = variablesList.Count;

            // Addresses 90 to 94.
            variablesList.Add(
                new ModBusVariableFloat32("Тестовое значение температуры",
                    a, ms, bo, false)
                ); a += 2;
            variablesList.Add(
                new ModBusVariableFloat32("Тестовое абсолютное давление",
                    a, ms, bo, false)
                ); a += 2;
            variablesList.Add(
                new ModBusVariableFloat32("Тестовое значение частоты",
                    a, ms, bo, false)
                ); a += 2;

            // Closes the three test values. The counter is now 96.
            base.MakeNewGroupAndAddToBuf(last, variablesList.Count, colPic.GetNextColor(), "Тестовые значения");

            last = variablesList.Count;

            // Four floats at addresses 96 to 102: an upper and a lower threshold for temperature,
            // then the same pair for the ДД channel.
            variablesList.Add(
                new ModBusVariableFloat32("Верхний порог срабатывания НС по темп.",
                    a, ms, bo, false)
                ); a += 2;
            variablesList.Add(
                new ModBusVariableFloat32("Нижний порог срабатывания НС по темп.",
                    a, ms, bo, false)
                ); a += 2;
            variablesList.Add(
                new ModBusVariableFloat32("Верхний порог срабатывания НС по ДД",
                    a, ms, bo, false)
                ); a += 2;
            variablesList.Add(
                new ModBusVariableFloat32("Нижний порог срабатывания НС по ДД",
                    a, ms, bo, false)
                ); a += 2;

            base.MakeNewGroupAndAddToBuf(last, variablesList.Count, colPic.GetNextColor(), "Пределы НС");

            last = variablesList.Count;

            // Five floats at addresses 104 to 112.
            variablesList.Add(
                new ModBusVariableFloat32("Макс. Udd",
                    a, ms, bo, false)
                ); a += 2;
            variablesList.Add(
                new ModBusVariableFloat32("Миним. Udd",
                    a, ms, bo, false)
                ); a += 2;
            variablesList.Add(
                new ModBusVariableFloat32("Макс. давление ДД",
                    a, ms, bo, false)
                ); a += 2;
            variablesList.Add(
                new ModBusVariableFloat32("Миним. давление ДД",
                    a, ms, bo, false)
                ); a += 2;
            variablesList.Add(
                new ModBusVariableFloat32("Задержка от вкл. ДД до измерения [1-9 сек.]",
                    a, ms, bo, false)
                ); a += 2;

            // The counter is now 114, where the filter sensor block begins.
            base.MakeNewGroupAndAddToBuf(last, variablesList.Count, colPic.GetNextColor(), "Параметры потенциального ДД (0,4-2 V)");

            last = variablesList.Count;

            // Addresses 114 to 122.
            variablesList.Add(
                new ModBusVariableFloat32("Cмещение нуля датчика перепада на фильтре",
                    a, ms, bo, false)
                ); a += 2;
            // The range in brackets in these labels is display text. No limit is checked here.
            variablesList.Add(
                new ModBusVariableFloat32("Чувствительность датчика перепада на фильтре [В/кПа]",
                    a, ms, bo, false)
                ); a += 2;
            variablesList.Add(
                new ModBusVariableFloat32("Коэффициент наклона прямой [кПа/ºС]",
                    a, ms, bo, false)
                ); a += 2;
            variablesList.Add(
                new ModBusVariableFloat32("Коэффициент смещения нуля прямой [кПа]",
                    a, ms, bo, false)
                ); a += 2;
            variablesList.Add(
                new ModBusVariableFloat32("максимальный перепад давления на фильтре -> НС «ненорма фильтра» [кПа]",
                    a, ms, bo, false)
                ); a += 2;

            // Closes the filter block. The next block repeats the same five fields for the САГ
            // sensor.
            base.MakeNewGroupAndAddToBuf(last, variablesList.Count, colPic.GetNextColor(), "Параметры датчика перепада на фильтре (кубик)");

            last = variablesList.Count;

            // Addresses 124 to 132.
            variablesList.Add(
                new ModBusVariableFloat32("Cмещение нуля датчика перепада на САГ",
                    a, ms, bo, false)
                ); a += 2;
            variablesList.Add(
                new ModBusVariableFloat32("Чувствительность датчика перепада на САГ [В/кПа]",
                    a, ms, bo, false)
                ); a += 2;
            variablesList.Add(
                new ModBusVariableFloat32("Коэффициент наклона прямой (САГ) [кПа/ ºС]",
                    a, ms, bo, false)
                ); a += 2;
            variablesList.Add(
                new ModBusVariableFloat32("Коэффициент смещения нуля прямой (САГ) [кПа]",
                    a, ms, bo, false)
                ); a += 2;
            variablesList.Add(
                new ModBusVariableFloat32("Максимальный перепад давления на САГ -> НС «ненорма САГ»[кПа]",
                    a, ms, bo, false)
                ); a += 2;

            // Closes the САГ block at addresses 124 to 132.
            base.MakeNewGroupAndAddToBuf(last, variablesList.Count, colPic.GetNextColor(), "Параметры датчика перепада на САГ (кубик)");

            last = variablesList.Count;

            // Addresses 134 to 144. The first set starts after this block, at address 146.
            variablesList.Add(
                new ModBusVariableFloat32("Внутрение опорное напряжение AD7793",
                    a, ms, bo, false)
                ); a += 2;
            variablesList.Add(
                new ModBusVariableFloat32("KA Коэф. Формулы температуры",
                    a, ms, bo, false)
                ); a += 2;
            variablesList.Add(
                new ModBusVariableFloat32("KB Коэф. Формулы температуры",
                    a, ms, bo, false)
                ); a += 2;
            variablesList.Add(
                new ModBusVariableFloat32("Сопротивление Rref логометрической схемы",
                    a, ms, bo, false)
                ); a += 2;
            variablesList.Add(
                new ModBusVariableFloat32("Сопротивление Pt резистора при 0°С",
                    a, ms, bo, false)
                ); a += 2;
            // Last float before the sets, at address 144.
            variablesList.Add(
                new ModBusVariableFloat32("Коэффициент делителя на входе ДД (x:1, default x=2)",
                    a, ms, bo, false)
                ); a += 2;
            // Closes the group of six floats. The counter now stands at 146, where set 1 starts.
            base.MakeNewGroupAndAddToBuf(last, variablesList.Count, colPic.GetNextColor(), "Внутренние параметры");

            // Colour taken before the loop. The F table of the first set uses it for both of its
            // halves.
            Color _grpcolor = colPic.GetNextColor();
            // Two identical parameter sets, numbered 1 and 2 in the labels. Each set takes 8 + 5 ×
            // 64 = 328 floats, or 656 registers. Set 1 covers 146 to 801 and set 2 covers 802 to
            // 1457.
            for (int i = 1; i<=2; i++)
            {
                #region Наборы
                // Each set opens with its own separator group.
                last = variablesList.Count;

                for (int j = 0; j < 3; j++)
                {
                    // Three separator rows labelled with dashes. Their address is UInt16.MaxValue,
                    // and they leave a unchanged, so they take no registers of the map.
                    variablesList.Add(
                        new ModBusVariableFloat32("--------------------",
                            UInt16.MaxValue, ms, bo, false)
                        );
                }
                // The separator group is black with an empty name and does not use a ColorPicker
                // colour.
                base.MakeNewGroupAndAddToBuf(last, variablesList.Count, Color.Black, "");
                last = variablesList.Count;

                // The eight scalar settings of a set. For set 1 these are addresses 146 to 160,
                // and for set 2 they are 802 to 816.
                variablesList.Add(
                    new ModBusVariableFloat32(String.Format("Набор {0}: [Dy] Диаметр (100)", i),
                        a, ms, bo, false)
                    ); a += 2;
                variablesList.Add(
                    new ModBusVariableFloat32(String.Format("Набор {0}: [Dсy] Диаметр сужающего устройства (52)", i),
                        a, ms, bo, false)
                    ); a += 2;
                variablesList.Add(
                    new ModBusVariableFloat32(String.Format("Набор {0}: [Ksg_const] Коэффициент сжимаемости - константа (1)", i),
                        a, ms, bo, false)
                    ); a += 2;
                variablesList.Add(
                    new ModBusVariableFloat32(String.Format("Набор {0}: [X1] Множитель поправки по расходу (1)", i),
                        a, ms, bo, false)
                    ); a += 2;
                variablesList.Add(
                    new ModBusVariableFloat32(String.Format("Набор {0}: [X2] Слагаемое поправки по расходу (0)", i),
                        a, ms, bo, false)
                    ); a += 2;
                variablesList.Add(
                    new ModBusVariableFloat32(String.Format("Набор {0}: [azot] Состав газа - азот (4.89)", i),
                        a, ms, bo, false)
                    ); a += 2;
                variablesList.Add(
                    new ModBusVariableFloat32(String.Format("Набор {0}: [co2] Состав газа - co2 (0.71)", i),
                        a, ms, bo, false)
                    ); a += 2;
                variablesList.Add(
                    new ModBusVariableFloat32(String.Format("Набор {0}: [Rn_const] Плотность газа - константа (0.696)", i),
                        a, ms, bo, false)
                    ); a += 2;

                // Scalar group of the set. It is the only group inside the loop whose name carries
                // the set number.
                base.MakeNewGroupAndAddToBuf(last, variablesList.Count, colPic.GetNextColor(), String.Format("Настр. Параметры набора №{0}", i));

                // Each table of 64 floats is split into two groups of 32. The index in the label
                // is 32 * j + f, so it runs from 0 to 63 across both halves. In set 1, the F table
                // covers addresses 162 to 289.
                for (int j = 0; j < 2; j++)
                {
                    // Each half of a table is its own group of 32 entries.
                    last = variablesList.Count;

                    for (int f = 0; f < 32; f++)
                    {
                        // Address trace in set 1: F37 comes from j = 1 and f = 5, at 162 + 2 × 37
                        // = 236. In set 2 the F table starts at 818, so F37 sits at 892.
                        variablesList.Add(
                            new ModBusVariableFloat32(String.Format("Набор {0}: [Param0_{1}] F{1}", i, 32 * j + f),
                                a, ms, bo, false)
                            ); a += 2;
                    }
                    // Both halves share this name and the same colour, so they appear as one table
                    // split in two groups.
                    base.MakeNewGroupAndAddToBuf(last, variablesList.Count, _grpcolor, "Настройки К1");
                }
                // A new colour is taken only after both halves are added, so each table differs in
                // colour from the next one.
                _grpcolor = colPic.GetNextColor();
                // In set 1, the A table covers addresses 290 to 417.
                for (int j = 0; j < 2; j++)
                {
                    last = variablesList.Count;

                    for (int f = 0; f < 32; f++)
                    {
                        // The A table follows F directly. In set 2 it covers addresses 946 to
                        // 1073.
                        variablesList.Add(
                            new ModBusVariableFloat32(String.Format("Набор {0}: [Param1_{1}] A{1}", i, 32 * j + f),
                                a, ms, bo, false)
                            ); a += 2;
                    }
                    base.MakeNewGroupAndAddToBuf(last, variablesList.Count, _grpcolor, "Настройки К2");
                }
                // New colour for the K table.
                _grpcolor = colPic.GetNextColor();
                // In set 1, the K table covers addresses 418 to 545.
                for (int j = 0; j < 2; j++)
                {
                    last = variablesList.Count;

                    for (int f = 0; f < 32; f++)
                    {
                        // In set 2, the K table covers addresses 1074 to 1201.
                        variablesList.Add(
                            new ModBusVariableFloat32(String.Format("Набор {0}: [Param2_{1}] K{1}", i, 32 * j + f),
                                a, ms, bo, false)
                            ); a += 2;
                    }
                    base.MakeNewGroupAndAddToBuf(last, variablesList.Count, _grpcolor, "Настройки К3");
                }
                // New colour for the dP table.
                _grpcolor = colPic.GetNextColor();
                // In set 1, the dP table covers addresses 546 to 673.
                for (int j = 0; j < 2; j++)
                {
                    last = variablesList.Count;

                    for (int f = 0; f < 32; f++)
                    {
                        // In set 2, the dP table covers addresses 1202 to 1329.
                        variablesList.Add(
                            new ModBusVariableFloat32(String.Format("Набор {0}: [Param3_{1}] dP{1}", i, 32 * j + f),
                                a, ms, bo, false)
                            ); a += 2;
                    }
                    base.MakeNewGroupAndAddToBuf(last, variablesList.Count, _grpcolor, "Настройки К4");
                }
                // New colour for the Uk table. _grpcolor keeps this value when the loop moves on
                // to the next set.
                _grpcolor = colPic.GetNextColor();
                // In set 1, the Uk table covers addresses 674 to 801.
                for (int j = 0; j < 2; j++)
                {
                    last = variablesList.Count;

                    for (int f = 0; f < 32; f++)
                    {
                        // In set 2, the Uk table covers addresses 1330 to 1457, the last register
                        // of the two sets.
                        variablesList.Add(
                            new ModBusVariableFloat32(String.Format("Набор {0}: [Param4_{1}] Uk{1}", i, 32 * j + f),
                                a, ms, bo, false)
                            ); a += 2;
                    }
                    base.MakeNewGroupAndAddToBuf(last, variablesList.Count, _grpcolor, "Настройки К5");
                }
                #endregion
            }
            #region Таблицы
            // The shared tables follow the second set at address 1458.
            _grpcolor = colPic.GetNextColor();

            // The first shared table starts at address 1458.
            last = variablesList.Count;

            // 16 floats at 1458 to 1488.
            for (int j = 0; j < 16; j++)
            {
                // The index in the label runs from 0 to 15 and is the same number in both of its
                // parts.
                variablesList.Add(
                    new ModBusVariableFloat32(String.Format("Param5_{0} (UdPf20_{0})", j),
                        a, ms, bo, false)
                    ); a += 2;
            }
            // Closes the 16-entry table. The counter is now 1490.
            base.MakeNewGroupAndAddToBuf(last, variablesList.Count, _grpcolor, "Напряжения датчика при 20 грд.С");

            // Eight tables of 16 floats each, with parameter numbers 6 to 13 in the labels. They
            // cover addresses 1490 to 1745, and each one gets its own colour.
            for (int i = 0; i < 8; i++)
            {
                // Taking a new colour inside the loop gives each of the eight tables its own
                // colour.
                _grpcolor = colPic.GetNextColor();
                last = variablesList.Count;

                // Table i starts at 1490 + 32 × i. For i = 3, the label reads "(T3) Param9_…" and
                // the table covers addresses 1586 to 1616.
                for (int j = 0; j < 16; j++)
                {
                    variablesList.Add(
                        new ModBusVariableFloat32(String.Format("(T{0}) Param{1}_{2} (dPf_{2})",i,6+i, j),
                            a, ms, bo, false)
                        ); a += 2;
                }
                // The group name ends in the zero-based table index, from "Перепад при T0" to
                // "Перепад при T7".
                base.MakeNewGroupAndAddToBuf(last, variablesList.Count, _grpcolor, "Перепад при T" + i);
            }

            _grpcolor = colPic.GetNextColor();
            last = variablesList.Count;

            // Addresses 1746 to 1760. The label index is zero-based, but the reference temperature
            // number is one-based.
            for (int j = 0; j < 8; j++)
            {
                // Example: j = 2 gives "Param14_2: Эталонная температура 3" at address 1750.
                variablesList.Add(
                    new ModBusVariableFloat32(String.Format("Param14_{0}: Эталонная температура {1}", j, j + 1),
                        a, ms, bo, false)
                    ); a += 2;
            }
            base.MakeNewGroupAndAddToBuf(last, variablesList.Count, _grpcolor, "Эталонные температуры");

            _grpcolor = colPic.GetNextColor();
            last = variablesList.Count;

            // Addresses 1762 to 1776.
            for (int j = 0; j < 8; j++)
            {
                // Eight floats whose labels pair index j with j + 1. For j = 0 that is "Param15_0:
                // (∆UdPf_1)" at 1762.
                variablesList.Add(
                    new ModBusVariableFloat32(String.Format("Param15_{0}: (∆UdPf_{1})", j, j + 1),
                        a, ms, bo, false)
                    ); a += 2;
            }
            base.MakeNewGroupAndAddToBuf(last, variablesList.Count, _grpcolor, "Смещение UdPf");

            _grpcolor = colPic.GetNextColor();
            last = variablesList.Count;

            // Addresses 1778 to 1792.
            for (int j = 0; j < 8; j++)
            {
                // Same pattern for the temperature offsets. For j = 7 the label reads "Param16_7:
                // (∆T_8)" at address 1792.
                variablesList.Add(
                    new ModBusVariableFloat32(String.Format("Param16_{0}: (∆T_{1})", j, j+1),
                        a, ms, bo, false)
                    ); a += 2;
            }
            // Last group call in the constructor. The counter is now 1794.
            base.MakeNewGroupAndAddToBuf(last, variablesList.Count, _grpcolor, "Смещение T");
            #endregion
            #region Резерв
            // Reserve at 1794 and 1796. The last register used is 1797.
            variablesList.Add(
                new ModBusVariableFloat32("Rezerv0: резерв",
                    a, ms, bo, false)
                ); a += 2;
            // Second reserve word, a UInt32 shown in hex. The two reserve entries come after the
            // last group call, so no group built here includes them.
            mbv = new ModBusVariableUInt32("Rezerv1: резерв",
                    a, ms, bo, false, false  // number
                );
            mbv.ShowHex = true;
            variablesList.Add(mbv);
            a += 2;
            #endregion
            #endregion
        }
    }
}
