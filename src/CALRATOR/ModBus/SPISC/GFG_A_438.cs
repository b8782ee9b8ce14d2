/*
 * Builds the Modbus register map of the flowmeter. The constructor appends one descriptor per
 * value to the inherited variablesList, and after each run of related entries passes that run's
 * index range, a colour and a Russian title to MakeNewGroupAndAddToBuf. Each block places its
 * entries with its own running address counter, so an entry's register address depends only on its
 * position within its block. Named input entries span registers 0 to 257, and holding entries span
 * 0 to 2023. startIndex, endIndex, mbv, the byte order and one ColorPicker are shared by all
 * blocks, so adding, removing or resizing an entry shifts every later address in that block.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using CALRATOR.ModBusAPI;

/*---------------------------------------------------------------
 * Реализация генератора для GFG-A v. 1.3  -- Nov, 2012
 * Для ТФГ
 * Последняя версия для расходомера ГФГ
 * ------------------------------------------------------------ */
namespace CALRATOR.ModBus.SPISC
{
    /// <summary>
    /// Расходомер ГФГ-А v 1.3
    /// </summary>
    [Serializable]
    class GFG_A_438 : ModBusSlaveDevice
    {
        /// <summary>
        ///  конструктор Конструктор расходомера ГФГ-А v 1.3
        /// </summary>
        public GFG_A_438()
            : base(1, "Расходомер GFG-A (ПП 4.38)", 50, 1000, 1)
        {
            // Образа памяти ГФГ-А

            ColorPicker cp = new ColorPicker();
            {
                // Every Float32 and UInt32 descriptor below receives this one byte order, in the
                // input and holding blocks alike. Changing it here changes how all of them are
                // assembled from their registers. The text descriptors built with
                // ModBusVariableTelefonAKO_00 are not given it.
                ModBusBytesOrder relocate_bytes = ModBusBytesOrder.CD_AB;
                // readOnly is never reassigned, so every argument written as readOnly below is
                // false. That holds in the input block as well as in the holding block.
                bool readOnly = false;
                // Both are positions in variablesList, not register addresses. startIndex is the
                // list count before a run is appended and endIndex is the count after it, so the
                // pair spans exactly that run. If the list is empty on entry, the first run spans
                // positions 0 to 3.
                int startIndex, endIndex;  // Диапазон разметки для группировки Variable
                // Reused for each entry that needs a property set before it is added. Each use
                // assigns a fresh descriptor, so nothing carries over from the previous entry.
                ModBusVariable mbv;

                {
                    // Register offset for the next input entry. Each Float32 or UInt32 covers two
                    // 16-bit Modbus registers, so the counter rises by 2 per entry. The first run
                    // below lands at 0, 2 and 4 and leaves the counter at 6.
                    ushort base_address = 0; // Базовый адресс текущей группы регистров
                    // Every entry in this block goes into the input segment. The later blocks
                    // start their own counters at 0 in the holding segment, so the same number can
                    // name both an input register and a holding register.
                    ModBusMemSegment msct = ModBusMemSegment.Input;

                    startIndex = variablesList.Count; // ставим точку начала разметки
                    // First entry of the map, at input address 0. The counter is advanced on the
                    // same line as the Add so that each entry and its size stay together when
                    // lines are moved.
                    variablesList.Add(new ModBusVariableFloat32("Сопротивление датчика температуры газа", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    variablesList.Add(new ModBusVariableFloat32("Температура газа", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    variablesList.Add(new ModBusVariableFloat32("Температура газа усреднённая", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    endIndex = variablesList.Count; // ставим точку останова разметки
                    // Each coloured group draws the next value from cp. The order of these calls
                    // therefore decides which colour each group receives, and inserting a group
                    // shifts the colours of all groups after it.
                    MakeNewGroupAndAddToBuf(startIndex, endIndex, cp.GetNextColor(), "Параметры термометра");

                    startIndex = variablesList.Count; // ставим точку начала разметки
                    // This run sits directly after the thermometer run, at 6, 8 and 10, and leaves
                    // the counter at 12.
                    variablesList.Add(new ModBusVariableFloat32("Частота", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    variablesList.Add(new ModBusVariableFloat32("Частота усреднённая", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    variablesList.Add(new ModBusVariableFloat32("Процент периодов", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    endIndex = variablesList.Count; // ставим точку останова разметки
                    MakeNewGroupAndAddToBuf(startIndex, endIndex, cp.GetNextColor(), "Параметры САГ");

                    startIndex = variablesList.Count; // ставим точку начала разметки
                    // This run occupies 12, 14 and 16. The middle entry is a UInt32 but still
                    // advances the counter by 2, so mixing integer and float entries does not
                    // disturb the spacing.
                    variablesList.Add(new ModBusVariableFloat32("Частота доп. процессора", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    variablesList.Add(new ModBusVariableUInt32("Процент периодов доп. процессора", base_address, msct, relocate_bytes, false, readOnly)); base_address += 2;
                    mbv = new ModBusVariableUInt32("Статус доп. процессора", base_address, msct, relocate_bytes, readOnly, readOnly);
                    // ShowHex is set on the descriptor before it is added to the list. The status
                    // word at 16 is the first of several UInt32 entries flagged this way.
                    mbv.ShowHex = true; variablesList.Add(mbv); base_address += 2;
                    endIndex = variablesList.Count; // ставим точку останова разметки
                    MakeNewGroupAndAddToBuf(startIndex, endIndex, cp.GetNextColor(), "Анализатора колебаний");

                    startIndex = variablesList.Count; // ставим точку начала разметки
                    // The pressure run occupies 18, 20 and 22, and the averaged pressure run below
                    // continues at 24.
                    variablesList.Add(new ModBusVariableFloat32("Напряжение ДД", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    variablesList.Add(new ModBusVariableFloat32("Избыточное давление газа", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    variablesList.Add(new ModBusVariableFloat32("Абсолютное давление газа", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    endIndex = variablesList.Count; // ставим точку останова разметки
                    MakeNewGroupAndAddToBuf(startIndex, endIndex, cp.GetNextColor(), "Параметры ДД");

                    startIndex = variablesList.Count; // ставим точку начала разметки
                    // The averaged pressure values occupy 24, 26 and 28, which leaves the counter
                    // at 30.
                    variablesList.Add(new ModBusVariableFloat32("Напряжение ДД усреднённое", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    variablesList.Add(new ModBusVariableFloat32("Избыточное давление газа усреднённое", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    variablesList.Add(new ModBusVariableFloat32("Абсолютное давление газа усреднённое", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    endIndex = variablesList.Count; // ставим точку останова разметки
                    MakeNewGroupAndAddToBuf(startIndex, endIndex, cp.GetNextColor(), "Параметры ДД усреднённые");

                    startIndex = variablesList.Count; // ставим точку начала разметки
                    // The three primary values occupy 30, 32 and 34, which leaves the counter at
                    // 36.
                    variablesList.Add(new ModBusVariableFloat32("Температура газа  - первичный параметр (при  тесте - TemperC_test)", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    variablesList.Add(new ModBusVariableFloat32("Абс. давление газа  - первичный параметр (при  тесте - Pabs_test)", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    variablesList.Add(new ModBusVariableFloat32("Частота - перв. параметр (при  тесте - Freq_test)", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    endIndex = variablesList.Count; // ставим точку останова разметки
                    MakeNewGroupAndAddToBuf(startIndex, endIndex, cp.GetNextColor(), "Первичные параметры");

                    startIndex = variablesList.Count; // ставим точку начала разметки
                    // This run has four entries instead of three: 36, 38, 40 and 42, which leaves
                    // the counter at 44.
                    variablesList.Add(new ModBusVariableFloat32("Промежуточные данные Ksg (Bm_out)", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    variablesList.Add(new ModBusVariableFloat32("Промежуточные данные Ksg (Cm_out)", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    variablesList.Add(new ModBusVariableFloat32("Коэффициент сжатия ", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    variablesList.Add(new ModBusVariableFloat32("Плотность газа - расчётная", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    endIndex = variablesList.Count; // ставим точку останова разметки
                    MakeNewGroupAndAddToBuf(startIndex, endIndex, cp.GetNextColor(), "Расчёт Ksg");

                    startIndex = variablesList.Count; // ставим точку начала разметки
                    // The flow run occupies 44, 46 and 48, which leaves the counter at 50 for the
                    // filter run.
                    variablesList.Add(new ModBusVariableFloat32("Диапазон", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    variablesList.Add(new ModBusVariableFloat32("Рабочий расход газа", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    variablesList.Add(new ModBusVariableFloat32("Расход, приведённый к стандартным условиям", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    endIndex = variablesList.Count; // ставим точку останова разметки
                    MakeNewGroupAndAddToBuf(startIndex, endIndex, cp.GetNextColor(), "Расчёт расхода");

                    startIndex = variablesList.Count; // ставим точку начала разметки
                    // The filter run has seven entries, placed at 50 through 62, which leaves the
                    // counter at 64. The "\r\n" inside two of the names puts a line break into
                    // their display text.
                    variablesList.Add(new ModBusVariableFloat32("(UdPf) Напряжение датчика перепада на фильтре (кубик)", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    variablesList.Add(new ModBusVariableFloat32("(Temper_filtr) Температура датчика перепада на фильтре", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    variablesList.Add(new ModBusVariableFloat32("(UdPf_first) Напряжение датчика перепада на фильтре - первичный параметр\r\n(при  тесте - UdPf_test)", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    variablesList.Add(new ModBusVariableFloat32("(Temper_filtr_first)  Температура датчика перепада на фильтре - первичный параметр\r\n(при  тесте - Temper_filtr_test)", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    variablesList.Add(new ModBusVariableFloat32("(Diap_Tf) Диапазон по температуре фильтра (1-7)", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    variablesList.Add(new ModBusVariableFloat32("(Diap_dPf) Диапазон по перепаду фильтра (1-16)", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    variablesList.Add(new ModBusVariableFloat32("(dPf) Перепад на фильтре", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    endIndex = variablesList.Count; // ставим точку останова разметки
                    MakeNewGroupAndAddToBuf(startIndex, endIndex, cp.GetNextColor(), "Фильтр (кубик)");

                    startIndex = variablesList.Count; // ставим точку начала разметки
                    // The reconstructed-flow run occupies 64, 66, 68 and 70, which leaves the
                    // counter at 72.
                    variablesList.Add(new ModBusVariableFloat32("Частота, восстановленная из перепада (Frv)", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    variablesList.Add(new ModBusVariableFloat32("Расход, восстановленный из перепада (Qrabv)", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    variablesList.Add(new ModBusVariableFloat32("Ошибка в % между расходом по F и по dPf (Qerr)", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    variablesList.Add(new ModBusVariableFloat32("Номер диапазона по восстановленному расходу (SAG_diap)", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    endIndex = variablesList.Count; // ставим точку останова разметки
                    MakeNewGroupAndAddToBuf(startIndex, endIndex, cp.GetNextColor(), "Input Register's");

                    startIndex = variablesList.Count; // ставим точку начала разметки
                    // The diagnostics run starts at 72. The first two words are shown in hex, the
                    // measurement number at 76 is not, and the four ADC floats follow at 78 to 84.
                    // The counter ends at 86.
                    mbv = new ModBusVariableUInt32("Нештатные ситуации", base_address, msct, relocate_bytes, readOnly, readOnly);
                    mbv.ShowHex = true; variablesList.Add(mbv); base_address += 2;
                    mbv = new ModBusVariableUInt32("Предупреждения", base_address, msct, relocate_bytes, readOnly, readOnly);
                    mbv.ShowHex = true; variablesList.Add(mbv); base_address += 2;
                    variablesList.Add(new ModBusVariableUInt32("Номер текущего измерения", base_address, msct, relocate_bytes, readOnly, readOnly)); base_address += 2;
                    variablesList.Add(new ModBusVariableFloat32("Температура кристалла АЦП0", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    variablesList.Add(new ModBusVariableFloat32("Напряжение питания АЦП0", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    variablesList.Add(new ModBusVariableFloat32("Температура кристалла АЦП1", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    variablesList.Add(new ModBusVariableFloat32("Напряжение питания АЦП1", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    endIndex = variablesList.Count; // ставим точку останова разметки
                    MakeNewGroupAndAddToBuf(startIndex, endIndex, cp.GetNextColor(), "Диагностика");

                    startIndex = variablesList.Count; // ставим точку начала разметки
                    // The four ADC input voltages occupy 86 through 92, which leaves the counter
                    // at 94.
                    variablesList.Add(new ModBusVariableFloat32("Vadc_intDD", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    variablesList.Add(new ModBusVariableFloat32("Vadc_intT", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    variablesList.Add(new ModBusVariableFloat32("Vadc_extDD1", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    variablesList.Add(new ModBusVariableFloat32("Vadc_extDD2", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    endIndex = variablesList.Count; // ставим точку останова разметки
                    MakeNewGroupAndAddToBuf(startIndex, endIndex, cp.GetNextColor(), "Напряжения на входах АЦП");

                    startIndex = variablesList.Count; // ставим точку начала разметки
                    // This run holds eight UInt32 codes, all flagged ShowHex, at 94 through 108,
                    // and leaves the counter at 110.
                    mbv = new ModBusVariableUInt32("Kod_intDD", base_address, msct, relocate_bytes, readOnly, readOnly);
                    mbv.ShowHex = true; variablesList.Add(mbv); base_address += 2;
                    mbv = new ModBusVariableUInt32("Kod_intT", base_address, msct, relocate_bytes, readOnly, readOnly);
                    mbv.ShowHex = true; variablesList.Add(mbv); base_address += 2;
                    mbv = new ModBusVariableUInt32("Kod_intCT0", base_address, msct, relocate_bytes, readOnly, readOnly);
                    mbv.ShowHex = true; variablesList.Add(mbv); base_address += 2;
                    mbv = new ModBusVariableUInt32("Kod_intVdd0", base_address, msct, relocate_bytes, readOnly, readOnly);
                    mbv.ShowHex = true; variablesList.Add(mbv); base_address += 2;
                    mbv = new ModBusVariableUInt32("Kod_extDD1", base_address, msct, relocate_bytes, readOnly, readOnly);
                    mbv.ShowHex = true; variablesList.Add(mbv); base_address += 2;
                    mbv = new ModBusVariableUInt32("Kod_extDD2", base_address, msct, relocate_bytes, readOnly, readOnly);
                    mbv.ShowHex = true; variablesList.Add(mbv); base_address += 2;
                    mbv = new ModBusVariableUInt32("Kod_extCT0", base_address, msct, relocate_bytes, readOnly, readOnly);
                    mbv.ShowHex = true; variablesList.Add(mbv); base_address += 2;
                    mbv = new ModBusVariableUInt32("Kod_extVdd0", base_address, msct, relocate_bytes, readOnly, readOnly);
                    mbv.ShowHex = true; variablesList.Add(mbv); base_address += 2;
                    endIndex = variablesList.Count; // ставим точку останова разметки
                    MakeNewGroupAndAddToBuf(startIndex, endIndex, cp.GetNextColor(), "Hex-коды АЦП");


                    startIndex = variablesList.Count; // ставим точку начала разметки
                    // The eight error counters occupy 110 through 124. They are not flagged
                    // ShowHex, so they display as plain integers. The counter ends at 126.
                    variablesList.Add(new ModBusVariableUInt32("Error_intDD", base_address, msct, relocate_bytes, readOnly, readOnly)); base_address += 2;
                    variablesList.Add(new ModBusVariableUInt32("Error_intT", base_address, msct, relocate_bytes, readOnly, readOnly)); base_address += 2;
                    variablesList.Add(new ModBusVariableUInt32("Error_intCT0", base_address, msct, relocate_bytes, readOnly, readOnly)); base_address += 2;
                    variablesList.Add(new ModBusVariableUInt32("Error_intVdd0", base_address, msct, relocate_bytes, readOnly, readOnly)); base_address += 2;
                    variablesList.Add(new ModBusVariableUInt32("Error_extDD1", base_address, msct, relocate_bytes, readOnly, readOnly)); base_address += 2;
                    variablesList.Add(new ModBusVariableUInt32("Error_extDD2", base_address, msct, relocate_bytes, readOnly, readOnly)); base_address += 2;
                    variablesList.Add(new ModBusVariableUInt32("Error_extCT0", base_address, msct, relocate_bytes, readOnly, readOnly)); base_address += 2;
                    variablesList.Add(new ModBusVariableUInt32("Error_extVdd0", base_address, msct, relocate_bytes, readOnly, readOnly)); base_address += 2;
                    endIndex = variablesList.Count; // ставим точку останова разметки
                    MakeNewGroupAndAddToBuf(startIndex, endIndex, cp.GetNextColor(), "Счётчики ошибок АЦП");

                    startIndex = variablesList.Count; // ставим точку начала разметки
                    // This run has fourteen entries, from 126 to 152. The last two are UInt32
                    // words without ShowHex, and the counter ends at 154.
                    variablesList.Add(new ModBusVariableFloat32("Расход приведенный к стандартным условиям (st_Qc)", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    variablesList.Add(new ModBusVariableFloat32("Температура газа (st_TemperC)", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    variablesList.Add(new ModBusVariableFloat32("Абсолютное давление газа (st_Pabs)", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    variablesList.Add(new ModBusVariableFloat32("Частота (st_Frequency)", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    variablesList.Add(new ModBusVariableFloat32("Напряжение ДД (st_Vdd)", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    variablesList.Add(new ModBusVariableFloat32("Рабочий расход газа (st_Qrab)", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    variablesList.Add(new ModBusVariableFloat32("Избыточное давление газа (st_Pizb)", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    variablesList.Add(new ModBusVariableFloat32("Коэффициент сжатия (st_Ksg)", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    variablesList.Add(new ModBusVariableFloat32("Перепад на фильтре (st_dPf)", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    variablesList.Add(new ModBusVariableFloat32("Перепад на САГ (st_dPd)", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    variablesList.Add(new ModBusVariableFloat32("Ошибка в % между расходом по F и по dPd (st_Qerr)", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    variablesList.Add(new ModBusVariableFloat32("Диапазон (st_Diap)", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    variablesList.Add(new ModBusVariableUInt32("32-битное слово НС (st_Alarm)", base_address, msct, relocate_bytes, readOnly, readOnly)); base_address += 2;
                    variablesList.Add(new ModBusVariableUInt32("32-битное слово предупреждений (st_Warning)", base_address, msct, relocate_bytes, readOnly, readOnly)); base_address += 2;
                    endIndex = variablesList.Count; // ставим точку останова разметки
                    MakeNewGroupAndAddToBuf(startIndex, endIndex, cp.GetNextColor(), "Input Register's");

                    startIndex = variablesList.Count; // ставим точку начала разметки

                    // Fifty debug floats. DebugParam_i lands at 154 + 2*i, so DebugParam_0 is at
                    // 154 and DebugParam_49 is at 252, and the counter ends at 254. Each one
                    // passes an extra trailing true that most entries above do not.
                    for (int i = 0; i < 50; i++)
                    {
                        variablesList.Add(new ModBusVariableFloat32("DebugParam_" + i.ToString(), base_address, msct, relocate_bytes, readOnly, true)); base_address += 2;
                    }
                    // The end of the range is read straight from variablesList.Count instead of
                    // from endIndex. It is the same value, since nothing is added between the loop
                    // and this call.
                    MakeNewGroupAndAddToBuf(startIndex, variablesList.Count, cp.GetNextColor(), "Отладка алгоритмов");

                    startIndex = variablesList.Count; // ставим точку начала разметки
                    // These are the last two input entries, at 254 and 256. The counter ends at
                    // 258, so 257 is the highest input register in the map.
                    variablesList.Add(new ModBusVariableFloat32("(Diap_Tf) Диапазон по температуре фильтра", base_address, msct, relocate_bytes, readOnly, true)); base_address += 2;
                    variablesList.Add(new ModBusVariableFloat32("(Diap_dPfv) Диапазон по восстановлению расхода", base_address, msct, relocate_bytes, readOnly, true)); base_address += 2;
                    MakeNewGroupAndAddToBuf(startIndex, variablesList.Count, cp.GetNextColor(), "Отладка алгоритмов");
                }

                // FILE DATA overlapping Holding Registers
                {
                    // file_address starts at 0 and is never advanced in this block. The three
                    // unnamed entries below therefore all share holding address 0, the same
                    // address as the first identifier of the holding block.
                    ushort file_address = 0; // Базовый файловый адресс текущей группы регистров
                    ModBusMemSegment msct = ModBusMemSegment.Holding;

                    startIndex = variablesList.Count; // ставим точку начала разметки
                    variablesList.Add(new ModBusVariableFloat32("", file_address, msct, relocate_bytes, readOnly, true));
                    variablesList.Add(new ModBusVariableFloat32("", file_address, msct, relocate_bytes, readOnly, true));
                    variablesList.Add(new ModBusVariableFloat32("", file_address, msct, relocate_bytes, readOnly, true));
                    // This group uses a fixed black colour instead of a value from cp, so it does
                    // not take a colour from the sequence used by the other groups.
                    MakeNewGroupAndAddToBuf(startIndex, variablesList.Count, Color.Black, "Отладка алгоритмов");
                }


                // Holding регистры
                {
                    // A separate counter for the holding segment, starting again at 0. The four
                    // 32-bit identifiers below take 0, 2, 4 and 6.
                    ushort base_address = 0; // Базовый адресс текущей группы регистров
                    ModBusMemSegment msct = ModBusMemSegment.Holding;  // 

                    startIndex = variablesList.Count; // ставим точку начала разметки
                    // The last argument here is a literal false instead of readOnly. Both are
                    // false, so the descriptor is built the same way either way.
                    variablesList.Add(new ModBusVariableUInt32("Сетевой адрес прибора", base_address, msct, relocate_bytes, readOnly, false)); base_address += 2;
                    mbv = new ModBusVariableUInt32("Регистр управления (32 бита)", base_address, msct, relocate_bytes, readOnly, false);
                    mbv.ShowHex = true; variablesList.Add(mbv); base_address += 2;
                    variablesList.Add(new ModBusVariableFloat32("Версия метролог. значимого ПО", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    variablesList.Add(new ModBusVariableFloat32("Версия метролог. незначимого ПО", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    // Each text descriptor advances the counter by 10 registers instead of 2. The
                    // serial number is at 8, the name at 18, the date at 28 and the maker at 38,
                    // which leaves the counter at 48. These descriptors take no byte order.
                    variablesList.Add(new ModBusVariableTelefonAKO_00("Серийный номер", base_address, msct, true)); base_address += 10;
                    variablesList.Add(new ModBusVariableTelefonAKO_00("Название прибора", base_address, msct, true)); base_address += 10;
                    variablesList.Add(new ModBusVariableTelefonAKO_00("Дата производства", base_address, msct, true)); base_address += 10;
                    variablesList.Add(new ModBusVariableTelefonAKO_00("Производитель", base_address, msct, true)); base_address += 10;
                    endIndex = variablesList.Count; // ставим точку останова разметки
                    MakeNewGroupAndAddToBuf(startIndex, endIndex, cp.GetNextColor(), "Идентификаторы");

                    startIndex = variablesList.Count; // ставим точку начала разметки
                    // This run occupies 48 through 56, which leaves the counter at 58. The numbers
                    // in parentheses are only part of the display names; this constructor does not
                    // write or check them.
                    variablesList.Add(new ModBusVariableFloat32("[Patm] Атмосферное давление при н.у. (0.101325)", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    variablesList.Add(new ModBusVariableFloat32("[Fmax] Верхний предел частоты САГ\t (2400)", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    variablesList.Add(new ModBusVariableFloat32("[Fmin] Нижний предел частоты САГ (ограничение по низу) (9.9)", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    variablesList.Add(new ModBusVariableFloat32("[Pabs_dog] Договорное абсолютное давление (3)", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    variablesList.Add(new ModBusVariableFloat32("[TemperC_dog] Договорное значение температуры (21)", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    endIndex = variablesList.Count; // ставим точку останова разметки
                    MakeNewGroupAndAddToBuf(startIndex, endIndex, cp.GetNextColor(), "Настр. Параметры");


                    startIndex = variablesList.Count; // ставим точку начала разметки
                    // Twelve device settings occupy 58 through 80, which leaves the counter at 82.
                    // The ranges and defaults written in the names are text only, and no limit is
                    // enforced here.
                    variablesList.Add(new ModBusVariableUInt32("Кол-во усредняемых отсчётов частоты (1-10) (N_Freq)", base_address, msct, relocate_bytes, readOnly, false)); base_address += 2;
                    variablesList.Add(new ModBusVariableUInt32("Период измерения давления, (х10 сек, 3-...)", base_address, msct, relocate_bytes, readOnly, false)); base_address += 2;
                    variablesList.Add(new ModBusVariableUInt32("Период измерения перепадов на фильтре или САГ (x Period_DD х 10)", base_address, msct, relocate_bytes, readOnly, false)); base_address += 2;
                    variablesList.Add(new ModBusVariableUInt32("Период вычисления Ksg (x Period_DD х 10 сек)", base_address, msct, relocate_bytes, readOnly, false)); base_address += 2;
                    variablesList.Add(new ModBusVariableUInt32("[Period_Sp] Период измерения внутр. температуры и питания АЦП (x Period_DD х 10 сек.)", base_address, msct, relocate_bytes, readOnly, false)); base_address += 2;
                    variablesList.Add(new ModBusVariableUInt32("[Num_diap] Кол-во диапазонов ЛКА (4-64)", base_address, msct, relocate_bytes, readOnly, false)); base_address += 2;
                    variablesList.Add(new ModBusVariableUInt32("[Percent_min] Порог шума процедуры анализа (1-99%, default 25%)", base_address, msct, relocate_bytes, readOnly, false)); base_address += 2;
                    variablesList.Add(new ModBusVariableUInt32("[Deviation] Допустимое отклонение периодов (степень двойки, 2-64, default 16)", base_address, msct, relocate_bytes, readOnly, false)); base_address += 2;
                    variablesList.Add(new ModBusVariableFloat32("[F1837_max] Верхний предел частоты для доп.процессора", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    variablesList.Add(new ModBusVariableUInt32("Текущий экран ЖКИ ( default 0 )", base_address, msct, relocate_bytes, readOnly, false)); base_address += 2;
                    variablesList.Add(new ModBusVariableUInt32("Яркость подсветки ЖКИ (0 - 65535)", base_address, msct, relocate_bytes, readOnly, false)); base_address += 2;
                    variablesList.Add(new ModBusVariableUInt32("Контрастность ЖКИ ( default 154 )", base_address, msct, relocate_bytes, readOnly, false)); base_address += 2;
                    endIndex = variablesList.Count; // ставим точку останова разметки
                    MakeNewGroupAndAddToBuf(startIndex, endIndex, cp.GetNextColor(), "Параметры прибора");

                    startIndex = variablesList.Count; // ставим точку начала разметки
                    // The counter is not advanced in this run, so all three unnamed entries take
                    // address 82. The first correction multiplier below also starts at 82.
                    variablesList.Add(new ModBusVariableFloat32("", base_address, msct, relocate_bytes, readOnly, true));
                    variablesList.Add(new ModBusVariableFloat32("", base_address, msct, relocate_bytes, readOnly, true));
                    variablesList.Add(new ModBusVariableFloat32("", base_address, msct, relocate_bytes, readOnly, true));
                    MakeNewGroupAndAddToBuf(startIndex, variablesList.Count, Color.Black, "Отладка алгоритмов");

                    startIndex = variablesList.Count; // ставим точку начала разметки
                    // The correction coefficients occupy 82, 84, 86 and 88, which leaves the
                    // counter at 90.
                    variablesList.Add(new ModBusVariableFloat32("Множитель поправки по температуре", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    variablesList.Add(new ModBusVariableFloat32("Слагаемое поправки по температуре", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    variablesList.Add(new ModBusVariableFloat32("Множитель поправки по давлению", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    variablesList.Add(new ModBusVariableFloat32("Слагаемое поправки по давлению", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    endIndex = variablesList.Count; // ставим точку останова разметки
                    MakeNewGroupAndAddToBuf(startIndex, endIndex, cp.GetNextColor(), "Поправки");

                    startIndex = variablesList.Count; // ставим точку начала разметки
                    // The three test values occupy 90, 92 and 94, which leaves the counter at 96.
                    variablesList.Add(new ModBusVariableFloat32("Тестовое значение температуры", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    variablesList.Add(new ModBusVariableFloat32("Тестовое абсолютное давление", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    variablesList.Add(new ModBusVariableFloat32("Тестовое значение частоты", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    endIndex = variablesList.Count; // ставим точку останова разметки
                    MakeNewGroupAndAddToBuf(startIndex, endIndex, cp.GetNextColor(), "Тестовые значения");


                    startIndex = variablesList.Count; // ставим точку начала разметки
                    // The four alarm thresholds occupy 96 through 102, which leaves the counter at
                    // 104.
                    variablesList.Add(new ModBusVariableFloat32("Верхний порог срабатывания НС по темп.", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    variablesList.Add(new ModBusVariableFloat32("Нижний порог срабатывания НС по темп.", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    variablesList.Add(new ModBusVariableFloat32("Верхний порог срабатывания НС по ДД", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    variablesList.Add(new ModBusVariableFloat32("Нижний порог срабатывания НС по ДД", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    endIndex = variablesList.Count; // ставим точку останова разметки
                    MakeNewGroupAndAddToBuf(startIndex, endIndex, cp.GetNextColor(), "Пределы НС");


                    startIndex = variablesList.Count; // ставим точку начала разметки
                    // This run of five entries occupies 104 through 112, which leaves the counter
                    // at 114.
                    variablesList.Add(new ModBusVariableFloat32("Макс. Udd", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    variablesList.Add(new ModBusVariableFloat32("Миним. Udd", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    variablesList.Add(new ModBusVariableFloat32("Макс. давление ДД", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    variablesList.Add(new ModBusVariableFloat32("Миним. давление ДД", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    variablesList.Add(new ModBusVariableFloat32("Задержка от вкл. ДД до измерения [1-9 сек.]", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    endIndex = variablesList.Count; // ставим точку останова разметки
                    MakeNewGroupAndAddToBuf(startIndex, endIndex, cp.GetNextColor(), "Параметры потенциального ДД (0,4-2 V)");


                    startIndex = variablesList.Count; // ставим точку начала разметки
                    // This run of six filter sensor entries occupies 114 through 124, which leaves
                    // the counter at 126.
                    variablesList.Add(new ModBusVariableFloat32("(dPf0) Cмещение нуля датчика перепада на фильтре (0)", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    variablesList.Add(new ModBusVariableFloat32("(dT0) Cмещение нуля датчика температуры фильтра (0)", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    variablesList.Add(new ModBusVariableFloat32("(UdPf_test) Тестовое напряжение ЧЭ датчика перепада (0.0125)", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    variablesList.Add(new ModBusVariableFloat32("(Temper_filtr_test) Тестовая температура датчика перепада (25)", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    variablesList.Add(new ModBusVariableFloat32("(N_diap_Tf) Количество точек калибровки датчика перепада по температуре (2-8) (4)", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    variablesList.Add(new ModBusVariableFloat32("(N_diap_dPf) Количество точек калибровки датчика перепада по давлению (2-16) (8)", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    endIndex = variablesList.Count; // ставим точку останова разметки
                    MakeNewGroupAndAddToBuf(startIndex, endIndex, cp.GetNextColor(), "Параметры датчика перепада на фильтре (кубик)");


                    startIndex = variablesList.Count; // ставим точку начала разметки
                    // This run of five entries occupies 126 through 134, which leaves the counter
                    // at 136.
                    variablesList.Add(new ModBusVariableFloat32("Cмещение нуля датчика перепада на САГ", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    variablesList.Add(new ModBusVariableFloat32("Чувствительность датчика перепада на САГ [В/кПа]", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    variablesList.Add(new ModBusVariableFloat32("Коэффициент наклона прямой (САГ) [кПа/ ºС]", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    variablesList.Add(new ModBusVariableFloat32("Коэффициент смещения нуля прямой (САГ) [кПа]", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    variablesList.Add(new ModBusVariableFloat32("Максимальный перепад давления на САГ -> НС «ненорма САГ»[кПа]", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    endIndex = variablesList.Count; // ставим точку останова разметки
                    MakeNewGroupAndAddToBuf(startIndex, endIndex, cp.GetNextColor(), "Параметры датчика перепада на САГ (кубик)");


                    startIndex = variablesList.Count; // ставим точку начала разметки
                    // This run of six internal constants occupies 136 through 146. The counter
                    // ends at 148, where the first parameter set begins.
                    variablesList.Add(new ModBusVariableFloat32("Внутрение опорное напряжение AD7793", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    variablesList.Add(new ModBusVariableFloat32("KA Коэф. Формулы температуры", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    variablesList.Add(new ModBusVariableFloat32("KB Коэф. Формулы температуры", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    variablesList.Add(new ModBusVariableFloat32("Сопротивление Rref логометрической схемы", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    variablesList.Add(new ModBusVariableFloat32("Сопротивление Pt резистора при 0°С", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    variablesList.Add(new ModBusVariableFloat32("Коэффициент делителя на входе ДД (x:1, default x=2)", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    endIndex = variablesList.Count; // ставим точку останова разметки
                    MakeNewGroupAndAddToBuf(startIndex, endIndex, cp.GetNextColor(), "Внутренние параметры");

                    // Drawn once before the loop. Each K1 pair uses whatever value colorNabor
                    // holds when the pair begins, and the later curves refresh it before their own
                    // pairs.
                    Color colorNabor = cp.GetNextColor();
                    // Builds two parameter sets. Each set has 8 scalar floats (16 registers) and
                    // five curves of 64 floats (640 registers), for 656 registers per set. Set 1
                    // spans 148 to 803 and set 2 spans 804 to 1459.
                    for (int i = 1; i <= 2; i++)
                    {
                        /// добавить в группу
                        startIndex = variablesList.Count; // ставим точку начала разметки
                        // These three rows use address ushort.MaxValue and leave the counter
                        // unchanged, so they take up no registers in the layout. Their group gets
                        // black and an empty title.
                        for (int j = 0; j < 3; j++)
                            variablesList.Add(new ModBusVariableFloat32("--------------------", ushort.MaxValue, msct, relocate_bytes, readOnly));
                        endIndex = variablesList.Count; // ставим точку останова разметки
                        MakeNewGroupAndAddToBuf(startIndex, endIndex, Color.Black, "");

                        startIndex = variablesList.Count; // ставим точку начала разметки
                        // The set's eight scalars occupy 148 to 162 for set 1 and 804 to 818 for
                        // set 2. The set number is written into each name through string.Format.
                        variablesList.Add(new ModBusVariableFloat32(string.Format("Набор {0}: [Dy] Диаметр (100)", i), base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                        variablesList.Add(new ModBusVariableFloat32(string.Format("Набор {0}: [Dсy] Диаметр сужающего устройства (52)", i), base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                        variablesList.Add(new ModBusVariableFloat32(string.Format("Набор {0}: [Ksg_const] Коэффициент сжимаемости - константа (1)", i), base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                        variablesList.Add(new ModBusVariableFloat32(string.Format("Набор {0}: [X1] Множитель поправки по расходу (1)", i), base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                        variablesList.Add(new ModBusVariableFloat32(string.Format("Набор {0}: [X2] Слагаемое поправки по расходу (0)", i), base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                        variablesList.Add(new ModBusVariableFloat32(string.Format("Набор {0}: [azot] Состав газа - азот (4.89)", i), base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                        variablesList.Add(new ModBusVariableFloat32(string.Format("Набор {0}: [co2] Состав газа - co2 (0.71)", i), base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                        variablesList.Add(new ModBusVariableFloat32(string.Format("Набор {0}: [Rn_const] Плотность газа - константа (0.696)", i), base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                        endIndex = variablesList.Count; // ставим точку останова разметки
                        MakeNewGroupAndAddToBuf(startIndex, endIndex, cp.GetNextColor(), string.Format("Настр. Параметры набора №{0}", i));


                        // настройки кривых
                        for (int j = 0; j < 2; j++)
                        {
                            /// добавить в группу K1
                            startIndex = variablesList.Count; // ставим точку начала разметки
                            // The label index is j*32+k, which runs from 0 to 63 across the two
                            // groups of 32. For example, j=1 and k=5 give F37. K1 of set 1 starts
                            // at 164, so Fn sits at 164+2n, putting F37 at 238.
                            for (int k = 0; k < 32; k++)
                            {
                                variablesList.Add(new ModBusVariableFloat32(string.Format("Набор {1}: [Param0_{0}] F{0}", j * 32 + k, i), base_address, msct, relocate_bytes, readOnly)); base_address += 2; // слагаемое смещеня
                            }
                            endIndex = variablesList.Count; // ставим точку останова разметки
                            // Both halves of the 64-point curve get the same colorNabor, so they
                            // display in one colour even though they form two groups.
                            MakeNewGroupAndAddToBuf(startIndex, endIndex, colorNabor, "Настройки К1");
                        }
                        // A new colour is drawn only after both K1 halves are done, so K2 gets its
                        // own colour.
                        colorNabor = cp.GetNextColor();
                        for (int j = 0; j < 2; j++)
                        {
                            /// добавить в группу K2
                            startIndex = variablesList.Count; // ставим точку начала разметки
                            // K2 follows K1 after 128 registers. It occupies 292 to 419 in set 1
                            // and 948 to 1075 in set 2.
                            for (int k = 0; k < 32; k++)
                            {
                                variablesList.Add(new ModBusVariableFloat32(string.Format("Набор {1}: [Param1_{0}] A{0}", j * 32 + k, i), base_address, msct, relocate_bytes, readOnly)); base_address += 2; // коэффициента наклона
                            }
                            endIndex = variablesList.Count; // ставим точку останова разметки
                            MakeNewGroupAndAddToBuf(startIndex, endIndex, colorNabor, "Настройки К2");
                        }

                        colorNabor = cp.GetNextColor();
                        for (int j = 0; j < 2; j++)
                        {
                            /// добавить в группу K3
                            startIndex = variablesList.Count; // ставим точку начала разметки
                            // K3 starts at 420 in set 1 and at 1076 in set 2.
                            for (int k = 0; k < 32; k++)
                            {
                                variablesList.Add(new ModBusVariableFloat32(string.Format("Набор {1}: [Param2_{0}] K{0}", j * 32 + k, i), base_address, msct, relocate_bytes, readOnly)); base_address += 2; // полином для поправки коэф. К
                            }
                            endIndex = variablesList.Count; // ставим точку останова разметки
                            MakeNewGroupAndAddToBuf(startIndex, endIndex, colorNabor, "Настройки К3");
                        }
                        colorNabor = cp.GetNextColor();
                        for (int j = 0; j < 2; j++)
                        {
                            /// добавить в группу dP4
                            startIndex = variablesList.Count; // ставим точку начала разметки
                            // K4 starts at 548 in set 1 and at 1204 in set 2.
                            for (int k = 0; k < 32; k++)
                            {
                                variablesList.Add(new ModBusVariableFloat32(string.Format("Набор {1}: [Param3_{0}] dP{0}", j * 32 + k, i), base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                            }
                            endIndex = variablesList.Count; // ставим точку останова разметки
                            MakeNewGroupAndAddToBuf(startIndex, endIndex, colorNabor, "Настройки К4");
                        }
                        colorNabor = cp.GetNextColor();
                        for (int j = 0; j < 2; j++)
                        {
                            /// добавить в группу UK
                            startIndex = variablesList.Count; // ставим точку начала разметки
                            // K5 starts at 676 in set 1 and at 1332 in set 2. Set 2's K5 ends at
                            // 1459, which leaves the counter at 1460.
                            for (int k = 0; k < 32; k++)
                            {
                                variablesList.Add(new ModBusVariableFloat32(string.Format("Набор {1}: [Param4_{0}] Uk{0}", j * 32 + k, i), base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                            }
                            endIndex = variablesList.Count; // ставим точку останова разметки
                            MakeNewGroupAndAddToBuf(startIndex, endIndex, colorNabor, "Настройки К5");
                        }
                    }

                    startIndex = variablesList.Count; // ставим точку начала разметки
                    // The counter is not advanced here, so all three unnamed entries share 1460
                    // with reference temperature T0 below.
                    variablesList.Add(new ModBusVariableFloat32("", base_address, msct, relocate_bytes, readOnly, true));
                    variablesList.Add(new ModBusVariableFloat32("", base_address, msct, relocate_bytes, readOnly, true));
                    variablesList.Add(new ModBusVariableFloat32("", base_address, msct, relocate_bytes, readOnly, true));
                    MakeNewGroupAndAddToBuf(startIndex, variablesList.Count, Color.Black, "Отладка алгоритмов");

                    colorNabor = cp.GetNextColor();
                    startIndex = variablesList.Count; // ставим точку начала разметки
                    // The eight reference temperatures occupy 1460 through 1474, labelled
                    // Param22_0 to Param22_7. The counter ends at 1476.
                    for (int i = 0; i < 8; i++)
                    {
                        variablesList.Add(new ModBusVariableFloat32(string.Format("(Param22_{0}) T{0}", i), base_address, msct, relocate_bytes, readOnly)); base_address += 2; // mas_sravn_T
                    }
                    endIndex = variablesList.Count; // ставим точку останова разметки
                    MakeNewGroupAndAddToBuf(startIndex, endIndex, colorNabor, "Эталонные температуры");

                    colorNabor = cp.GetNextColor();
                    startIndex = variablesList.Count; // ставим точку начала разметки
                    // The sixteen reference differentials occupy 1476 through 1506, labelled
                    // Param5_0 to Param5_15. The counter ends at 1508.
                    for (int i = 0; i < 16; i++)
                    {
                        variablesList.Add(new ModBusVariableFloat32(string.Format("(Param5_{0}) dPf_{0}", i), base_address, msct, relocate_bytes, readOnly)); base_address += 2; // mas_sravn_dP
                    }
                    endIndex = variablesList.Count; // ставим точку останова разметки
                    MakeNewGroupAndAddToBuf(startIndex, endIndex, colorNabor, "Эталонные перепады");

                    // Builds eight tables of sixteen floats, each with a freshly drawn colour.
                    // Table i is labelled Param(6+i), so the labels run from Param6 to Param13.
                    // Table i starts at 1508 + 32*i; for example, T3 starts at 1604. The counter
                    // ends at 1764.
                    for (int i = 0; i < 8; i++)
                    {
                        colorNabor = cp.GetNextColor();
                        startIndex = variablesList.Count; // ставим точку начала разметки
                        for (int j = 0; j < 16; j++)
                        {
                            // The arguments fill the placeholders as {0}=i, {1}=6+i and {2}=j. For
                            // example, i=2 and j=5 give "(T2) Param8_5 (UdPf_5)" at 1508 + 64 + 10
                            // = 1582.
                            variablesList.Add(new ModBusVariableFloat32(string.Format("(T{0}) Param{1}_{2} (UdPf_{2})", i, 6 + i, j), base_address, msct, relocate_bytes, readOnly)); base_address += 2; // mas_sravn_Ud
                        }
                        endIndex = variablesList.Count; // ставим точку останова разметки
                        MakeNewGroupAndAddToBuf(startIndex, endIndex, colorNabor, "Перепады при T" + i.ToString());
                    }

                    // This second series of eight tables is labelled Param14 to Param21. Table i
                    // starts at 1764 + 32*i, and the counter ends at 2020.
                    for (int i = 0; i < 8; i++)
                    {
                        colorNabor = cp.GetNextColor();
                        startIndex = variablesList.Count; // ставим точку начала разметки
                        for (int j = 0; j < 16; j++)
                        {
                            // For example, i=0 and j=15 give "(T0) Param14_15 (Pr_15)" at 1764 +
                            // 30 = 1794.
                            variablesList.Add(new ModBusVariableFloat32(string.Format("(T{0}) Param{1}_{2} (Pr_{2})", i, 14 + i, j), base_address, msct, relocate_bytes, readOnly)); base_address += 2; // mas_sravn_dP_sag
                        }
                        endIndex = variablesList.Count; // ставим точку останова разметки
                        MakeNewGroupAndAddToBuf(startIndex, endIndex, colorNabor, "Реальные перепады при T" + i.ToString());
                    }

                    // Rezerv0 sits at 2020 and Rezerv1 at 2022, which makes 2023 the highest
                    // holding register in the map.
                    variablesList.Add(new ModBusVariableFloat32("Rezerv0: резерв", base_address, msct, relocate_bytes, readOnly)); base_address += 2;
                    mbv = new ModBusVariableUInt32("Rezerv1: резерв", base_address, msct, relocate_bytes, readOnly, readOnly);
                    mbv.ShowHex = true; variablesList.Add(mbv); base_address += 2;
                }
            }
        }
    }
}
