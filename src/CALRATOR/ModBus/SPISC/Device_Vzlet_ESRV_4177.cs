/*
 * Defines a device whose variables sit in two ModBus segments: nine in holding registers, some of
 * them single bytes, and six in input registers. The constructor passes fixed settings to the base
 * class and only appends to variablesList. Unlike Device_SPISC, it creates no display group.
 */
using System;

using CALRATOR.ModBusAPI;

namespace CALRATOR.ModBus.SPISC
{
    [Serializable]
    class Device_Vzlet_ESRV_4177 : ModBusSlaveDevice
    {
        public Device_Vzlet_ESRV_4177()
            : base(0x01, "Расходомеры ЭСРВ, ЭМ Профи", 75, 1500, 1)
        {
            ModBusBytesOrder defaultBytesOrder = ModBusBytesOrder.BigEndian;

            // Holding and input registers are separate address spaces, so addresses 0x8002–0x8006
            // appear in both lists as different values.
            variablesList.Add(new ModBusVariableByte("Системные команды", 0x000D, ModBusMemSegment.Holding, false, false));
            variablesList.Add(new ModBusVariableByte("Маска индикации", 0x0005, ModBusMemSegment.Holding, false, false));
            variablesList.Add(new ModBusVariableByte("Макс. скорость потока, 0.1 м/с", 0x0014, ModBusMemSegment.Holding, false, false));
            variablesList.Add(new ModBusVariableUInt16("Кол-во отбрасываемых изм. при ВКЛ", 0x400F, ModBusMemSegment.Holding, false, false));
            // Int32, UInt32 and Float32 each occupy two registers, so 0x8002, 0x8004 and 0x8006
            // follow one another without overlap.
            variablesList.Add(new ModBusVariableInt32("Объём прямого напр. потока, м³", 0x8002, ModBusMemSegment.Holding, defaultBytesOrder, false));
            variablesList.Add(new ModBusVariableInt32("Объём обратного напр. потока, м³", 0x8004, ModBusMemSegment.Holding, defaultBytesOrder, false));
            variablesList.Add(new ModBusVariableUInt32("Время работы прибора, сек", 0x8006, ModBusMemSegment.Holding, defaultBytesOrder, false, false));
            variablesList.Add(new ModBusVariableFloat32("Объём прямого напр. потока (др. часть), м³", 0xC04C, ModBusMemSegment.Holding, defaultBytesOrder, false, false));
            variablesList.Add(new ModBusVariableFloat32("Объём обратного напр. потока (др. часть), м³", 0xC04E, ModBusMemSegment.Holding, defaultBytesOrder, false, false));

            // In the input segment, the integer and float parts of each volume alternate across
            // 0x8002–0x8008. In the holding segment, the float parts sit apart at 0xC04C and
            // 0xC04E.
            variablesList.Add(new ModBusVariableUInt32("Время работы прибора, сек", 0x8000, ModBusMemSegment.Input, defaultBytesOrder, false, true));
            variablesList.Add(new ModBusVariableInt32("Объём прямого напр. потока, м³", 0x8002, ModBusMemSegment.Input, defaultBytesOrder, false));
            variablesList.Add(new ModBusVariableFloat32("Объём прямого напр. потока (др. часть), м³", 0x8004, ModBusMemSegment.Input, defaultBytesOrder, false, false));
            variablesList.Add(new ModBusVariableInt32("Объём обратного напр. потока, м³", 0x8006, ModBusMemSegment.Input, defaultBytesOrder, false));
            variablesList.Add(new ModBusVariableFloat32("Объём обратного напр. потока (др. часть), м³", 0x8008, ModBusMemSegment.Input, defaultBytesOrder, false, false));
            variablesList.Add(new ModBusVariableFloat32("Текущий расход, л/мин", 0xC008, ModBusMemSegment.Input, defaultBytesOrder, false, false));
        }
    }
}
