using System;
using CALRATOR.ModBusAPI;

namespace CALRATOR.ModBus.SPISC
{
    /// <summary>
    /// Pressure sensor, firmware 2.01. Form1 only creates it and turns the wake byte 0x55 on for
    /// it; it has no register map, so it holds no variables.
    /// </summary>
    [Serializable]
    class PressureSensor_v201 : ModBusSlaveDevice
    {
        public PressureSensor_v201()
            : base(1, "Датчик давления v2.01", 50, 1000, 1)
        {
        }
    }
}
