/*
 * Builds this flow meter's Modbus register map once, in the constructor. It appends variable
 * descriptors to the inherited variablesList and marks consecutive row ranges as coloured, titled
 * groups through MakeNewGroupAndAddToBuf. A running counter assigns the addresses. It grows by two
 * registers per 32-bit value and by ten for each of the four ModBusVariableTelefonAKO_00 entries,
 * first through the Holding segment from 0 and then through the Input segment from 0 again. The
 * revision number matters only when it equals 246, which inserts extra variables and shifts every
 * later address in that segment. Because addresses come only from the order of the Add calls,
 * inserting, removing or reordering one line moves every variable after it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using CALRATOR.ModBusAPI;
using CALRATOR.ModBusAPI.Forms;

namespace CALRATOR.ModBus.SPISC {
  /// <summary>
  /// Класс приборов TFG-2.45 (ПП)
  /// </summary>
  [Serializable()]
  class TFG_PP_243 : ModBusSlaveDevice {
    /// <summary>
    /// Конструктор приборов TFG-2.45 (ПП)
    /// </summary>
    /// <param name="revNum">Номер ревизии ПО</param>
    public TFG_PP_243(int revNum) : base(1, "Расходомер TFG-2.45 (ПП)", 50, 1000, 1) {
      // Most groups take their colour from one GetNextColor call each, made in group order, so
      // adding or removing a group changes the colours of all later picker-coloured groups. The
      // Black separator groups and the sixteen coefficient sets do not call the picker.
      ColorPicker colorPicker = new ColorPicker();

      // This one byte order is passed to every Float32 and UInt32 variable below, so changing it
      // changes how all of them are decoded, not only the floats.
      ModBusBytesOrder floatBytesOrder = ModBusBytesOrder.DCBA;
      // Passed to every Float32 variable that takes it. The UInt32 variables instead get their own
      // literal flags.
      bool floatToHex = false;
      // baseAdr is the next free register address in the current segment. startRowId and endRowId
      // are indexes into variablesList that bound the group being built. All three are ushort, so
      // each index and address has to stay below 65536.
      ushort baseAdr, startRowId, endRowId;
      // The first part of the map lives in the Holding segment. It switches to Input once all
      // Holding variables are added, and the address counter is reset at that point.
      ModBusMemSegment segment = ModBusMemSegment.Holding;

      // Holding addresses start at 0, so every Holding address below is the sum of the sizes of
      // the variables added before it.
      baseAdr = 0;

      // The count is read before the first Add of the block, so it is the row index of the block's
      // first variable. The count read after the last Add is the end of the range. If the list
      // starts empty, this group covers rows 0, 1 and 2 and is closed with a count of 3.
      startRowId = (ushort)variablesList.Count;
      // Each Float32 spans two 16-bit registers, so this variable occupies registers 0 and 1.
      variablesList.Add(new ModBusVariableFloat32("Сопротивление датчика температуры газа", baseAdr, segment, floatBytesOrder, floatToHex));
      // Every 32-bit variable is followed by the same advance of 2. Leaving one out would make two
      // variables overlap, and adding one would leave a gap.
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32("Температура газа", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32("Температура газа усреднённая", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      // The thermometer block uses registers 0 to 5, so the next block starts at 6.
      MakeNewGroupAndAddToBuf(startRowId, (ushort)variablesList.Count, colorPicker.GetNextColor(), "Параметры термометра");

      // Seven anemometer values at 6, 8, …, 18. The counter ends at 20.
      startRowId = (ushort)variablesList.Count;
      variablesList.Add(new ModBusVariableFloat32("Напряжение на анемометре", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32("Ток анемометра", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32("Мощность анемометра", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32("Сопротивление анемометра", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32("Температура анемометра", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32("Дельта", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32("Напряжение управления нагревателем", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      MakeNewGroupAndAddToBuf(startRowId, (ushort)variablesList.Count, colorPicker.GetNextColor(), "Параметры анемометра");

      // Six averaged anemometer values at 20 to 30, ending at 32.
      startRowId = (ushort)variablesList.Count;
      variablesList.Add(new ModBusVariableFloat32("Напряжение на анемометре усреднённое", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32("Ток анемометра усреднённый", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32("Мощность анемометра усреднённая", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32("Сопротивление анемометра усреднённое", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32("Температура анемометра усреднённая", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32("Дельта усреднённая", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      MakeNewGroupAndAddToBuf(startRowId, (ushort)variablesList.Count, colorPicker.GetNextColor(), "Параметры анемометра усреднённые");

      // Four pressure-sensor values at 32 to 38, ending at 40.
      startRowId = (ushort)variablesList.Count;
      variablesList.Add(new ModBusVariableFloat32("Ток ДД", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32("Напряжение ДД", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32("Давление газа избыточное", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32("Давление газа абсолютное", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      MakeNewGroupAndAddToBuf(startRowId, (ushort)variablesList.Count, colorPicker.GetNextColor(), "Параметры ДД");

      // Three averaged values at 40, 42 and 44, ending at 46.
      startRowId = (ushort)variablesList.Count;
      variablesList.Add(new ModBusVariableFloat32("Ток ДД усреднённый", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32("Давление газа избыточное усреднённое", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32("Давление газа абсолютное усреднённое", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      MakeNewGroupAndAddToBuf(startRowId, (ushort)variablesList.Count, colorPicker.GetNextColor(), "Параметры ДД усреднённые");

      // Five values at 46 to 54, ending at 56.
      startRowId = (ushort)variablesList.Count;
      variablesList.Add(new ModBusVariableFloat32("Температура газа - первичный параметр", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32("Абс. давление газа - первичный параметр", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32("Влажность газа - перв. параметр\r\n[Humidity_first]", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32("Ток анемометра - перв. параметр", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32("Мощность анемометра - перв. параметр", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      MakeNewGroupAndAddToBuf(startRowId, (ushort)variablesList.Count, colorPicker.GetNextColor(), "Расчёт плотности");

      // This block gets the same title as the previous group but is closed as a separate group
      // with its own picker colour. It covers 56 to 62 and ends at 64.
      startRowId = (ushort)variablesList.Count;
      variablesList.Add(new ModBusVariableFloat32(@"Fg", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32(@"Lg", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32(@"Диапазон по давлению", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32(@"Плотность (расчётная)", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      MakeNewGroupAndAddToBuf(startRowId, (ushort)variablesList.Count, colorPicker.GetNextColor(), "Расчёт плотности");

      // Five values at 64 to 72, ending at 74. Floats and a UInt32 are mixed here, and all of them
      // are 2 registers wide.
      startRowId = (ushort)variablesList.Count;
      variablesList.Add(new ModBusVariableFloat32(@"Число Нуссельта нескорректир.", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32(@"Число Нуссельта", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32(@"Число Рейнольдса", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      // This UInt32 at register 70 passes a sixth argument of true that the other UInt32 variables
      // do not. Its width in the map is still two registers.
      variablesList.Add(new ModBusVariableUInt32(@"Диапазон", baseAdr, segment, floatBytesOrder, false, true));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32(@"Мгновенный расход, м³/ч", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      MakeNewGroupAndAddToBuf(startRowId, (ushort)variablesList.Count, colorPicker.GetNextColor(), "Расчёт расхода");

      startRowId = (ushort)variablesList.Count;
      // umVar is one local reused for several variables. Each time a new object is created,
      // ShowHex is set on it, and only then is it added, so the flag is on the instance stored in
      // the list. This one sits at 74.
      ModBusVariable umVar = new ModBusVariableUInt32("Нештатные ситуации", baseAdr, segment, floatBytesOrder, false);
      umVar.ShowHex = true;
      variablesList.Add(umVar);
      baseAdr += 2;
      umVar = new ModBusVariableUInt32("Предупреждения", baseAdr, segment, floatBytesOrder, false);
      umVar.ShowHex = true;
      variablesList.Add(umVar);
      baseAdr += 2;
      // Unsigned 32-bit counter at 78, shown in decimal because ShowHex is not set.
      variablesList.Add(new ModBusVariableUInt32("Номер текущего измерения (проверка слитности данных)", baseAdr, segment, floatBytesOrder, false));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32(@"Температура кристалла АЦП0", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32(@"Напряжение питания АЦП0", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32(@"Температура кристалла АЦП1", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32(@"Напряжение питания АЦП1", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      // The diagnostics group covers 74 to 86 and ends at 88.
      MakeNewGroupAndAddToBuf(startRowId, (ushort)variablesList.Count, colorPicker.GetNextColor(), "Диагностика");

      // Eight hex-displayed codes at 88 to 102, ending at 104.
      startRowId = (ushort)variablesList.Count;
      umVar = new ModBusVariableUInt32("Kod_extUpt (Hex-коды АЦП)", baseAdr, segment, floatBytesOrder, false);
      umVar.ShowHex = true;
      variablesList.Add(umVar);
      baseAdr += 2;
      umVar = new ModBusVariableUInt32("Kod_extIpt (Hex-коды АЦП)", baseAdr, segment, floatBytesOrder, false);
      umVar.ShowHex = true;
      variablesList.Add(umVar);
      baseAdr += 2;
      umVar = new ModBusVariableUInt32("Kod_extDD (Hex-коды АЦП)", baseAdr, segment, floatBytesOrder, false);
      umVar.ShowHex = true;
      variablesList.Add(umVar);
      baseAdr += 2;
      umVar = new ModBusVariableUInt32("Kod_extT (Hex-коды АЦП)", baseAdr, segment, floatBytesOrder, false);
      umVar.ShowHex = true;
      variablesList.Add(umVar);
      baseAdr += 2;
      umVar = new ModBusVariableUInt32("Kod_extCT0 (Hex-коды АЦП)", baseAdr, segment, floatBytesOrder, false);
      umVar.ShowHex = true;
      variablesList.Add(umVar);
      baseAdr += 2;
      umVar = new ModBusVariableUInt32("Kod_extVdd0 (Hex-коды АЦП)", baseAdr, segment, floatBytesOrder, false);
      umVar.ShowHex = true;
      variablesList.Add(umVar);
      baseAdr += 2;
      umVar = new ModBusVariableUInt32("Kod_extCT1 (Hex-коды АЦП)", baseAdr, segment, floatBytesOrder, false);
      umVar.ShowHex = true;
      variablesList.Add(umVar);
      baseAdr += 2;
      umVar = new ModBusVariableUInt32("Kod_extVdd1 (Hex-коды АЦП)", baseAdr, segment, floatBytesOrder, false);
      umVar.ShowHex = true;
      variablesList.Add(umVar);
      baseAdr += 2;
      MakeNewGroupAndAddToBuf(startRowId, (ushort)variablesList.Count, colorPicker.GetNextColor(), "Диагностика 2");

      // Eight counters at 104 to 118, ending at 120. Unlike the codes above, these are shown in
      // decimal.
      startRowId = (ushort)variablesList.Count;
      variablesList.Add(new ModBusVariableUInt32(@"Error_extUpt", baseAdr, segment, floatBytesOrder, false));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableUInt32(@"Error_extIpt", baseAdr, segment, floatBytesOrder, false));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableUInt32(@"Error_extDD", baseAdr, segment, floatBytesOrder, false));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableUInt32(@"Error_extT", baseAdr, segment, floatBytesOrder, false));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableUInt32(@"Error_extCT0", baseAdr, segment, floatBytesOrder, false));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableUInt32(@"Error_extVdd0", baseAdr, segment, floatBytesOrder, false));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableUInt32(@"Error_extCT1", baseAdr, segment, floatBytesOrder, false));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableUInt32(@"Error_extVdd1", baseAdr, segment, floatBytesOrder, false));
      baseAdr += 2;
      MakeNewGroupAndAddToBuf(startRowId, (ushort)variablesList.Count, colorPicker.GetNextColor(), "Счётчики ошибок АЦП");

      // Four voltages at 120 to 126, ending at 128.
      startRowId = (ushort)variablesList.Count;
      variablesList.Add(new ModBusVariableFloat32(@"Vadc_extUpt", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32(@"Vadc_extIpt", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32(@"Vadc_extDD", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32(@"Vadc_extT", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      MakeNewGroupAndAddToBuf(startRowId, (ushort)variablesList.Count, colorPicker.GetNextColor(), "Напряжения на входах АЦП");


      // This group starts at 128. Its twelve floats fill 128 to 150, so the counter is at 152
      // before the revision check.
      startRowId = (ushort)variablesList.Count;
      variablesList.Add(new ModBusVariableFloat32("st_Qmgn", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32("st_Diap", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32("st_Pizb", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32("st_Pabs", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32("st_TemperC", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32("st_Ta", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32("st_Delta", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32("st_Rej", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32("st_Idd", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32("st_Ita", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32("st_Rpt", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32("st_Upta", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;

      // Only revision 246 inserts these four variables, at 152 to 158. They push every later
      // Holding address up by 8 registers, so st_Alarm moves from 152 to 160. Any other revision
      // number gives the shorter layout.
      if (revNum == 246) {
        variablesList.Add(new ModBusVariableFloat32("(st_Vm) Массовая скорость", baseAdr, segment, floatBytesOrder, floatToHex));
        baseAdr += 2;
        variablesList.Add(new ModBusVariableFloat32("(st_VmS) Массовая скорость по сечению трубы", baseAdr, segment, floatBytesOrder, floatToHex));
        baseAdr += 2;
        variablesList.Add(new ModBusVariableFloat32("(st_Rn) Плотность (расчётная)", baseAdr, segment, floatBytesOrder, floatToHex));
        baseAdr += 2;
        variablesList.Add(new ModBusVariableUInt32("(st_Timer_clean) Таймер самоочистки, сек", baseAdr, segment, floatBytesOrder, false));
        baseAdr += 2;
      }
      // st_Alarm is at 152 and st_Warning at 154, or 160 and 162 with revision 246. Both are shown
      // in hex.
      umVar = new ModBusVariableUInt32("st_Alarm", baseAdr, segment, floatBytesOrder, false);
      umVar.ShowHex = true;
      variablesList.Add(umVar);
      baseAdr += 2;
      umVar = new ModBusVariableUInt32("st_Warning", baseAdr, segment, floatBytesOrder, false);
      umVar.ShowHex = true;
      variablesList.Add(umVar);
      baseAdr += 2;
      // The group spans 14 variables, or 18 with revision 246, because the revision-dependent rows
      // are added inside the same row range.
      MakeNewGroupAndAddToBuf(startRowId, (ushort)variablesList.Count, colorPicker.GetNextColor(), "Структура для Петрова (мгн. данные)");

      startRowId = (ushort)variablesList.Count;
      // Fifty-eight floats of two registers each take 116 registers. They span 156 to 270 and end
      // at 272, or 164 to 278 and end at 280 with revision 246. The index is appended to the name,
      // giving DebugParam_0 to DebugParam_57.
      for (int i = 0; i < 58; ++i) {
        variablesList.Add(new ModBusVariableFloat32(@"DebugParam_" + i, baseAdr, segment, floatBytesOrder, floatToHex, true));
        baseAdr += 2;
      }
      MakeNewGroupAndAddToBuf(startRowId, (ushort)variablesList.Count, colorPicker.GetNextColor(), "Отладка алгоритмов");

      // This UInt32 is at 272 (280 with revision 246). It is added after the debug group is closed
      // and before the next startRowId is read, so it falls inside no group's row range.
      variablesList.Add(new ModBusVariableUInt32(@"Значение таймера самоочистки (Timer_clean)", baseAdr, segment, floatBytesOrder, false));
      baseAdr += 2;

      startRowId = (ushort)variablesList.Count;
      // Three variables with the same name at 274, 276 and 278, ending at 280 (282 to 286, ending
      // at 288, with revision 246). Their group uses Color.Black directly, so the picker's
      // sequence is not advanced.
      for (int i = 0; i < 3; ++i) {
        variablesList.Add(new ModBusVariableFloat32(@"Hfpltkbntkb", baseAdr, segment, floatBytesOrder, floatToHex, true));
        baseAdr += 2;
      }
      MakeNewGroupAndAddToBuf(startRowId, (ushort)variablesList.Count, Color.Black, "Отладка алгоритмов");

      // Records the first address after the Holding block: 280, or 288 with revision 246. The
      // per-set separator rows in the loop below reuse this one address.
      ushort separatorAdr = baseAdr;

      // Holding and Input are separate address spaces, so the counter restarts at 0 for Input.
      // Every Input address below is counted from here.
      segment = ModBusMemSegment.Input;
      baseAdr = 0;

      startRowId = (ushort)variablesList.Count;
      // Input register 0, ending at 2.
      variablesList.Add(new ModBusVariableFloat32(@"Подстановочное значение давления для ведомых ПП (Pabs_pod)", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;

      // Revision 246 inserts this float at Input 2, which shifts every later Input address,
      // including all sixteen coefficient sets, up by 2.
      if (revNum == 246) {
        variablesList.Add(new ModBusVariableFloat32(@"Hm_pod: Подстановочное значение влажности для ведомых ПП (7,45%)", baseAdr, segment, floatBytesOrder, floatToHex));
        baseAdr += 2;
      }

      // Hex-displayed UInt32 at Input 2, or 4 with revision 246. It closes the first Input group.
      umVar = new ModBusVariableUInt32("резерв\t0x12345678 (Rezerv1)", baseAdr, segment, floatBytesOrder, false);
      umVar.ShowHex = true;
      variablesList.Add(umVar);
      baseAdr += 2;
      MakeNewGroupAndAddToBuf(startRowId, (ushort)variablesList.Count, colorPicker.GetNextColor(), "Отладка алгоритмов");

      // The identifier group starts at 4 (6 with revision 246) with the network address. The
      // control register follows at 6 and is shown in hex.
      startRowId = (ushort)variablesList.Count;
      variablesList.Add(new ModBusVariableUInt32(@"Сетевой адрес прибора", baseAdr, segment, floatBytesOrder, false));
      baseAdr += 2;
      umVar = new ModBusVariableUInt32("Регистр управления", baseAdr, segment, floatBytesOrder, false);
      umVar.ShowHex = true;
      variablesList.Add(umVar);
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32(@"Версия метролог. значимого ПО", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32(@"Версия метролог. незначимого ПО", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      // Each of these four entries advances the counter by 10 registers instead of 2. Without
      // revision 246 they sit at 12, 22, 32 and 42 and end at 52. Their constructor takes no byte
      // order argument.
      variablesList.Add(new ModBusVariableTelefonAKO_00(@"Серийный номер", baseAdr, segment, true));
      baseAdr += 10;
      variablesList.Add(new ModBusVariableTelefonAKO_00(@"Название прибора", baseAdr, segment, true));
      baseAdr += 10;
      variablesList.Add(new ModBusVariableTelefonAKO_00(@"Дата производства", baseAdr, segment, true));
      baseAdr += 10;
      variablesList.Add(new ModBusVariableTelefonAKO_00(@"Производитель", baseAdr, segment, true));
      baseAdr += 10;
      // endRowId keeps the count after the last identifier. The next block takes it as its start,
      // which equals reading Count again because nothing is added in between.
      endRowId = (ushort)variablesList.Count;
      MakeNewGroupAndAddToBuf(startRowId, endRowId, colorPicker.GetNextColor(), "Идентификаторы");

      startRowId = endRowId;
      // Seven settings at 52 to 64, ending at 66 (everything here is 2 higher with revision 246).
      variablesList.Add(new ModBusVariableFloat32("Атмосферное давление при н.у.", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32("Договорное абсолютное давление", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32("Договорное значение температуры", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32("Плотность газа - константа", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableUInt32("Номер экрана ЖКИ", baseAdr, segment, floatBytesOrder, false));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableUInt32("Яркость подсветки ЖКИ (0 - 65535)", baseAdr, segment, floatBytesOrder, false));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableUInt32("Контрастность ЖКИ (default 154)", baseAdr, segment, floatBytesOrder, false));
      baseAdr += 2;
      endRowId = (ushort)variablesList.Count;
      MakeNewGroupAndAddToBuf(startRowId, endRowId, colorPicker.GetNextColor(), "Настройки");

      startRowId = endRowId;
      // Six correction coefficients at 66 to 76, ending at 78. They form a separate group with the
      // same title as the previous one.
      variablesList.Add(new ModBusVariableFloat32(@"Множ. поправки по темпер.", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32(@"Слагаемое поправки по темпер.", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32(@"Множ. поправки по темпер. анемометра", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32(@"Слагаемое поправки по темпер. анемометра", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32(@"Множ. поправки по давлению", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32(@"Слагаемое поправки по давлению", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      endRowId = (ushort)variablesList.Count;
      MakeNewGroupAndAddToBuf(startRowId, endRowId, colorPicker.GetNextColor(), "Настройки");

      startRowId = endRowId;
      // Eight values at 78 to 92, ending at 94.
      variablesList.Add(new ModBusVariableFloat32(@"Тестовое значение температуры", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32(@"Тестовое абсолютное давление", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32(@"Тестовое значение тока анемометра", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32(@"Тестовое значение мощности анемометра", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32(@"Коэффициент сглаживания температуры газа", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32(@"Коэффициент сглаживания температуры анемометра", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32(@"Коэффициент сглаживания давления газа", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32(@"Коэффициент сглаживания тока/мощности анемометра", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      endRowId = (ushort)variablesList.Count;
      MakeNewGroupAndAddToBuf(startRowId, endRowId, colorPicker.GetNextColor(), "Настройки");

      startRowId = endRowId;
      // Seven limits at 94 to 106, ending at 108.
      variablesList.Add(new ModBusVariableFloat32(@"Макс. аварийное значение температуры газа", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32(@"Мин. аварийное значение температуры газа", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32(@"Макс. аварийное значение температуры анемометра", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32(@"Мин. аварийное значение температуры анемометра", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32(@"Макс. аварийное отклонение дельты (+-°C)", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32(@"Макс. отклонение дельты при расчёте расхода (+- °C)", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32(@"Нижний порог срабатывания НС по току анемометра", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      endRowId = (ushort)variablesList.Count;
      MakeNewGroupAndAddToBuf(startRowId, endRowId, colorPicker.GetNextColor(), "Настройки");

      startRowId = endRowId;
      // Six pressure-sensor parameters at 108 to 118, ending at 120. The bracketed names after the
      // line break are part of the displayed text.
      variablesList.Add(new ModBusVariableFloat32("Макс. значение тока/напряжения ДД\r\n[Idd_Vdd_max]", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32("Мин. значение тока/напряжения ДД\r\n[Idd_Vdd_min]", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32("Верхний порог срабатывания НС по току/напряжению ДД\r\n[Idd_Vdd_maxerr]", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32("Нижний порог срабатывания НС по по току/напряжению ДД\r\n[Idd_Vdd_minerr]", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32("Верхний предел измерения давления ДД\r\n[Pmax]", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32("Нижний предел измерения давления ДД\r\n[Pmin]", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      endRowId = (ushort)variablesList.Count;
      MakeNewGroupAndAddToBuf(startRowId, endRowId, colorPicker.GetNextColor(), "Параметры ДД (потенц./токового)");

      startRowId = endRowId;
      // Fifteen internal parameters at 120 to 148, ending at 150. The first is a UInt32 and the
      // rest are floats.
      variablesList.Add(new ModBusVariableUInt32(@"[Rashod_TO_max] Интервал между расчётами расхода при не норме коридора дельты, с.", baseAdr, segment, floatBytesOrder, false));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32(@"Сопротивление термометра при 0°С", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32(@"Коэф. формулы температуры термометра (KA)", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32(@"Коэф. формулы температуры термометра (KB)", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32(@"Сопротивление анемометра при 0°С", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32(@"Коэф. формулы температуры анемометра (KAta)", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32(@"Коэф. формулы температуры анемометра (KBta)", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32("Внутрение опорное напряжение AD7793 (1.17V)", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32("Сопротивление Rref логометрической схемы", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32("Сопротивление опорного резистора ДД 4-20 мА", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32(@"К. делителя на входе пот. ДД (default 2,0)", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32(@"К. делителя на входе Upt (9,333333)", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32(@"Сопротивление резистора в цепи Ipt (default TFG-H - 10,0, TFG-S - 5,0)", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32(@"Диаметр датчика", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32(@"Площадь датчика", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      endRowId = (ushort)variablesList.Count;
      MakeNewGroupAndAddToBuf(startRowId, endRowId, colorPicker.GetNextColor(), "Внутренние параметры");

      startRowId = (ushort)variablesList.Count;
      // Four values at 150 to 156, ending at 158. The group is given an empty title.
      variablesList.Add(new ModBusVariableUInt32(@"[Period_clean] Период самоочистки, сек (86400)", baseAdr, segment, floatBytesOrder, false));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableFloat32(@"[Temp_clean] Температура самоочистки, °С (150)", baseAdr, segment, floatBytesOrder, floatToHex));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableUInt32(@"[t_heat] Время нагрева/очистки, с (100)", baseAdr, segment, floatBytesOrder, false));
      baseAdr += 2;
      variablesList.Add(new ModBusVariableUInt32(@"[t_cool] Время остывания, с (100)", baseAdr, segment, floatBytesOrder, false));
      baseAdr += 2;
      MakeNewGroupAndAddToBuf(startRowId, (ushort)variablesList.Count, colorPicker.GetNextColor(), "");

      startRowId = (ushort)variablesList.Count;
      // The index fills both placeholders, so i = 3 gives "P3 (Param5_3)". The eight floats span
      // 158 to 172 and end at 174, which is where the first coefficient set begins. This group is
      // also untitled.
      for (int i = 0; i < 8; ++i) {
        variablesList.Add(new ModBusVariableFloat32(string.Format(@"P{0} (Param5_{0})", i), baseAdr, segment, floatBytesOrder, floatToHex));
        baseAdr += 2;
      }
      endRowId = (ushort)variablesList.Count;
      MakeNewGroupAndAddToBuf(startRowId, endRowId, colorPicker.GetNextColor(), "");

      // One entry per coefficient set, indexed in set order. The six colours repeat, so sets 1, 7
      // and 13 share a base colour, as do sets 2, 8 and 14, and so on. The loop reads only each
      // entry's Value.
      KeyValuePair<string, Color>[] numIndexedHardcodedParams = new KeyValuePair<string, Color>[16] {
        new KeyValuePair<string, Color>("sg", Color.FromArgb(230, 184, 183)),
        new KeyValuePair<string, Color>("mi", Color.FromArgb(196, 215, 155)),
        new KeyValuePair<string, Color>("b0i", Color.FromArgb(250, 191, 143)),
        new KeyValuePair<string, Color>("b20i", Color.FromArgb(146, 205, 220)),
        new KeyValuePair<string, Color>("hvsi", Color.FromArgb(232, 225, 134)),
        new KeyValuePair<string, Color>("hvii", Color.FromArgb(242, 242, 242)),
        new KeyValuePair<string, Color>("sg", Color.FromArgb(230, 184, 183)),
        new KeyValuePair<string, Color>("mi", Color.FromArgb(196, 215, 155)),
        new KeyValuePair<string, Color>("b0i", Color.FromArgb(250, 191, 143)),
        new KeyValuePair<string, Color>("b20i", Color.FromArgb(146, 205, 220)),
        new KeyValuePair<string, Color>("hvsi", Color.FromArgb(232, 225, 134)),
        new KeyValuePair<string, Color>("hvii", Color.FromArgb(242, 242, 242)),
        new KeyValuePair<string, Color>("sg", Color.FromArgb(230, 184, 183)),
        new KeyValuePair<string, Color>("mi", Color.FromArgb(196, 215, 155)),
        new KeyValuePair<string, Color>("b0i", Color.FromArgb(250, 191, 143)),
        new KeyValuePair<string, Color>("b20i", Color.FromArgb(146, 205, 220))
      };

      // Subtracted from R, G and B after each group of a set. This happens seven times per set, 70
      // in total. The smallest component in the table is 134, so every shade stays at or above 64,
      // inside the 0 to 255 range Color.FromArgb accepts. A larger step or a darker table colour
      // could push a component below zero.
      ushort darkenStep = 10;
      // i is the one-based set number shown in titles and names. j walks the colour table in step,
      // so it always equals i − 1. k is declared once here and reused by every inner loop.
      for (int i = 1, j = 0, k; i <= 16; ++i) {
        // Each set restarts from its own table colour, so darkening never carries over from one
        // set to the next.
        Color currColor = numIndexedHardcodedParams[j++].Value;

        startRowId = (ushort)variablesList.Count;
        for (k=0; k < 3; ++k) {
          // All three rows get separatorAdr, which was recorded from the Holding counter, but they
          // are created with the current Input segment. baseAdr is not advanced, so these rows do
          // not shift the addresses of the set that follows.
          variablesList.Add(new ModBusVariableFloat32(@"Hfpltkbntkb", separatorAdr, segment, floatBytesOrder, floatToHex, true));
        }
        // A Black group is made for each set, giving sixteen identical separator groups. The
        // picker is not called.
        MakeNewGroupAndAddToBuf(startRowId, (ushort)variablesList.Count, Color.Black, "Отладка алгоритмов");

        startRowId = (ushort)variablesList.Count;
        // Each set is 132 registers long: 10 for these five floats, 80 for the five eight-value
        // arrays and 42 for the gas block. Set i therefore starts at 174 + (i − 1) × 132. Set 1
        // starts at 174, set 16 at 2154, and the last set ends at 2286 (all 2 higher with revision
        // 246).
        variablesList.Add(new ModBusVariableFloat32(string.Format(@"Набор {0}: [Dy] Диаметр", i), baseAdr, segment, floatBytesOrder, floatToHex));
        baseAdr += 2;
        variablesList.Add(new ModBusVariableFloat32(string.Format("Набор {0}: [X1] Множ. поправки по расходу\r\n(Qout=Q*X1+X2)", i), baseAdr, segment, floatBytesOrder, floatToHex));
        baseAdr += 2;
        variablesList.Add(new ModBusVariableFloat32(string.Format("Набор {0}: [X2] Слагаемое поправки по расходу\r\n(Qout=Q*X1+X2)", i), baseAdr, segment, floatBytesOrder, floatToHex));
        baseAdr += 2;
        variablesList.Add(new ModBusVariableFloat32(string.Format(@"Набор {0}: [Delta_ust] Уставка дельты", i), baseAdr, segment, floatBytesOrder, floatToHex));
        baseAdr += 2;
        variablesList.Add(new ModBusVariableFloat32(string.Format(@"Набор {0}: [Karu] Коэфф. системы поддержания дельты", i), baseAdr, segment, floatBytesOrder, floatToHex));
        baseAdr += 2;
        // The set header uses the undarkened table colour. Set 1 uses (230, 184, 183).
        MakeNewGroupAndAddToBuf(startRowId, (ushort)variablesList.Count, currColor, i + @"-й набор коэффициентов");
        // The Reynolds group gets the colour 10 darker. For set 1 that is (220, 174, 173).
        currColor = Color.FromArgb(currColor.R-darkenStep, currColor.G - darkenStep, currColor.B - darkenStep);

        startRowId = (ushort)variablesList.Count;
        // Eight floats, 16 registers. In set 1 they span 184 to 198.
        for (k=0; k < 8; ++k) {
          variablesList.Add(new ModBusVariableFloat32(string.Format(@"Набор {0}: Rej_{1}", i, k), baseAdr, segment, floatBytesOrder, floatToHex));
          baseAdr += 2;
        }
        MakeNewGroupAndAddToBuf(startRowId, (ushort)variablesList.Count, currColor, @"числа Рейнольдса");
        currColor = Color.FromArgb(currColor.R - darkenStep, currColor.G - darkenStep, currColor.B - darkenStep);


        startRowId = (ushort)variablesList.Count;
        // Drawn 20 below the base colour. Set 1 places these at 200 to 214.
        for (k=0; k < 8; ++k) {
          variablesList.Add(new ModBusVariableFloat32(string.Format(@"Набор {0}: A_{1}", i, k), baseAdr, segment, floatBytesOrder, floatToHex));
          baseAdr += 2;
        }
        MakeNewGroupAndAddToBuf(startRowId, (ushort)variablesList.Count, currColor, @"Коэффициенты А");
        currColor = Color.FromArgb(currColor.R - darkenStep, currColor.G - darkenStep, currColor.B - darkenStep);


        startRowId = (ushort)variablesList.Count;
        // Drawn 30 below the base. Set 1 places these at 216 to 230.
        for (k=0; k < 8; ++k) {
          variablesList.Add(new ModBusVariableFloat32(string.Format(@"Набор {0}: N_{1}", i, k), baseAdr, segment, floatBytesOrder, floatToHex));
          baseAdr += 2;
        }
        MakeNewGroupAndAddToBuf(startRowId, (ushort)variablesList.Count, currColor, @"Коэффициенты N");
        currColor = Color.FromArgb(currColor.R - darkenStep, currColor.G - darkenStep, currColor.B - darkenStep);


        startRowId = (ushort)variablesList.Count;
        // Drawn 40 below the base. Set 1 places these at 232 to 246.
        for (k=0; k < 8; ++k) {
          variablesList.Add(new ModBusVariableFloat32(string.Format(@"Набор {0}: B_{1}", i, k), baseAdr, segment, floatBytesOrder, floatToHex));
          baseAdr += 2;
        }
        MakeNewGroupAndAddToBuf(startRowId, (ushort)variablesList.Count, currColor, @"Коэффициенты B");
        currColor = Color.FromArgb(currColor.R - darkenStep, currColor.G - darkenStep, currColor.B - darkenStep);


        startRowId = (ushort)variablesList.Count;
        // Drawn 50 below the base. Set 1 places these at 248 to 262. For set 4, whose base is
        // (146, 205, 220), this group is (96, 155, 170).
        for (k=0; k < 8; ++k) {
          variablesList.Add(new ModBusVariableFloat32(string.Format(@"Набор {0}: K_{1}", i, k), baseAdr, segment, floatBytesOrder, floatToHex));
          baseAdr += 2;
        }
        MakeNewGroupAndAddToBuf(startRowId, (ushort)variablesList.Count, currColor, @"Коэффициенты M");
        currColor = Color.FromArgb(currColor.R - darkenStep, currColor.G - darkenStep, currColor.B - darkenStep);



        startRowId = (ushort)variablesList.Count;
        // Twenty-one variables: twenty floats followed by one UInt32 at the end, 42 registers in
        // total. In set 1 they span 264 to 304, and set 2 starts at 306. The group is drawn 60
        // below the base colour. Some names separate their parts with a tab and others with a
        // space; the text is displayed exactly as written.
        variablesList.Add(new ModBusVariableFloat32(string.Format("Набор {0}: Param6_0\t[sg_Metan] Метан (97,53)", i), baseAdr, segment, floatBytesOrder, floatToHex));
        baseAdr += 2;
        variablesList.Add(new ModBusVariableFloat32(string.Format("Набор {0}: Param6_1\t[sg_Etan] Этан (1,16)", i), baseAdr, segment, floatBytesOrder, floatToHex));
        baseAdr += 2;
        variablesList.Add(new ModBusVariableFloat32(string.Format("Набор {0}: Param6_2\t[sg_Propan] Пропан (0,351)", i), baseAdr, segment, floatBytesOrder, floatToHex));
        baseAdr += 2;
        variablesList.Add(new ModBusVariableFloat32(string.Format("Набор {0}: Param6_3\t[sg_n_Butan] н-Бутан (0,056)", i), baseAdr, segment, floatBytesOrder, floatToHex));
        baseAdr += 2;
        variablesList.Add(new ModBusVariableFloat32(string.Format("Набор {0}: Param6_4\t[sg_2_Metilpropan] 2-Метилпропан (0,057)", i), baseAdr, segment, floatBytesOrder, floatToHex));
        baseAdr += 2;
        variablesList.Add(new ModBusVariableFloat32(string.Format(@"Набор {0}: Param6_5 [sg_n_Pentan] н-Пентан (0)", i), baseAdr, segment, floatBytesOrder, floatToHex));
        baseAdr += 2;
        variablesList.Add(new ModBusVariableFloat32(string.Format(@"Набор {0}: Param6_6 [sg_2_metilbutan] 2-Метилбутан (0,0077)", i), baseAdr, segment, floatBytesOrder, floatToHex));
        baseAdr += 2;
        variablesList.Add(new ModBusVariableFloat32(string.Format(@"Набор {0}: Param6_7 [sg_2_2_Dimetilpropan] 2.2-Диметилпропан (0,0011)", i), baseAdr, segment, floatBytesOrder, floatToHex));
        baseAdr += 2;
        variablesList.Add(new ModBusVariableFloat32(string.Format(@"Набор {0}: Param6_8 [sg_n_Hexan] н-Гексан (0,0072)", i), baseAdr, segment, floatBytesOrder, floatToHex));
        baseAdr += 2;
        variablesList.Add(new ModBusVariableFloat32(string.Format(@"Набор {0}: Param6_9 [sg_n_Geptan] н-Гептан (0)", i), baseAdr, segment, floatBytesOrder, floatToHex));
        baseAdr += 2;
        variablesList.Add(new ModBusVariableFloat32(string.Format(@"Набор {0}: Param6_10 [sg_Hydrogen] Водород (0,0008)", i), baseAdr, segment, floatBytesOrder, floatToHex));
        baseAdr += 2;
        variablesList.Add(new ModBusVariableFloat32(string.Format(@"Набор {0}: Param6_11 [sg_Water] Водяной пар (0)", i), baseAdr, segment, floatBytesOrder, floatToHex));
        baseAdr += 2;
        variablesList.Add(new ModBusVariableFloat32(string.Format(@"Набор {0}: Param6_12 [sg_Hydrogen_sulphide] Сульфид водорода (0)", i), baseAdr, segment, floatBytesOrder, floatToHex));
        baseAdr += 2;
        variablesList.Add(new ModBusVariableFloat32(string.Format(@"Набор {0}: Param6_13 [sg_Helium] Гелий (0,012)", i), baseAdr, segment, floatBytesOrder, floatToHex));
        baseAdr += 2;
        variablesList.Add(new ModBusVariableFloat32(string.Format(@"Набор {0}: Param6_14 [sg_Argon] Аргон (0)", i), baseAdr, segment, floatBytesOrder, floatToHex));
        baseAdr += 2;
        variablesList.Add(new ModBusVariableFloat32(string.Format(@"Набор {0}: Param6_15 [sg_Nitrogen] Азот (0,73)", i), baseAdr, segment, floatBytesOrder, floatToHex));
        baseAdr += 2;
        variablesList.Add(new ModBusVariableFloat32(string.Format(@"Набор {0}: Param6_16 [sg_Oxigen] Кислород (0,0058)", i), baseAdr, segment, floatBytesOrder, floatToHex));
        baseAdr += 2;
        variablesList.Add(new ModBusVariableFloat32(string.Format(@"Набор {0}: Param6_17 [sg_Carbon_dioxide] Диоксид углерода (0,068)", i), baseAdr, segment, floatBytesOrder, floatToHex));
        baseAdr += 2;
        variablesList.Add(new ModBusVariableFloat32(string.Format(@"Набор {0}: Param6_18 [sg_Rn] Плотность const (0)", i), baseAdr, segment, floatBytesOrder, floatToHex));
        baseAdr += 2;
        variablesList.Add(new ModBusVariableFloat32(string.Format(@"Набор {0}: Param6_19 [sg_Hm] Влажность const (0)", i), baseAdr, segment, floatBytesOrder, floatToHex));
        baseAdr += 2;
        // The only UInt32 in a set. It still advances the counter by 2, so the set length does not
        // depend on the mix of types.
        variablesList.Add(new ModBusVariableUInt32(string.Format(@"Набор {0}: Param6_20 [sg_NMethod] Номер метода расчёта (0)", i), baseAdr, segment, floatBytesOrder, false));
        baseAdr += 2;
        // The title appends darkenStep, which is always 10, so every set's gas group shows the same
        // suffix. The colour is still darkened once more after this group, but that shade is
        // thrown away, because currColor is reloaded from the table at the start of the next set.
        MakeNewGroupAndAddToBuf(startRowId, (ushort)variablesList.Count, currColor, @"Параметры газов SG_"+ darkenStep);
        currColor = Color.FromArgb(currColor.R - darkenStep, currColor.G - darkenStep, currColor.B - darkenStep);
      }
    }
  }
}
